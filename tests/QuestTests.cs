using Torlero.Game;
using Xunit;

// mission.dat 0: kill 3 of character 2, pays 100 money and 50 experience; achieve.dat 1: money >= 1000.
[Collection("game")]
public class QuestTests
{
	// An NPC's hand-in talk as its script would run it: pay only a complete mission, then close it.
	static readonly string[] Talk = { "001,9", "006,M0==2,pay", "006,M0!=0,end", "040,0", "007,end", "008,pay", "042,0", "041,0", "008,end" };

	static void TalkToNpc()
	{
		Plays npc = new Plays();
		npc.scriptText = Talk;
		npc.StartScript(9);
		new Win().NpcScriptRun(npc);
	}

	[Fact]
	public void MissionTakeCompleteRewardOnceAndDelete()
	{
		ItemTests.Tables();
		TalkToNpc();
		Assert.Equal(1, Mission.GetMissionState(0));
		Assert.Equal(new[] { "清除小怪" }, Mission.GetMissionName());
		Win.MissionKill(3);
		Win.MissionKill(2);
		Win.MissionKill(2);
		Assert.Equal(2, Mission.GetMissionValue(0));
		Assert.Equal(1, Mission.GetMissionState(0));
		TalkToNpc();
		Assert.Equal(0, Win.money);
		Win.MissionKill(2);
		Assert.Equal(2, Mission.GetMissionState(0));
		int exp = Win.player.exp;
		TalkToNpc();
		Assert.Equal(100, Win.money);
		Assert.Equal(exp + 50, Win.player.exp);
		Assert.Equal(3, Mission.GetMissionState(0));
		Assert.Empty(Mission.mstSql);
		TalkToNpc();
		Win.MissionKill(2);
		Assert.Equal(100, Win.money);
		Assert.Equal(3, Mission.GetMissionState(0));
	}

	// npc1 hands out mission 1 with mission 0's pay; the forest's boss (003's boss flag) plays 背景3
	// and its kill counts and completes mission 1.
	[Fact]
	public void ForestBossCompletesMissionOne()
	{
		TestGame.NewGame();
		Win.soundIsChecked = true;
		Mission.AddMission(0);
		Mission.SetMissionState(0, 2);
		TalkUntilShop(Win.GetSprite(1));
		Assert.Equal(1, Mission.GetMissionState(1));
		Win.Script_LoadScript("/s2.ms");
		TestGame.Run("frames 5");
		Plays boss = Win.GetSprite(3);
		Assert.Equal(1, boss.subType);
		Assert.True(GameSound.audioSources[Sound.GetSoundID("/bgm3.wav")].isPlaying);
		int kills = Achieve.calcKillBossCount;
		boss.hp = 1;
		MCanvas.random = new FixedRandom(99, 99);
		boss.InitSuffer(new Attack(0, Win.player), null, Win.player);
		TestGame.Run("frames 60");
		Assert.Equal(kills + 1, Achieve.calcKillBossCount);
		Assert.Equal(2, Mission.GetMissionState(1));
		// Back in the village the boss's name is gone and the villager pays mission 1.
		Win.boss = boss;
		Win.Script_LoadScript("/s1b.ms");
		TestGame.Run("frames 5");
		Assert.Null(Win.boss);
		int money = Win.money, points = Skill.SKILL_POINT;
		TalkUntilShop(Win.GetSprite(1));
		Assert.Equal(money + 500, Win.money);
		Assert.Equal(points + 2, Skill.SKILL_POINT);
		Assert.Equal(3, Mission.GetMissionState(1));
	}

	static void TalkUntilShop(Plays npc)
	{
		npc.StartScript(9);
		for (int i = 0; i < 3; i++)
		{
			Win.says.Clear();
			Win.instance.NpcScriptRun(npc);
		}
		Menu.DelMenuID(-1);
	}

	[Fact]
	public void AchievementOpensAtItsThresholdAndPaysOnce()
	{
		ItemTests.Tables();
		Win.money = 999;
		Achieve.UpdataAchieveDate();
		Assert.Equal(0, Achieve.IsAchieveOK(1));
		Assert.Equal(-1, Achieve.GetAchieveBound(1));
		Win.money = 1000;
		Win.frameCount = 17;
		Win.AchieveRun();
		Assert.Equal(0, Achieve.IsAchieveOK(1));
		Win.frameCount = 18;
		Win.AchieveRun();
		Assert.Equal(1, Achieve.IsAchieveOK(1));
		Assert.Equal(0, Achieve.GetAchieveBound(1));
		Assert.Equal(1100, Win.money);
		Assert.Equal(-1, Achieve.GetAchieveBound(1));
		Assert.Equal(1100, Win.money);
		Assert.Equal(2, Achieve.IsAchieveOK(1));
	}

	// A list menu without lines (its constructor's null case) and without a script, shown or
	// hidden by name with a script id.
	[Fact]
	public void ListMenuWithoutLinesOrScript()
	{
		TestGame.Start();
		Menu.DelMenuID(-1);
		Menu m = new Menu(10, 10, "任务", null, 3);
		Assert.Equal(0, m.itemTotal);
		m.menuName = "list";
		Menu.AddMenu(m);
		Menu.SetMenus("list", false, 0, 0, 1);
		Assert.False(m.visible);
		Menu.DelMenuID(-1);
	}

	// 037,i,&B names the shop's stock entry with its own level.
	[Fact]
	public void ShopStockNameShowsItsLevel()
	{
		ItemTests.Tables();
		Win.OpenShop("2");
		Menu.SetMenuTopTxt(5, "&B", 0, 0, true, 0, 0, null);
		MenuItem item = (MenuItem)Menu.GetMenu().script.frames[Menu.GetMenu().script.curFrameID].menuItems[5];
		Assert.Equal("铁剑1级", item.colorFont.lines[0]);
		Menu.DelMenuID(-1);
	}
}
