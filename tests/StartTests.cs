using Torlero.Game;
using Xunit;

[Collection("game")]
public class StartTests
{
	// Boot: the loading screen (mode 5) with its progress, then the title menu (mode 1).
	[Fact]
	public void BootShowsLoadingThenTitle()
	{
		Win.TempScritps.Clear();
		Menu.DelMenuID(-1);
		TestGame.Start();
		Assert.Equal(5, Win.zw);
		Assert.Contains(UnityEngine.GUI.drawn, s => s.Contains("载入中 "));
		TestGame.Run("frames 60");
		Assert.Equal(1, Win.zw);
		Assert.NotNull(Win.abf.ࠒ);
		Assert.Same(Win.abf.ࠒ, Menu.GetMenu(0));
		foreach (string entry in new[] { "新游戏", "继续游戏", "帮助", "声音开关", "退出" })
		{
			Assert.Contains(UnityEngine.GUI.drawn, s => s.Contains("\"" + entry + "\""));
		}
	}
}
