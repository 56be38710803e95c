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
		public static ArrayList doors = new ArrayList();

		public static void LoadMap(string name)
		{
			FinalData d = new FinalData("/" + name + ".dat");
			mapName = name;
			int rows = d.ࢮ, cols = d.DataLen;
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
			ࡷ࢛ = cols * mapTile;
			ࠇࢀ = rows * mapTile;
			mapBuffer = new CarmackMapBuffer(MCanvas.ࢇ, MCanvas.ll, mapTile);
			mapBuffer.SetMap(LoadImage("/" + d.GetItemName(0) + ".png"), tiles, flips);
			Script.Remove();
			doors.Clear();
			zo.Clear();
			if (ࢴ != null)
			{
				zo.Add(ࢴ);
			}
			agb = agc = 0;
		}

		/// <summary>
		/// Centres the view on the hero, kept inside the map.
		/// </summary>
		public static void SetCamera()
		{
			int x = Math.Max(0, Math.Min(ࢴ.cj - MCanvas.ࢇ / 2, ࡷ࢛ - MCanvas.ࢇ));
			int y = Math.Max(0, Math.Min(ࢴ.ࡗ - MCanvas.ll / 2, ࠇࢀ - MCanvas.ll));
			mapBuffer.Scroll(x - mapBuffer.scrollX, y - mapBuffer.scrollY);
			agb = -mapBuffer.scrollX;
			agc = -mapBuffer.scrollY;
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
		/// way: 0 down, 1 up, 2 right, 3 left, by p.speed.
		/// </summary>
		public void MoveMapAndRole(Plays p, int way, bool check)
		{
			int step = p.speed;
			if (check && !CheckNpcMove(p, way, step))
			{
				return;
			}
			switch (way)
			{
			case 0:
				p.ࡗ += step;
				p.cg += step;
				break;
			case 1:
				p.ࡗ -= step;
				p.cg -= step;
				break;
			case 2:
				p.cj += step;
				p.cf += step;
				break;
			case 3:
				p.cj -= step;
				p.cf -= step;
				break;
			}
			SetCamera();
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
			if (x < 0 || y < 0 || x >= ࡷ࢛ || y >= ࠇࢀ || MapData.getMapData()[y / mapTile][x / mapTile] < 0)
			{
				return false;
			}
			return Script.isCollScript(x + agb, y + agc);
		}

		public static void AddDoor(int x, int y, int type)
		{
			doors.Add(new Point(x, y));
		}

		/// <summary>
		/// Mode 2: the world list (update, hero walking, removal), then the zones.
		/// </summary>
		partial void RunPlay()
		{
			for (int i = 0; i < zo.Count; i++)
			{
				Animation a = (Animation)zo[i];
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
			if (ࢴ.state == 1 && IsKeyWay() && ࢴ.IsUpdata())
			{
				int speed = ࢴ.speed;
				ࢴ.speed = ࢴ.GetSpeed();
				if (MCanvas.ࢩ)
				{
					RoleWalk(1);
				}
				if (MCanvas.ࢤ)
				{
					RoleWalk(0);
				}
				if (MCanvas.ࢦ)
				{
					RoleWalk(3);
				}
				if (MCanvas.ࢋ)
				{
					RoleWalk(2);
				}
				ࢴ.speed = speed;
			}
			for (int i = zo.Count - 1; i >= 0; i--)
			{
				Animation a = (Animation)zo[i];
				if (a.playType == 0 ? ((Plays)a).isRemoved : ((Praticle)a).finished)
				{
					zo.RemoveAt(i);
				}
			}
			Script.ScriptChick(2, 3);
			Script.ScriptChick(0, 1);
			if (aex > 0)
			{
				aex--;
			}
			RunFight();
		}

		/// <summary>
		/// SetDir turns the way round under effect 9.
		/// </summary>
		void RoleWalk(int way)
		{
			ࢴ.SetDir(way);
			MoveMapAndRole(ࢴ, ࢴ.dir, true);
		}

		partial void PaintPlay(GraphicsJava g)
		{
			mapBuffer.DarwMap(g, 0, 0);
			Script.Draw(g, agb, agc);
			// Sorted by y in a copy: the fight code takes zo[0] for the hero.
			ArrayList sorted = new ArrayList(zo);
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
			for (int i = 0; i < zo.Count; i++)
			{
				if (((Animation)zo[i]).playType == 0)
				{
					((Plays)zo[i]).Say(g);
				}
			}
			PaintFight(g);
		}

		static int DrawY(Animation a)
		{
			return a.playType == 0 ? a.ࡗ : ((Praticle)a).posY;
		}

		partial void KeyPlay(int key, bool down)
		{
			KeyFight(key, down);
			switch (key)
			{
			case 1:
				MCanvas.ࢩ = down;
				break;
			case 2:
				MCanvas.ࢤ = down;
				break;
			case 3:
				MCanvas.ࢦ = down;
				break;
			case 4:
				MCanvas.ࢋ = down;
				break;
			}
		}

		/// <summary>
		/// The single-pointer path; TouchGame.touch (the stick) must run after it.
		/// </summary>
		partial void PointerPlay(int x, int y, int group, int pointerId)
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
