/*
 * Places the hero on map1 and checks movement: blocked tiles, a coll zone, and a door script's
 * wait before it fires. It also makes a full run from the title into play, with pausing and music.
 */
using Torlero.Game;
using Xunit;

[Collection("game")]
public class MapTests
{
	// map1: 40x24 tiles of 32, border and tiles (3..8, row 6) blocked.
	static Plays Hero(int x, int y)
	{
		// Each call reloads map1 and makes a fresh player with speed 6, so each allowed step below
		// moves 6 pixels.
		TestGame.Root();
		Win.player = new Plays();
		Win.LoadMap("map1");
		Win.player.worldX = x;
		Win.player.worldY = y;
		Win.player.speed = 6;
		return Win.player;
	}

	[Fact]
	public void NewGameWalksAndPauses()
	{
		TestGame.Start();
		Win.soundIsChecked = Win.musicSwitch = true;
		// Paused on the title, a key only resumes: S does not move the cursor, J does not choose.
		TestGame.Run("frames 60", "pause", "press S", "pause", "press J", "frames 5");
		Assert.Equal(1, Win.gameMode);
		Assert.Contains(UnityEngine.GUI.drawn, s => s.StartsWith("label \"▶\" 270,220,"));
		TestGame.Run("click 400 230", "frames 60");
		Assert.Equal(2, Win.gameMode);
		Assert.Equal(200, Win.player.worldX);
		TestGame.Run("key down D", "frames 10", "key up D");
		Assert.True(Win.player.worldX > 250);
		Assert.Contains(GameSound.audioSources, a => a.loop && a.isPlaying);
		int x = Win.player.worldX;
		TestGame.Run("pause", "pause", "frames 30");
		// Two pauses leave play in mode 29 with looping music stopped. The next key returns to
		// mode 2 and restarts the music without moving the hero.
		Assert.Equal(29, Win.gameMode);
		Assert.DoesNotContain(GameSound.audioSources, a => a.loop && a.isPlaying);
		TestGame.Run("key down D", "frames 10", "key up D");
		Assert.Equal(2, Win.gameMode);
		Assert.Equal(x, Win.player.worldX);
		Assert.Contains(GameSound.audioSources, a => a.loop && a.isPlaying);
	}

	[Fact]
	public void BlockedTileStopsTheHero()
	{
		Plays p = Hero(200, 228);
		Assert.Equal(1280, Win.mapWidth);
		// Direction 1 is refused and leaves y at 228. Direction 0 adds the speed: 228 + 6 = 234.
		new Win().MoveMapAndRole(p, 1, true);
		Assert.Equal(228, p.worldY);
		new Win().MoveMapAndRole(p, 0, true);
		Assert.Equal(234, p.worldY);
	}

	[Fact]
	public void CollZoneStopsTheHero()
	{
		Plays p = Hero(296, 420);
		Script.AddScript(new Script(4, 300, 400, 64, 64, "coll"));
		// Beside the coll zone at 300,400, direction 2 is refused, while direction 3 moves to 296
		// - 6 = 290.
		new Win().MoveMapAndRole(p, 2, true);
		Assert.Equal(296, p.worldX);
		new Win().MoveMapAndRole(p, 3, true);
		Assert.Equal(290, p.worldX);
	}

	// Checked alone or along with the type-2 zones, a door waits and then fires as a door.
	[Theory]
	[InlineData(0)]
	[InlineData(2)]
	public void DoorFiresAfterItsWait(int type)
	{
		Hero(1130, 290);
		Script door = new Script(1, 1100, 260, 64, 64, "s2");
		Script.AddScript(door);
		Win.gameMode = 2;
		Win.TempScritps.Clear();
		// Twenty checks leave the door untriggered and nothing queued. The 21st fires it and
		// queues exactly one script.
		for (int i = 0; i < 20; i++)
		{
			Script.ScriptChick(type, 1);
		}
		Assert.False(door.triggered);
		Assert.Empty(Win.TempScritps);
		Script.ScriptChick(type, 1);
		Assert.True(door.triggered);
		Assert.Single(Win.TempScritps);
		Win.TempScritps.Clear();
	}
}
