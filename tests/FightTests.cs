using System;
using System.Collections.Generic;
using Torlero.Game;
using Xunit;

// Win.GetRandom(min, max) is min + MCanvas.random.Next(max - min): this Random hands out fixed draws.
public class FixedRandom : Random
{
	readonly Queue<int> draws;

	public FixedRandom(params int[] d)
	{
		draws = new Queue<int>(d);
	}

	public override int Next(int max)
	{
		return draws.Count > 0 ? draws.Dequeue() : 0;
	}
}

// role.dat: 0 hero (attack 10), 2 小怪 (30 hp, defence 2, level 1); attack.dat 0 = the hero's attack.
[Collection("game")]
public class FightTests
{
	public static Plays Setup()
	{
		ItemTests.Tables();
		Attack.InitData("/attack.dat");
		Exp.InitData("/exp.dat");
		Skill.InitData("/skill.dat");
		Win.instance = Win.instance ?? new Win();
		Win.gameMode = 2;
		Win.animations.Clear();
		Win.animations.Add(Win.player);
		Win.attackNums.Clear();
		Win.TempScritps.Clear();
		Win.shakeTime = 0;
		Win.gameOverPending = false;
		Win.isSleep = false;
		Win.showTalkCount = 0;
		return Win.player;
	}

	// An enemy hit by the hero's attack row, with the given draws (dodge roll, critical roll, ...).
	static Plays Hit(int passRate, params int[] draws)
	{
		Plays hero = Setup();
		Plays e = new Plays(2);
		e.passRate = passRate;
		Win.animations.Add(e);
		MCanvas.random = new FixedRandom(draws);
		e.InitSuffer(new Attack(0, hero), null, hero);
		return e;
	}

	static int[] LastNum()
	{
		return (int[])Win.attackNums[Win.attackNums.Count - 1];
	}

	[Fact]
	public void HitTakesHpByTheFormula()
	{
		Plays e = Hit(0, 99, 99);
		int damage = Win.GetAttack2(Win.player.GetAttack(), e.defendPower);
		Assert.Equal(30 - damage, e.hp);
		Assert.Equal(new[] { 0, damage, 3 }, new[] { LastNum()[0], LastNum()[3], LastNum()[5] });
		Assert.Equal(0, Win.shakeTime);
	}

	// The attack row names its hit sound, registered by boot.ms.
	[Fact]
	public void HitPlaysItsSound()
	{
		Menu.DelMenuID(-1);
		TestGame.Start();
		TestGame.Run("frames 60");
		Win.soundIsChecked = true;
		Hit(0, 99, 99);
		Assert.True(GameSound.audioSources[Sound.GetSoundID("/s_hit.wav")].isPlaying);
	}

	[Fact]
	public void DodgeTakesNothing()
	{
		Plays e = Hit(30, 10);
		Assert.Equal(30, e.hp);
		Assert.Equal(new[] { 1, 2 }, new[] { LastNum()[0], LastNum()[4] });
	}

	[Fact]
	public void CriticalAddsAndShakes()
	{
		Plays e = Hit(0, 99, 0);
		int damage = Win.GetAttack2(Win.player.GetAttack(), e.defendPower);
		damage += Win.GetNumCent(damage, Win.criticalDamagePercent);
		Assert.Equal(30 - damage, e.hp);
		Assert.Equal(4, LastNum()[5]);
		Assert.Equal(6, Win.shakeTime);
	}

	[Fact]
	public void KillPaysExperienceAndDrops()
	{
		Plays hero = Setup();
		Plays e = new Plays(2);
		e.hp = 1;
		Win.animations.Add(e);
		MCanvas.random = new FixedRandom(99, 99, 3, 0, 0);
		e.InitSuffer(new Attack(0, hero), null, hero);
		Assert.True(e.isDead);
		Assert.Equal(10, hero.exp);
		Praticle money = (Praticle)Win.animations[2], item = (Praticle)Win.animations[3];
		Assert.Equal(new[] { 6, -8, 6, 0 }, new[] { money.motion, money.itemId, item.motion, item.itemId });
		e.InitSuffer(new Attack(0, hero), null, hero);
		Assert.Equal(4, Win.animations.Count);
	}

	// An enemy pushed up (a negative vertical push) moves up, pushed down moves down.
	[Fact]
	public void VerticalPushMovesTheEnemyItsWay()
	{
		Setup();
		Win.LoadMap("map1");
		Plays e = new Plays(2);
		e.worldX = 600;
		e.worldY = 300;
		e.pushY = -4;
		e.UpdateMove(2);
		Assert.Equal(296, e.worldY);
		e.pushY = 4;
		e.UpdateMove(2);
		Assert.Equal(300, e.worldY);
	}

	// 皮甲 (item 3) carries dodge: worn, the hero dodges a hit the roll puts under it.
	[Fact]
	public void ArmourDodgeLetsTheHeroDodge()
	{
		Plays hero = Setup();
		Arm.AddGoods(3);
		Win.OpenBag();
		Win.ItemMenu(Menu.GetMenu().script, 5);
		Menu.DelMenu();
		MCanvas.random = new FixedRandom(5);
		hero.InitSuffer(new Attack(1, new Plays(2)), null, new Plays(2));
		Assert.Equal(hero.maxHp, hero.hp);
		Assert.Equal(new[] { 1, 2 }, new[] { LastNum()[0], LastNum()[4] });
	}

	// Floating numbers go to screen positions (the camera's Win.cameraX/cameraY added): a burn tick over
	// its enemy, the pick-up mark where the drop is taken.
	[Fact]
	public void BurnAndPickUpNumbersSitOnScreen()
	{
		Plays hero = Setup();
		Win.cameraX = -100;
		Win.cameraY = -40;
		Plays e = new Plays(2);
		e.worldX = 300;
		e.worldY = 200;
		e.AddException(3, 20);
		e.RunException(new GraphicsJava(), 0, 0);
		Assert.Equal(new[] { 200, 160 }, new[] { LastNum()[1], LastNum()[2] });
		Win.AddDrop(e, -5);
		Praticle money = (Praticle)Win.animations[Win.animations.Count - 1];
		hero.worldX = 300;
		hero.worldY = 210;
		for (int i = 0; i < 100 && money.motion == 6; i++)
		{
			money.Draw(new GraphicsJava());
		}
		Assert.Equal(new[] { money.posX - 100, money.posY - 45 }, new[] { LastNum()[1], LastNum()[2] });
		Win.cameraX = Win.cameraY = 0;
	}

	[Fact]
	public void StatusEffectRunsOut()
	{
		Plays hero = Setup();
		hero.AddException(2, 20);
		ExcepState poison = hero.IsExceptions(2);
		int hp = hero.hp;
		for (int i = 0; i < 19; i++)
		{
			hero.RunException(new GraphicsJava(), 0, 0);
		}
		Assert.True(hero.IsException(2));
		hero.RunException(new GraphicsJava(), 0, 0);
		Assert.False(hero.IsException(2));
		Assert.Equal(hp - 2 * poison.hp, hero.hp);
	}

	[Fact]
	public void LevelUpAtTheTablesThreshold()
	{
		Plays hero = Setup();
		hero.level = 1;
		hero.exp = Exp.GetNextExp(1) - 1;
		Win.LevelUp();
		Assert.Equal(1, hero.level);
		hero.exp++;
		Win.LevelUp();
		Assert.Equal(2, hero.level);
		Assert.Equal(0, hero.exp);
	}

	[Fact]
	public void HeroDeathStartsGameOverOnce()
	{
		Plays hero = Setup();
		Plays e = new Plays(2);
		hero.hp = 1;
		MCanvas.random = new FixedRandom(99, 99);
		hero.InitSuffer(new Attack(1, e), null, e);
		int deaths = Achieve.calcRoleDeadCount;
		for (int i = 0; i < 100; i++)
		{
			hero.Updata();
			hero.UpData2();
		}
		Assert.True(hero.isDead);
		Assert.Equal(deaths + 1, Achieve.calcRoleDeadCount);
		Assert.Single(Win.TempScritps);
		Assert.Same(Win.LoadStaticScript("/over.ms"), ((Plays)Win.TempScritps[0]).scriptText);
		Win.TempScritps.Clear();
	}

	// The play HUD's bars (type 13 items over hp, mp and rage) show the hero and the gauge; key 0
	// with a full gauge starts the rage.
	[Fact]
	public void HudBarsAndRageKey()
	{
		TestGame.NewGame();
		Win.player.hp = Win.player.maxHp / 2;
		Win.player.mp = 0;
		Win.rage = 100;
		TestGame.Run("frames 1");
		Assert.Contains("tex hud uv 0,0.75,0.5,0.25 56,13,75,10", UnityEngine.GUI.drawn);
		Assert.Contains("tex hud uv 0,0.5,0,0.25 56,31,0,10", UnityEngine.GUI.drawn);
		Assert.Contains("tex hud uv 0,0.25,1,0.25 56,49,150,10", UnityEngine.GUI.drawn);
		TestGame.Run("press Alpha0");
		Assert.True(Win.player.IsException(19));
	}

	// The rage button (touch item 11) with a full gauge: red half-transparent copies of the hero
	// (effect 19's afterimages) that nothing hits and that go once the rage is over.
	[Fact]
	public void RageLeavesRedAfterimages()
	{
		TestGame.NewGame();
		Win.rage = 100;
		TestGame.Run("click 760 40", "frames 6");
		Plays copy = (Plays)Win.animations[Win.animations.Count - 1];
		Assert.Equal(10, copy.type);
		Assert.False(Win.player.IsFights(copy));
		Assert.Contains(UnityEngine.GUI.drawn, s => s.StartsWith("tex " + Win.player.picName + " ") && s.Contains("color 1,0,0,0.5"));
		TestGame.Run("frames 120");
		Assert.DoesNotContain(Win.animations.ToArray(), a => ((Animation)a).playType == 0 && ((Plays)a).type == 10);
		Assert.DoesNotContain(UnityEngine.GUI.drawn, s => s.Contains("color 1,0,0,0.5"));
	}
}
