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
		npc.dc = Talk;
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
		int exp = Win.ࢴ.ࡄ;
		TalkToNpc();
		Assert.Equal(100, Win.money);
		Assert.Equal(exp + 50, Win.ࢴ.ࡄ);
		Assert.Equal(3, Mission.GetMissionState(0));
		Assert.Empty(Mission.mstSql);
		TalkToNpc();
		Win.MissionKill(2);
		Assert.Equal(100, Win.money);
		Assert.Equal(3, Mission.GetMissionState(0));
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
		Win.zy = 17;
		Win.AchieveRun();
		Assert.Equal(0, Achieve.IsAchieveOK(1));
		Win.zy = 18;
		Win.AchieveRun();
		Assert.Equal(1, Achieve.IsAchieveOK(1));
		Assert.Equal(0, Achieve.GetAchieveBound(1));
		Assert.Equal(1100, Win.money);
		Assert.Equal(-1, Achieve.GetAchieveBound(1));
		Assert.Equal(1100, Win.money);
		Assert.Equal(2, Achieve.IsAchieveOK(1));
	}
}
