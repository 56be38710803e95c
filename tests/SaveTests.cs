/*
 * Round-trips a game through SaveGame and LoadGame, and checks that the settings file keeps sound
 * and music off. It also checks the low-level save, load and DataInputStream reads. Boot starts
 * the game, deletes any save file and registers the ten data tables with GamePublicPic.
 */
using System.IO;
using Torlero.Game;
using UnityEngine;
using Xunit;

[Collection("game")]
public class SaveTests
{
	static void Boot()
	{
		TestGame.Start();
		// Deleting the save first gives each test a known start, since no earlier save can be read
		// back.
		File.Delete(Application.persistentDataPath + Win.SavePath);
		GamePublicPic.AddPublicPic(-1, "-");
		GamePublicPic.AddPublicPic(5, "/role.dat+/state.dat+/item.dat+/skill.dat+/mission.dat+/attack.dat+/achieve.dat+/quality.dat+/prop.dat+/exp.dat");
		GamePublicPic.AddPublicPic(-2, "-");
	}

	[Fact]
	public void SaveReadsBackEqual()
	{
		Boot();
		Torlero.Game.RoleData.InitRoleData("0");
		Plays p = Win.player = new Plays(0);
		Win.LoadMap("map1");
		Win.mapName = "map1";
		Script.AddScript(new Script(1, 1100, 260, 64, 64, "s2"));
		p.worldX = 300;
		p.worldY = 320;
		p.level = 4;
		p.attackPower = 77;
		Win.MENU_ARM.Clear();
		Arm.AddGoods(0, 3);
		Arm sword = new Arm(2);
		sword.GoodsAddPro(4, 9);
		Arm.AddGoods(sword);
		Arm.UseGoods(p, new Arm(3, 1));
		SetKey.ResetAll();
		SetKey.SetKeys(0, Arm.GetGoods(0));
		Win.money = 1234;
		Win.SetValues("M0", 1);
		Win.SetState("M0", 2);
		// 5000000000 is past the int range, so this checks that play time is kept as a 64-bit
		// value.
		Win.playTime = 5000000000L;
		Win.SaveGame();
		byte[] saved = GameMain.load(Win.SavePath);

		// Everything is reset and map2 is loaded, so each value checked below can only come from
		// the save.
		Win.player = new Plays(0);
		Win.MENU_ARM.Clear();
		Win.money = 0;
		Win.vars.Clear();
		Win.LoadMap("map2");
		Win.LoadGame();

		p = Win.player;
		Assert.Equal(2, Win.gameMode);
		Assert.Equal("map1", Win.mapName);
		Assert.Equal(1280, Win.mapWidth);
		Assert.Equal(new[] { 300, 320, 4, 77 }, new[] { p.worldX, p.worldY, p.level, p.attackPower });
		Assert.Contains((object)p, Win.animations.ToArray());
		Assert.Equal("s2", ((Script)Assert.Single(Script.scripts)).name);
		Assert.Equal(2, Win.MENU_ARM.Count);
		Assert.Equal(3, Arm.GetGoods(0).count);
		Assert.Equal(sword.attack, Arm.GetGoods(1).attack);
		Assert.Equal(3, Torlero.Game.RoleData.GetRoleData(0).equipment[1].id);
		// Assert.Same shows that the slot is bound to the reloaded bag item itself, not to a
		// separate copy.
		Assert.Same(Arm.GetGoods(0), SetKey.SetKeyList[0].arm);
		Assert.Equal(1234, Win.money);
		Assert.Equal(new[] { 1, 2 }, new[] { Win.GetValue("M0"), Win.GetState("M0") });
		Assert.Equal(5000000000L, Win.playTime);
		Win.SaveGame();
		// A second save of the loaded game has the same length, which is one check that nothing
		// was lost on the way.
		Assert.Equal(saved.Length, GameMain.load(Win.SavePath).Length);
	}

	[Fact]
	public void ContinueWithoutSaveStaysOnTitle()
	{
		Boot();
		Win.ChangeMode(1);
		SoftMessage.msgBuff.Clear();
		Win.LoadGame();
		Assert.Equal(1, Win.gameMode);
		// With no save file, LoadGame stays on the title (mode 1) and posts one message.
		Assert.Single(SoftMessage.msgBuff);
	}

	[Fact]
	public void MusicPausesAndSoundOffIsKept()
	{
		SoftMessage.msgBuff.Clear();
		Menu.menus.Clear();
		TestGame.Start();
		File.Delete(Application.persistentDataPath + Win.SetingPath);
		Win.soundIsChecked = Win.musicSwitch = true;
		TestGame.Run("frames 60");
		Assert.True(GameSound.audioSources[Sound.GetSoundID("/bgm1.wav")].isPlaying);
		Assert.True(GameSound.audioSources[Sound.GetSoundID("/bgm1.wav")].loop);
		GameMain.instance.Pause();
		Assert.DoesNotContain(GameSound.audioSources, a => a.isPlaying);
		TestGame.Run("click 400 100");
		Assert.True(GameSound.audioSources[Sound.GetSoundID("/bgm1.wav")].isPlaying);
		Assert.Equal(1, Win.gameMode);
		// These clicks turn both sound and music off. LoadSeting then reads the off state back
		// over the true values, so the setting is kept on disk.
		TestGame.Run("click 400 370", "click 400 370", "click 400 220", "click 400 220", "frames 5");
		Assert.False(Win.soundIsChecked || Win.musicSwitch);
		Assert.DoesNotContain(GameSound.audioSources, a => a.isPlaying);
		Win.soundIsChecked = Win.musicSwitch = true;
		Win.LoadSeting();
		Assert.False(Win.soundIsChecked || Win.musicSwitch);
		Win.SoundSwitch(-1);
		Assert.True(GameSound.audioSources[Sound.GetSoundID("/bgm1.wav")].isPlaying);
		// The settings file is deleted and both flags restored, so later tests start with sound
		// on.
		File.Delete(Application.persistentDataPath + Win.SetingPath);
		Win.soundIsChecked = Win.musicSwitch = true;
	}

	[Fact]
	public void SaveOverLongerFileLeavesNoTail()
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "torlero-tests");
		GameMain.save(new byte[] { 1, 2, 3, 4, 5, 6 }, "/tail.dat");
		// Writing two bytes over six must leave exactly those two; any leftover tail of the old
		// file would fail the compare.
		GameMain.save(new byte[] { 9, 8 }, "/tail.dat");
		Assert.Equal(new byte[] { 9, 8 }, GameMain.load("/tail.dat"));
	}

	// Read takes its bytes from where the last read ended and moves on by as many.
	[Fact]
	public void ReadTakesBytesInOrder()
	{
		DataInputStream input = new DataInputStream(new MemoryStream(new byte[] { 1, 2, 3, 0, 5 }));
		byte[] bs = new byte[3];
		Assert.Equal(3, input.Read(bs, 0, 3));
		Assert.Equal(new byte[] { 1, 2, 3 }, bs);
		// After three bytes the stream is at 0,5, which reads as the big-endian short 5
		// (little-endian would give 1280).
		Assert.Equal(5, input.ReadShort());
	}
}
