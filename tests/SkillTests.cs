using Torlero.Game;
using Xunit;

// skill.dat 0 火球: cooldown 36, 10 MP, spAct 20 (hero.ms); item.dat 1 小蓝瓶 (+30 MP).
[Collection("game")]
public class SkillTests
{
	static Plays Hero(int mp)
	{
		Plays hero = FightTests.Setup();
		hero.dc = Win.LoadStaticScript("/hero.ms");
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
		Skill.UseSkill(0, 20);
		Assert.Equal(40, hero.mp);
		Assert.Equal(36, Skill.CD[0]);
		Assert.Equal(new[] { 1, 20 }, new[] { hero.ࢣ, hero.count });
		Assert.Equal(uses + 1, Achieve.calcUseSkillCount);
		Win.RunFight();
		Assert.Equal(35, Skill.CD[0]);
		hero.ResetAttackParam();
		Skill.UseSkill(0, 20);
		Assert.Equal(40, hero.mp);
		Assert.Equal(4, hero.sType);
	}

	[Fact]
	public void Sms6HalvesTheCooldown()
	{
		Hero(50);
		Win.SetValues("sms6", 1);
		Skill.UseSkill(0, 20);
		Assert.Equal(18, Skill.CD[0]);
		Win.SetValues("sms6", 0);
	}

	[Fact]
	public void MpShortWithoutPotionOnlyWarns()
	{
		Plays hero = Hero(5);
		Skill.UseSkill(0, 20);
		Assert.Equal(5, hero.mp);
		Assert.Equal(0, Skill.CD[0]);
		Assert.Equal(4, hero.sType);
	}

	[Fact]
	public void MpShortUsesAPotion()
	{
		Plays hero = Hero(5);
		Arm.AddGoods(1);
		Skill.UseSkill(0, 20);
		Assert.Equal(25, hero.mp);
		Assert.Empty(Win.ࠑ);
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
		Arm potion = (Arm)Win.ࠑ[0];
		SetKey.SetKeys(2, potion);
		hero.hp = 10;
		Win.KeyFight(55, true);
		Assert.Equal(1, potion.count);
		Assert.Equal(60, hero.hp);
		SetKey.SetKeys(2, potion);
		Assert.Null(SetKey.SetKeyList[2]);
	}
}
