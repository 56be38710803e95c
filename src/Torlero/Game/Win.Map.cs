using System;
using System.Collections;

namespace Torlero.Game
{
	/// <summary>
	/// The map (a /name.dat table: a row of tiles per row, negative tiles blocked, the index
	/// column holds each row's flips, labels = tileset;tile size), the camera and the world list.
	/// </summary>
	public partial class Win
	{
		public static CarmackMapBuffer mapBuffer;
		public static int mapTile = 32;

		public static void LoadMap(string name)
		{
			FinalData d = new FinalData("/" + name + ".dat");
			mapName = name;
			int rows = d.DataLineNum, cols = d.DataLen;
			mapTile = ToInt(d.GetItemName(1));
			short[][] tiles = new short[rows][];
			byte[][] flips = new byte[rows][];
			MapData.remove();
			MapData.initMapData(rows, cols);
			int[][] data = MapData.getMapData(), mirr = MapData.getMapMirr();
			for (int r = 0; r < rows; r++)
			{
				tiles[r] = new short[cols];
				flips[r] = new byte[cols];
				string f = d.GetString(0, r);
				for (int c = 0; c < cols; c++)
				{
					data[r][c] = tiles[r][c] = (short)d.GetValue(r, c);
					mirr[r][c] = flips[r][c] = (byte)(f[c] - '0');
				}
			}
			mapWidth = cols * mapTile;
			mapHeight = rows * mapTile;
			mapBuffer = new CarmackMapBuffer(MCanvas.screenWidth, MCanvas.screenHeight, mapTile);
			mapBuffer.SetMap(LoadImage("/" + d.GetItemName(0) + ".png"), tiles, flips);
			Script.Remove();
			animations.Clear();
			boss = null;
			if (player != null)
			{
				animations.Add(player);
			}
			cameraX = cameraY = 0;
		}

		/// <summary>
		/// Centres the view on the hero, kept inside the map.
		/// </summary>
		public static void SetCamera()
		{
			int x = Math.Max(0, Math.Min(player.worldX - MCanvas.screenWidth / 2, mapWidth - MCanvas.screenWidth));
			int y = Math.Max(0, Math.Min(player.worldY - MCanvas.screenHeight / 2, mapHeight - MCanvas.screenHeight));
			mapBuffer.Scroll(x - mapBuffer.scrollX, y - mapBuffer.scrollY);
			cameraX = -mapBuffer.scrollX;
			cameraY = -mapBuffer.scrollY;
		}

		public void Script_SetScreenLocal(int x, int y, int oldX, int oldY)
		{
			Script_SetScreenLocal(x, y, oldX, oldY, true);
		}

		public void Script_SetScreenLocal(int x, int y, int oldX, int oldY, bool follow)
		{
			if (follow)
			{
				SetCamera();
			}
		}

		public void Script_SetNpcLocal(int x, int y)
		{
			SetCamera();
		}

		/// <summary>
		/// way: 0 down, 1 up, 2 right, 3 left (Plays.Move's with 0/1 and 2/3 swapped), by p.speed.
		/// </summary>
		public void MoveMapAndRole(Plays p, int way, bool check)
		{
			p.Move(Plays.GetCurrentDir(way), p.speed, check);
			SetCamera();
		}

		public static bool CheckNpcMove(Plays p, int way)
		{
			return CheckNpcMove(p, way, p.speed);
		}

		public static bool CheckNpcMove(Plays p, int way, int step)
		{
			return CheckNpcMove(p.worldX, p.worldY, step, way);
		}

		/// <summary>
		/// False when the point step pixels away leaves the map, lands on a blocked tile or in a
		/// "coll" zone.
		/// </summary>
		public static bool CheckNpcMove(int x, int y, int step, int way)
		{
			switch (way)
			{
			case 0:
				y += step;
				break;
			case 1:
				y -= step;
				break;
			case 2:
				x += step;
				break;
			case 3:
				x -= step;
				break;
			}
			if (x < 0 || y < 0 || x >= mapWidth || y >= mapHeight || MapData.getMapData()[y / mapTile][x / mapTile] < 0)
			{
				return false;
			}
			return Script.isCollScript(x + cameraX, y + cameraY);
		}

		/// <summary>
		/// Script.AddScript hands every door's centre here; nothing in the game reads them, so
		/// none are kept.
		/// </summary>
		public static void AddDoor(int x, int y, int type)
		{
		}

		public static void SpriteAdd(Animation a)
		{
			animations.Add(a);
		}

		/// <summary>
		/// A copy of name in owner's frame and facing, offset dx,dy,dh, tinted color at alpha: a stopped
		/// effect (type 10) that is not hit, not saved (isDead) and is gone after 6 frames.
		/// </summary>
		public static void Script_AddNpc3(string name, int a1, int a2, int a3, int action, int a5, Plays owner, int b1, int dx, int dy, int dh, int c1 = 0, int c2 = 0, bool c3 = false, int d1 = 0, int d2 = 0, int d3 = 0, int d4 = 0, int d5 = 0, int d6 = 0, int d7 = 0, bool e1 = false, int f1 = 0, int f2 = 0, int f3 = 0, int f4 = 0, int f5 = 0, int alpha = 100, string color = null, int g1 = 0)
		{
			Plays p = new Plays(name, null);
			p.type = 10;
			p.isStop = p.isDead = true;
			p.canBeHit = false;
			p.lifeTime = 6;
			p.worldX = owner.worldX + dx;
			p.worldY = owner.worldY + dy;
			p.height = owner.height + dh;
			p.flip = owner.flip;
			p.curFrame = owner.curFrame;
			p.SetAction(action);
			p.tintColor = color == null ? 0 : Convert.ToInt32(color, 16);
			p.opacity = alpha;
			SpriteAdd(p);
		}

		/// <summary>
		/// Mode 2: the world list (update, hero walking, removal), then the zones.
		/// </summary>
		void RunPlay()
		{
			for (int i = 0; i < animations.Count; i++)
			{
				Animation a = (Animation)animations[i];
				if (a.playType == 0)
				{
					((Plays)a).Updata();
					((Plays)a).UpData2();
				}
				else
				{
					((Praticle)a).PraticleUpdate();
				}
			}
			if (player.state == 1 && IsKeyWay() && player.IsUpdata())
			{
				int step = player.GetSpeed();
				if (MCanvas.upHeld)
				{
					RoleWalk(1, step);
				}
				if (MCanvas.downHeld)
				{
					RoleWalk(0, step);
				}
				if (MCanvas.leftHeld)
				{
					RoleWalk(3, step);
				}
				if (MCanvas.rightHeld)
				{
					RoleWalk(2, step);
				}
			}
			for (int i = animations.Count - 1; i >= 0; i--)
			{
				Animation a = (Animation)animations[i];
				if (a.playType == 0 ? ((Plays)a).isRemoved : ((Praticle)a).finished)
				{
					animations.RemoveAt(i);
				}
			}
			Script.ScriptChick(Script.TypeTrigger, Script.TypeEvent);
			Script.ScriptChick(Script.TypeDoor, Script.TypeExit);
			if (doorDelay > 0)
			{
				doorDelay--;
			}
			RunFight();
		}

		/// <summary>
		/// SetDir turns the way round under effect 9.
		/// </summary>
		static void RoleWalk(int way, int step)
		{
			player.SetDir(way);
			player.Move(Plays.GetCurrentDir(player.dir), step, true);
			SetCamera();
		}

		void PaintPlay(GraphicsJava g)
		{
			mapBuffer.DarwMap(g, 0, 0);
			Script.Draw(g, cameraX, cameraY);
			// Sorted by y in a copy: the fight code takes animations[0] for the hero.
			ArrayList sorted = new ArrayList(animations);
			for (int i = 1; i < sorted.Count; i++)
			{
				Animation a = (Animation)sorted[i];
				int j = i;
				for (; j > 0 && DrawY((Animation)sorted[j - 1]) > DrawY(a); j--)
				{
					sorted[j] = sorted[j - 1];
				}
				sorted[j] = a;
			}
			for (int i = 0; i < sorted.Count; i++)
			{
				((Animation)sorted[i]).Draw(g);
			}
			for (int i = 0; i < animations.Count; i++)
			{
				if (((Animation)animations[i]).playType == 0)
				{
					((Plays)animations[i]).Say(g);
				}
			}
			PaintFight(g);
		}

		static int DrawY(Animation a)
		{
			return a.playType == 0 ? a.worldY : ((Praticle)a).posY;
		}

		void KeyPlay(int key, bool down)
		{
			KeyFight(key, down);
			switch (key)
			{
			case MCanvas.KEY_UP:
				MCanvas.upHeld = down;
				break;
			case MCanvas.KEY_DOWN:
				MCanvas.downHeld = down;
				break;
			case MCanvas.KEY_LEFT:
				MCanvas.leftHeld = down;
				break;
			case MCanvas.KEY_RIGHT:
				MCanvas.rightHeld = down;
				break;
			}
		}

		/// <summary>
		/// The single-pointer path; TouchGame.touch (the stick) must run after it.
		/// </summary>
		void PointerPlay(int x, int y, int group, int pointerId)
		{
			switch (group)
			{
			case 0:
				TouchGame.PointerPressed(x, y);
				break;
			case 1:
				TouchGame.ReleaseWay();
				break;
			case 2:
				TouchGame.PointerDragged(x, y);
				break;
			}
		}
	}
}
