/*
 * Holds the game's shared state as static fields of Win: mode, player and camera, combat tuning,
 * script tables, UI resources, money and play time. It also holds small helpers that other code
 * calls through Win. Many helpers only forward to GameMain, PicLoad, MyUtil, TouchGame,
 * SoftMessage or GraphicsJava. The rest do their own arithmetic on text width, digit strips,
 * percentages and rectangles. Pausing saves gameMode and switches to mode 29, and isRunGame
 * reports mode 2 as running.
 */
using System;
using System.Collections;

namespace Torlero.Game
{
	/// <summary>
	/// The engine: one instance (Win.instance) runs the game; the rest is shared static state and helpers.
	/// </summary>
	public partial class Win
	{
		// engine, modes, UI state
		public static Win instance;
		/// <summary>
		/// gameMode starts at -1, and modeBeforePause keeps the mode that HideNotify replaced with
		/// 29.
		/// </summary>
		public static int gameMode = -1, modeBeforePause, frameCount, state, stateType, messageTimer, MenuState, DrawBgType, ScrollState, nScrollBarType;
		public static int clickX, clickY, clickOffX, clickOffY, ShowVarTime, ShowVarValue, showTalkCount, touchUIEnabled = 1, ࡿࡦ, doorDelay;
		public static bool isDirectCanvas, isSleep, isFrozen, aej, bShowTestUI, musicSwitch = true, soundIsChecked = true;
		public static object ࡻ;
		public static string strP1 = "", strLua = "", loadProgress;
		public ArrayList sayList = says;
		public bool aij;
		public object ࡩࠕ;
		public Menu titleMenu;

		// player, actors, world, camera
		public static Plays player, npc, boss, RoleData;
		public static ArrayList animations = new ArrayList();
		public static int cameraX, cameraY, mapWidth, mapHeight;

		// combat and tuning
		public static int monsterScale = 1, monsterAttackPercent = 100, monsterDefendPercent = 100, monsterMagicPercent = 100, monsterHpPercent = 100, bossAttackPercent = 100, bossDefendPercent = 100, bossMagicPercent = 100, bossHpPercent = 100, monsterSpeedBonus, monsterSpawnCount, bossHpStep = 1, criticalDamagePercent = 50, maxShadowCount = 5;
		public static int rage, rageFramesPerPoint = 1, fightersOnlyMode = -1, keepFightersOnlyMode, acu, comboTime, comboCount, maxComboCount, aip, playerHitCount, soulCount, IS_ON_ATTACK, stamina, levelSkillNeed;
		public static bool agi, gameOverPending, adb, IS_DEFEND;
		public static int[] partnerFavor = new int[10];

		// scripts and variables
		public static ArrayList TempScritps = new ArrayList();
		public static Hashtable vars = new Hashtable(), scripts = new Hashtable();
		public static string scriptPath = "", ExceptPath = "/", ANI_FILE_PATH = "", StaticPath = "";

		// shared UI resources
		public static Animation MenuAni, HeadAnimation, inScroll, scroll_bk, scroll_down, scroll_up, uiAni, iconAni, ani, hpBarAni, shadowAni;
		public static Animation[] FrameAni = new Animation[3];
		public static Image DrawBg, imgBottom, Img;
		public static ArrayList NumImage = new ArrayList();
		public static PicLoad picLoad = new PicLoad();
		public static int moneyIconModule;

		// items, money, counters
		public static ArrayList MENU_ARM = new ArrayList(), MENU_BUY = new ArrayList();
		public static Arm CurrentItem, CurrentEquip;
		public static int aaa, money, achievePoint;
		/// <summary>
		/// playTime is counted in milliseconds, since GetGamePlayTime divides it by 1000.
		/// </summary>
		public static long playTime, lastTick;

		// ---- pause, direction keys, menus ----
		public void HideNotify()
		{
			// When the game is already paused, returning here keeps modeBeforePause from being
			// overwritten with 29, which would lose the mode to go back to.
			if (gameMode == 29)
			{
				return;
			}
			modeBeforePause = gameMode;
			gameMode = 29;
			if (Sound.bgSound != null)
			{
				Sound.bgSound.Stop();
			}
		}

		public bool isRunGame()
		{
			return gameMode == 2;
		}

		public void RelesedKey()
		{
			TouchGame.ReleaseWay();
		}

		public static void ReleaseWay()
		{
			TouchGame.ReleaseWay();
		}

		public static bool IsKeyWay()
		{
			return MCanvas.upHeld || MCanvas.downHeld || MCanvas.leftHeld || MCanvas.rightHeld;
		}

		/// <summary>
		/// Never called: the only list menus are type-10 items' children, which get no keys (they
		/// are never in Menu.menus and Menu.childItem stays -1); ItemMenu (047) moves them.
		/// </summary>
		public void MenuMessage(Menu m, int selectedIndex)
		{
		}

		// ---- items, messages ----
		public void AmdUseGood(Plays p, int kind)
		{
			// Takes the first type-0 item in MENU_ARM that restores the wanted stat: kind 0 checks
			// HP and any other kind checks MP. Flat and percent restore are counted together, so
			// an item with hpRestore 0 and hpRestorePercent 20 qualifies for kind 0. At most one
			// item is used per call, and none when nothing qualifies.
			for (int i = 0; i < MENU_ARM.Count; i++)
			{
				Arm arm = (Arm)MENU_ARM[i];
				if (arm.type == 0 && (kind == 0 ? arm.hpRestore + arm.hpRestorePercent : arm.mpRestore + arm.mpRestorePercent) > 0)
				{
					Arm.UseGoods(p, arm);
					Arm.MudGoods(i);
					return;
				}
			}
		}

		public static void ShowMessage(string s)
		{
			SoftMessage.AddMessage(s);
		}

		// ---- play time ----
		public static int GetGamePlayTime(int unit)
		{
			// Converts to whole seconds, then truncates to hours for unit 0, minutes for unit 1
			// and seconds for anything else: 7,380,000 ms gives 2, 123 or 7380.
			long s = playTime / 1000;
			return (int)(unit == 0 ? s / 3600 : unit == 1 ? s / 60 : s);
		}

		// ---- resources ----
		public static byte[] LoadRes(string path)
		{
			return GameMain.LoadRes(path);
		}

		public static Image LoadImage(string path)
		{
			return GameMain.LoadImage(path);
		}

		public static Image LoadStaticImage(string path, int type)
		{
			return picLoad.LoadImagePic(path, type);
		}

		public static ActData LoadStaticData(string path, int type)
		{
			return picLoad.LoadActDataPic(path, type);
		}

		public static void InitPic(string name, int type)
		{
			LoadStaticData(ANI_FILE_PATH + "/" + name + ".act", type);
			LoadStaticImage(ANI_FILE_PATH + "/" + name + ".png", type);
		}

		public static Image LoadImageRes(string name)
		{
			// A name without a dot gets ".png" appended, so "hero" becomes ANI_FILE_PATH +
			// "hero.png" while "hero.jpg" is used as it is.
			return LoadStaticImage(ANI_FILE_PATH + (name.IndexOf('.') == -1 ? name + ".png" : name), Pic.PIC_NO_MANUAL);
		}

		public static string LoadTxtFile(string path)
		{
			byte[] data = LoadRes(path);
			return data == null ? null : GameMain.byteToString(data);
		}

		/// <summary>
		/// Row-major: each row gives one ';'-separated token per non-null column.
		/// </summary>
		public static void LoadIniInfo(string text, string[] a, string[] b, string[] c, string[] d, char sep)
		{
			string[][] cols = new string[][] { a, b, c, d };
			// The column count n stops at the first null array, so a and b given with c null make
			// n 2 even if d is set. a.Length gives the number of rows, so every used array must be
			// at least as long as a.
			int n = a == null ? 0 : b == null ? 1 : c == null ? 2 : d == null ? 3 : 4;
			string[] tokens = text.Split(sep);
			for (int i = 0; i < n * a.Length && i < tokens.Length; i++)
			{
				// Token i goes to column i % n, row i / n: with n 2 and "x;1;y;2" split on ';', a
				// gets x and y and b gets 1 and 2. Extra tokens are ignored, and missing ones
				// leave their slots unchanged.
				cols[i % n][i / n] = tokens[i];
			}
		}

		// ---- drawing ----
		public static void DrawRegion(GraphicsJava g, Image img, int sx, int sy, int w, int h, int x, int y, int trans, bool flag)
		{
			if (img != null)
			{
				// In this call the transform argument moves ahead of x and y, and the last
				// argument is fixed at 0.
				g.DrawRegion(img, sx, sy, w, h, trans, x, y, 0);
			}
		}

		public static void DrawString(GraphicsJava g, string s, int x, int y, int anchor)
		{
			g.DrawString(s, x, y, anchor);
		}

		public static void DrawChar(GraphicsJava g, char c, int x, int y, int anchor)
		{
			g.DrawChar(c, x, y, anchor);
		}

		public static void DrawStringRect(GraphicsJava g, string s, int x, int y, int color, int edgeColor)
		{
			// The edge colour is drawn one pixel right and down first and the main colour over it,
			// so the edge shows only as a shadow. The graphics colour is left at color afterwards.
			g.SetColor(edgeColor);
			g.DrawString(s, x + 1, y + 1, 0);
			g.SetColor(color);
			g.DrawString(s, x, y, 0);
		}

		public static void DrawRect(GraphicsJava g, int x, int y, int w, int h)
		{
			g.DrawRect(x, y, w, h);
		}

		public static void DrawImageRect(GraphicsJava g, int x, int y, int w, int h, int style)
		{
			g.DrawRect(x, y, w, h);
		}

		public static void DrawImageNum(GraphicsJava g, string digits, int x, int y, int style)
		{
			DrawImageNum(g, digits, x, y, style, 0);
		}

		/// <summary>
		/// NumImage[style] holds the ten digits side by side in one strip.
		/// </summary>
		public static void DrawImageNum(GraphicsJava g, string digits, int x, int y, int style, int spacing)
		{
			if (style < 0 || style >= NumImage.Count)
			{
				return;
			}
			NumImg n = (NumImg)NumImage[style];
			// Each digit is a tenth of the strip's width. A 100-pixel strip gives 10, so "305"
			// with spacing 2 draws at x, x+12 and x+24 from source x 30, 0 and 50.
			int w = n.image.GetWidth() / 10;
			for (int i = 0; i < digits.Length; i++)
			{
				int d = digits[i] - '0';
				if (d >= 0 && d <= 9)
				{
					g.DrawRegion(n.image, d * w, 0, w, n.digitHeight, 0, x, y + n.offsetY, 0);
				}
				x += w + spacing;
			}
		}

		/// <summary>
		/// Items and skills (kind 0, 1) share the one icon sheet (ani = iconAni).
		/// </summary>
		public static void DrawIcon(GraphicsJava g, int kind, int index, int x, int y)
		{
			if (ani != null)
			{
				ani.DrawModule(g, x, y, index, 0);
			}
		}

		public static void ResetClip(GraphicsJava g)
		{
			g.SetClip(0, 0, MCanvas.screenWidth, MCanvas.screenHeight);
		}

		public static int GetLoadIndex(int cur, int total, int size)
		{
			// Scales cur out of total onto 0..size with integer division, so 3 of 8 with size 100
			// gives 37. A total of 0 gives 0 instead of dividing by zero.
			return total == 0 ? 0 : cur * size / total;
		}

		// ---- text ----
		public static int CharWidth(char c)
		{
			// Characters below 0x100 count as half the font size and all others as full, so with
			// fontSize 16 'A' is 8 and a CJK character is 16.
			return c < 0x100 ? MCanvas.fontSize / 2 : MCanvas.fontSize;
		}

		public static int StringWidth(string s)
		{
			int w = 0;
			for (int i = 0; i < s.Length; i++)
			{
				w += CharWidth(s[i]);
			}
			return w;
		}

		public static string[] GetStrings(string s, char sep)
		{
			if (s == null || s.Length == 0)
			{
				return null;
			}
			return s.Split(sep);
		}

		public static string[] GetStrings(string s, int maxWidth, char sep)
		{
			ArrayList list = new ArrayList();
			foreach (string line in s.Split(sep))
			{
				list.AddRange(GetStrings(line, maxWidth));
			}
			return (string[])list.ToArray(typeof(string));
		}

		public static string[] GetStrings(string s, int maxWidth)
		{
			ArrayList list = new ArrayList();
			int start = 0, w = 0;
			for (int i = 0; i < s.Length; i++)
			{
				int cw = CharWidth(s[i]);
				// Breaks before the character that would overflow, but i > start keeps at least
				// one character per line even when it alone is wider than maxWidth. With fontSize
				// 16 and maxWidth 20, "abcd" gives "ab" and "cd".
				if (w + cw > maxWidth && i > start)
				{
					list.Add(s.Substring(start, i - start));
					start = i;
					w = 0;
				}
				w += cw;
			}
			list.Add(s.Substring(start));
			return (string[])list.ToArray(typeof(string));
		}

		public static string SayReset(string s, char c)
		{
			return s.Replace(c.ToString(), "");
		}

		// ---- math ----
		public static int GetRandom(int min, int max)
		{
			return max > min ? min + MCanvas.random.Next(max - min) : min;
		}

		public static int GetNumCent(int v, int percent)
		{
			// Integer percent, truncating: 250 at 30 gives 75, and 7 at 15 gives 1.
			return v * percent / 100;
		}

		public static int Abs(int v)
		{
			return Math.Abs(v);
		}

		public static int ToInt(string s)
		{
			return MyUtil.ToInt(s);
		}

		public static int GetMax(int a, int b)
		{
			return MyUtil.GetMax(a, b);
		}

		public static int GetMin(int a, int b)
		{
			return MyUtil.GetMin(a, b);
		}

		public static bool TransWH(int trans)
		{
			return MyUtil.TransWH(trans);
		}

		public static bool Collision(int x1, int y1, int w1, int h1, int x2, int y2, int w2, int h2)
		{
			return MyUtil.Collision(x1, y1, w1, h1, x2, y2, w2, h2);
		}

		/// <summary>
		/// Centre of the overlap of two rectangles, or null when they do not overlap.
		/// </summary>
		public static Point CollisionPoint(int x1, int y1, int w1, int h1, int x2, int y2, int w2, int h2)
		{
			int left = Math.Max(x1, x2), top = Math.Max(y1, y2);
			int right = Math.Min(x1 + w1, x2 + w2), bottom = Math.Min(y1 + h1, y2 + h2);
			// Rectangles that only touch (left equal to right) count as not overlapping. For
			// (0,0,10,10) and (6,4,10,10) the overlap runs 6..10 by 4..10, and its centre is
			// (8,7).
			if (left >= right || top >= bottom)
			{
				return null;
			}
			return new Point((left + right) / 2, (top + bottom) / 2);
		}
	}
}
