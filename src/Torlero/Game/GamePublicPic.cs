/*
 * Queues resource descriptions by kind and later builds the game's shared animations, images,
 * music and data tables from them in one pass. AddPublicPic stores each kind with its
 * '+'-separated string, or clears the queue (-1) or runs InitAllPic (-2). InitAllPic walks the
 * queue in insertion order and assigns results to static fields on Win, Plays, Sound, Arm and
 * others; the queue is not cleared, so running it again rebuilds everything.
 */
using System.Collections;

namespace Torlero.Game
{
	public class GamePublicPic
	{
		public const byte INDEX_ANIMATION = 1;

		public const byte INDEX_MUSIC = 2;

		public const byte INDEX_IMGNUM = 3;

		public const byte INDEX_ALLIMG = 4;

		public const byte INDEX_DATA = 5;

		public const byte INDEX_GAMEMAIN = 6;

		public const byte INDEX_SCRIPT = 7;

		public const byte INDEX_FRAMEANI = 8;

		public const byte INDEX_SMS = 9;

		public const int INDEX_EMPTY = -1;

		public const int INDEX_INIT = -2;

		internal static ArrayList PublicPicRec = new ArrayList();

		public GamePublicPic()
		{
		}

		/// <summary>
		/// kind -1 clears the queue and -2 builds everything queued; other values are queued as
		/// kinds.
		/// </summary>
		public static void AddPublicPic(int kind, string _str)
		{
			if (kind == INDEX_EMPTY)
			{
				PublicPicRec.Clear();
				return;
			}
			if (kind == INDEX_INIT)
			{
				InitAllPic();
				return;
			}
			// The kind is kept as text and parsed back with Win.ToInt when built.
			string[] entry = new string[2]
			{
				string.Empty + kind,
				_str
			};
			PublicPicRec.Add(entry);
		}

		public static void InitAllPic()
		{
			for (int i = 0; i < PublicPicRec.Count; i++)
			{
				string[] entry = (string[])PublicPicRec[i];
				int kind = Win.ToInt(entry[0]);
				string[] strings;
				// Entries whose string does not split are skipped.
				if ((strings = Win.GetStrings(entry[1], '+')) == null)
				{
					continue;
				}
				switch (kind)
				{
				// Needs at least five fields; strings[3] is not read.
				case INDEX_ANIMATION:
				{
					Win.MenuAni = new Animation(strings[0], 1);
					Win.DrawBg = Win.LoadImageRes(strings[1]);
					Win.imgBottom = Win.LoadImageRes(strings[2]);
					Win.HeadAnimation = new Animation(strings[4], 1);
					break;
				}
				case INDEX_MUSIC:
					Sound.bgSound = new Music(strings[0]);
					break;
				case INDEX_IMGNUM:
				{
					Image image = Win.LoadImageRes(strings[0]);
					int digitHeight = 0;
					int offsetY = 0;
					if (strings.Length > 1)
					{
						digitHeight = Win.ToInt(strings[1]);
					}
					if (strings.Length > 2)
					{
						offsetY = Win.ToInt(strings[2]);
					}
					// A height or offset of 0, given or omitted, falls back to the image height
					// and minus a quarter of it: height 20 gives offset -5.
					if (digitHeight == 0)
					{
						digitHeight = image.GetHeight();
					}
					if (offsetY == 0)
					{
						offsetY = -(digitHeight / 4);
					}
					NumImg digits = new NumImg(image, digitHeight, offsetY);
					Win.NumImage.Add(digits);
					break;
				}
				case INDEX_ALLIMG:
					Win.Img = Win.LoadImageRes(strings[0]);
					Plays.exceptionAni = new Animation(strings[1], 1);
					break;
				// Each table is optional by position, so a string with three fields loads only the
				// Plays, ExcepState and Arm data.
				case INDEX_DATA:
					if (strings.Length > 0)
					{
						Plays.InitData(strings[0]);
					}
					if (strings.Length > 1)
					{
						ExcepState.InitData(strings[1]);
					}
					if (strings.Length > 2)
					{
						Arm.InitData(strings[2]);
					}
					if (strings.Length > 3)
					{
						Skill.InitData(strings[3]);
					}
					if (strings.Length > 4)
					{
						Mission.InitData(strings[4]);
					}
					if (strings.Length > 5)
					{
						Attack.InitData(strings[5]);
					}
					if (strings.Length > 6)
					{
						Achieve.InitData(strings[6]);
					}
					if (strings.Length > 7)
					{
						Arm.qualityData = new FinalData(strings[7]);
					}
					if (strings.Length > 8)
					{
						Arm.propData = new FinalData(strings[8]);
					}
					if (strings.Length > 9)
					{
						Exp.InitData(strings[9]);
					}
					break;
				case INDEX_GAMEMAIN:
					Win.inScroll = new Animation(strings[0], 1);
					Win.scroll_bk = new Animation(strings[2], 1);
					Win.scroll_down = new Animation(strings[3], 1);
					Win.scroll_up = new Animation(strings[4], 1);
					// InitAni runs before the script is attached; the script path is taken under
					// Win.ExceptPath.
					Win.RoleData = new Plays();
					Win.RoleData.InitAni(strings[1], 1);
					Win.RoleData.scriptText = Win.LoadStaticScript(Win.ExceptPath + strings[5]);
					break;
				// Kind 7 is accepted but builds nothing; unlisted kinds are ignored the same way.
				case INDEX_SCRIPT:
					break;
				case INDEX_FRAMEANI:
				{
					Win.FrameAni[0] = new Animation(strings[0], 1);
					Win.FrameAni[1] = new Animation(strings[1], 1);
					Win.FrameAni[2] = new Animation(strings[2], 1);
					break;
				}
				case INDEX_SMS:
					SMS.InitSMS();
					break;
				}
			}
		}
	}
}
