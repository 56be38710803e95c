/*
 * Opens the debug test panel and checks that it evaluates typed expressions against script values
 * and loads a script by number.
 */
using Torlero.Game;
using UnityEngine;
using Xunit;

[Collection("game")]
public class DebugTests
{
	/// <summary>
	/// isDebugBuild is on only while Start runs, which is enough to set bShowTestUI. The click at
	/// 150,50 after 30 frames then shows the panel.
	/// </summary>
	static void OpenPanel()
	{
		UnityEngine.Debug.isDebugBuild = true;
		Win.TempScritps.Clear();
		TestGame.Start();
		UnityEngine.Debug.isDebugBuild = false;
		Assert.True(Win.bShowTestUI);
		GameMain.bshowTest = false;
		TestGame.Run("frames 30", "click 150 50");
		Assert.True(GameMain.bshowTest);
	}

	[Fact]
	public void PanelEvaluatesItsExpression()
	{
		OpenPanel();
		Win.SetValues("t1", 4);
		GameMain.testExpression = "";
		TestGame.Run("click 160 40", "type (t1*2+1)&");
		Assert.Equal("(t1*2+1)&", Win.strP1);
		Assert.Equal("9", GameMain.testResult);
		TestGame.Run("type t1>5");
		Assert.Equal("0", GameMain.testResult);
	}

	[Fact]
	public void PanelLoadsAScriptByNumber()
	{
		OpenPanel();
		int money = Win.money;
		TestGame.Run("click 220 280", "click 220 170", "click 300 110");
		Assert.False(GameMain.bshowTest);
		Assert.Equal("1", Win.strLua);
		TestGame.Run("frames 3");
		Assert.Equal(money + 1000, Win.money);
	}
}
