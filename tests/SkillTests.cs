using Torlero.Game;
using Xunit;

// skill.dat 0 火球: cooldown 36, 10 MP, spAct 100 (hero.ms), 20% attack a level, learn 50, level n
// costs 100 + 3n, top level 5; item.dat 1 小蓝瓶 (+30 MP).
[Collection("game")]
public class SkillTests
{
	static Plays Hero(int mp)
	{
		Plays hero = FightTests.Setup();
		hero.scriptText = Win.LoadStaticScript("/hero.ms");
		hero.mp = mp;
		Win.SetValues("sms6", 0);
		SetKey.ResetAll();
		return hero;
	}

	[Fact]
	public void SkillSpendsMpAndCoolsDown()
	{
		Plays hero = Hero(50);
		int uses = Achieve.calcUseSkillCount;
		Skill.UseSkill(0, 100);
		Assert.Equal(40, hero.mp);
		Assert.Equal(36, Skill.CD[0]);
		Assert.Equal(new[] { 1, 100 }, new[] { hero.scriptRunState, hero.count });
		Assert.Equal(uses + 1, Achieve.calcUseSkillCount);
		Win.RunFight();
		Assert.Equal(35, Skill.CD[0]);
		hero.ResetAttackParam();
		Skill.UseSkill(0, 100);
		Assert.Equal(40, hero.mp);
		Assert.Equal(4, hero.skillState);
	}

	[Fact]
	public void Sms6HalvesTheCooldown()
	{
		Hero(50);
		Win.SetValues("sms6", 1);
		Skill.UseSkill(0, 100);
		Assert.Equal(18, Skill.CD[0]);
		Win.SetValues("sms6", 0);
	}

	[Fact]
	public void MpShortWithoutPotionOnlyWarns()
	{
		Plays hero = Hero(5);
		Skill.UseSkill(0, 100);
		Assert.Equal(5, hero.mp);
		Assert.Equal(0, Skill.CD[0]);
		Assert.Equal(4, hero.skillState);
	}

	[Fact]
	public void MpShortUsesAPotion()
	{
		Plays hero = Hero(5);
		Arm.AddGoods(1);
		Skill.UseSkill(0, 100);
		Assert.Equal(25, hero.mp);
		Assert.Empty(Win.MENU_ARM);
		Assert.Equal(36, Skill.CD[0]);
	}

	[Fact]
	public void SetKeysTwiceRemovesAndSlotItemsCount()
	{
		Plays hero = Hero(50);
		SetKey.SetKeys(2, new Skill(0));
		Assert.NotNull(SetKey.SetKeyList[2]);
		SetKey.SetKeys(2, new Skill(0));
		Assert.Null(SetKey.SetKeyList[2]);
		Arm.AddGoods(0);
		Arm.AddGoods(0);
		Arm potion = (Arm)Win.MENU_ARM[0];
		SetKey.SetKeys(2, potion);
		hero.hp = 10;
		Win.KeyFight(55, true);
		Assert.Equal(1, potion.count);
		Assert.Equal(60, hero.hp);
		SetKey.SetKeys(2, potion);
		Assert.Null(SetKey.SetKeyList[2]);
	}

	// The skill menu's 升级 on the selected 火球: a point and getPrice() money a level, refused
	// without points or money and at the top level.
	[Fact]
	public void LevellingSpendsAPointAndMoneyUpToTheTop()
	{
		Hero(50);
		Win.OpenSkillMenu();
		Skill.SKILL_POINT = 0;
		Win.money = 1000;
		ItemTests.Button("升级");
		Assert.Equal("技能点不足", TestGame.LastMessage());
		Skill.SKILL_POINT = 6;
		Win.money = 49;
		ItemTests.Button("升级");
		Assert.Equal("金钱不足", TestGame.LastMessage());
		Assert.Equal(0, Skill.useSkillCD[0]);
		Win.money = 1000;
		for (int i = 0; i < 6; i++)
		{
			ItemTests.Button("升级");
		}
		Assert.Equal("已满级", TestGame.LastMessage());
		Assert.Equal(new[] { 5, 1, 1000 - 50 - 103 - 106 - 109 - 112 }, new[] { Skill.useSkillCD[0], Skill.SKILL_POINT, Win.money });
		Menu.DelMenu();
	}

	// The skill's script entry (above 99) sets the attack while it runs: a levelled 火球 hits
	// harder than J, before and after it.
	[Fact]
	public void LevelledSkillHitsHarderThanJ()
	{
		Plays hero = Hero(50);
		Skill.useSkillCD[0] = 1;
		Win.RoleAttack();
		Assert.Equal(10, hero.attack.power);
		hero.ResetAttackParam();
		Skill.UseSkill(0, 100);
		Win.ScriptRun(hero);
		Assert.Equal(12, hero.attack.power);
		hero.ResetAttackParam();
		Win.RoleAttack();
		Assert.Equal(10, hero.attack.power);
	}

	// A skill on quick slot 5 is drawn on the HUD's 技能5 button.
	[Fact]
	public void SkillOnSlot5IsDrawn()
	{
		TestGame.NewGame();
		SetKey.SetKeys(4, new Skill(2));
		TestGame.Run("frames 1");
		Assert.Contains(UnityEngine.GUI.drawn, s => s.StartsWith("tex icon ") && s.EndsWith(" 400,410,32,32"));
	}
}
