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
		Assert.Equal(5, Win.gameMode);
		Assert.Contains(UnityEngine.GUI.drawn, s => s.Contains("载入中 "));
		TestGame.Run("frames 60");
		Assert.Equal(1, Win.gameMode);
		Assert.NotNull(Win.instance.titleMenu);
		Assert.Same(Win.instance.titleMenu, Menu.GetMenu(0));
		foreach (string entry in new[] { "新游戏", "继续游戏", "帮助", "声音开关", "退出" })
		{
			Assert.Contains(UnityEngine.GUI.drawn, s => s.Contains("\"" + entry + "\""));
		}
	}

	// Play, lose (over.ms back to the title), 新游戏: nothing of the last game is kept, the help
	// pointer included (one per new game, closed by J).
	[Fact]
	public void NewGameAfterGameOverStartsClean()
	{
		Win.TempScritps.Clear();
		Menu.DelMenuID(-1);
		System.Predicate<object> pointer = m => ((SoftMessage)m).message.lines[0] == "点这里攻击";
		TestGame.Start();
		TestGame.Run("frames 60", "click 400 230", "frames 60");
		Assert.Single(SoftMessage.msgBuff.ToArray(), pointer);
		Win.money = 500;
		Arm.AddGoods(0, 3);
		Win.rage = 100;
		Win.SetValues("M0", 2);
		Skill.CD[0] = 50;
		Win.Script_LoadScript("/over.ms");
		TestGame.Run("frames 30", "click 400 240", "frames 5");
		Assert.Equal(1, Win.gameMode);
		Assert.Empty(SoftMessage.msgBuff);
		TestGame.Run("click 400 230", "frames 60");
		Assert.Equal(2, Win.gameMode);
		Assert.Single(SoftMessage.msgBuff.ToArray(), pointer);
		TestGame.Run("press J");
		Assert.DoesNotContain(SoftMessage.msgBuff.ToArray(), pointer);
		Assert.Equal(0, Win.money);
		Assert.Empty(Win.MENU_ARM);
		Assert.Equal(0, Win.rage);
		Assert.Equal(0, Win.GetValue("M0"));
		Assert.Equal(0, Skill.CD[0]);
	}

	// The title music plays at its 011 volume (80), and a sound keeps the level SetSound gave it.
	[Fact]
	public void SoundsPlayAtTheirVolume()
	{
		Win.TempScritps.Clear();
		Menu.DelMenuID(-1);
		TestGame.Start();
		TestGame.Run("frames 60");
		UnityEngine.AudioSource bgm = GameSound.audioSources[Sound.GetSoundID("/bgm1.wav")];
		Assert.True(bgm.isPlaying);
		Assert.Equal(0.8f, bgm.volume);
		Sound.SetSound("按钮", 50);
		Sound.PlaySound("按钮");
		Assert.Equal(0.5f, GameSound.audioSources[Sound.GetSoundID("/s_btn.wav")].volume);
	}
}
