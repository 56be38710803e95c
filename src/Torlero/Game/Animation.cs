/*
 * Loads an animation's frame, module and action tables plus its sprite sheets, advances a frame
 * cursor on each tick, and draws frames piece by piece. InitAni fills the inherited ActData arrays
 * through SetAction(ActData) and loads the images into imgs. SetAction(int) then picks an action
 * and seeds curFrame and curFrameID. Update or RunUpdate count ticks against drawSpeed, step
 * curFrame, and call Reset to jump back to loopFrame. Draw and DrawData render curFrameID. The
 * fields frameID, actFlip, rotateAngle, tintColor and opacity, when set, change every later draw.
 * The class also answers body, attack and bounds queries and keeps a cursor into a script text
 * list.
 */
using System.Runtime.CompilerServices;
using System.Text;
using UnityEngine;
using Torlero.Game;




namespace Torlero.Game
{
	/// <summary>
	/// Adds playback cursors, draw modifiers and script state to the ActData arrays (frames, rects,
	/// actions, imagePath, useTime), which SetAction(ActData) fills.
	/// </summary>
	public class Animation : ActData
	{
		internal const int MIN_TIME_ANI = -1;

		internal const int FLIP_TYPE_NULL = 0;

		internal const int FLIP_TYPE_RIGHT_LEFT = 1;

		internal const int FLIP_TYPE_UP_DOWN = 2;

		internal const int ACT_COMMON_SPEED = 1;

		internal const int ACT_SLOW_SPEED = 0;

		internal const byte FLIP_TYPE_NONE = 0;

		internal const byte FLIP_TYPE_T0 = 1;

		internal const byte FLIP_TYPE_T90 = 2;

		internal const byte FLIP_TYPE_T180 = 3;

		internal const byte FLIP_TYPE_T270 = 4;

		internal const byte FLIP_TYPE_XF_T0 = 5;

		internal const byte FLIP_TYPE_XF_T90 = 6;

		internal const byte FLIP_TYPE_XF_T180 = 7;

		internal const byte FLIP_TYPE_XF_T270 = 8;

		internal const byte LMGRAPHICS_STATION_BOTTOM = 9;

		internal const byte LMGRAPHICS_STATION_CENTER = 10;

		internal const byte LMGRAPHICS_STATION_END = 11;

		internal const byte LMGRAPHICS_STATION_TOP = 12;

		internal const byte LMGRAPHICS_VERTICAL_CENTER = 13;

		internal const byte LMGRAPHICS_STATION_VERTICAL_BOTTOM = 14;

		internal const byte LMGRAPHICS_STATION_VERTICAL_TOP = 15;

		internal const byte TYPE_SCRIPT_TEXT = 0;

		internal const byte TYPE_SCRIPT_HIDE_NUM = 1;

		internal int animationState;

		internal int cycleType;

		/// <summary>
		/// Used only by Update: while positive, each due tick lowers it by one instead of moving to
		/// the next frame.
		/// </summary>
		internal int stopFrame;

		internal short flipType;

		internal int count;

		internal int syncActionID;

		internal int curYPos;

		internal int preYPos;

		internal int curNum;

		internal int curPos;

		/// <summary>
		/// When nonzero, GetActRect and GetBodyRect mirror x, and Draw reverses rotateAngle.
		/// </summary>
		internal int flip;

		internal int countTimeMin;

		/// <summary>
		/// Origin of the last Draw call, which GetFrameRect(frameID) reuses.
		/// </summary>
		internal int gPosX;

		internal int gPosY;

		internal int modlue;

		internal int num;

		internal int curPosX;

		internal int curPosY;

		internal int numOld;

		internal int playMagic;

		internal int worldX;

		internal int worldY;

		public int xFlip;

		public int yFlip;

		public int angleAll;

		internal int preNum;

		internal int preX;

		internal int playType;

		internal int curFrameID;

		internal int curCycleID;

		internal int curFrame;

		internal int totalFrame;

		/// <summary>
		/// Frame index Reset returns to after the last frame of the action; Reset clamps it to the
		/// last index.
		/// </summary>
		internal int loopFrame;

		/// <summary>
		/// Added to drawSpeed as the tick modulus in Update only, not in RunUpdate.
		/// </summary>
		internal int addSP;

		/// <summary>
		/// Sprite sheets, indexed by each module's Rection.img.
		/// </summary>
		internal Image[] imgs;

		internal Image[] imgs2;

		/// <summary>
		/// When nonzero, replaces the flip argument for every piece in Draw.
		/// </summary>
		internal int actFlip;

		/// <summary>
		/// Degrees added to each piece's angle in Draw; the piece centre is also turned around
		/// (rotateX, rotateY), a point in the same offset space as the frame pieces.
		/// </summary>
		public int rotateAngle;

		public int rotateX;

		public int rotateY;

		/// <summary>
		/// Added to rotateAngle once per Draw call, not once per piece, so a nonzero value spins
		/// the sprite by that much per drawn frame.
		/// </summary>
		public int angleAdd;

		public int widthAdd;

		public int heightAdd;

		/// <summary>
		/// A nonzero value replaces each piece's own color value in Draw.
		/// </summary>
		public int tintColor;

		public int scaleX;

		public int scaleY;

		internal int yTranStepTime;

		internal int preY;

		internal int mainFrame;

		/// <summary>
		/// The value 1 marks a running script; StartScript sets it.
		/// </summary>
		internal int scriptRunState;

		internal int scriptTextPos;

		internal int locaFrame;

		internal int rectDrX;

		internal int rectDrY;

		internal int rectW;

		internal string[] scriptText;

		internal int actFrame;

		internal bool isStop;

		/// <summary>
		/// When not -1, pins curFrame to this index after every SetAction, RunUpdate and Update.
		/// </summary>
		internal int frameID = -1;

		/// <summary>
		/// Ticks per frame step, used as a modulus in RunUpdate and Update, so it must not be 0
		/// there (in Update, drawSpeed + addSP must not be 0).
		/// </summary>
		internal int drawSpeed = 1;

		internal int drawCount = 2;

		/// <summary>
		/// Default body size, replaced in InitAni by frame 0's body rect width and height when that
		/// rect is not all zero.
		/// </summary>
		internal int xBody = 16;

		internal int yBody = 50;

		/// <summary>
		/// 100 leaves each piece's alpha as stored; any other value replaces it.
		/// </summary>
		public int opacity = 100;

		internal int roleId, drawLayer, subType, attachFlipMode, faceTargetX, selectedValue, attachExtraY, attachOffsetY, attachOffsetHeight;

	    /// <summary>
	    /// Leaves all tables null; most query and draw methods return early or return null/0 in
	    /// that case.
	    /// </summary>
	    public Animation()
		{
			playType = 0;
		}

		/// <summary>
		/// Uses fileName both for the data and for the image name.
		/// </summary>
		public Animation(string fileName, int dataType)
		{
			playType = 0;
			this.InitAni(fileName, fileName, dataType);
		}

		public Animation(string fileName)
		{
			playType = 0;
			this.InitAni(fileName, fileName, 0);
		}

		public Animation(string fileName, string imgName, int dataType)
		{
			playType = 0;
			this.InitAni(fileName, imgName, dataType);
		}

		/// <summary>
		/// Rows are chosen by the flip being applied and columns by the piece's own flip;
		/// GetFlipNum reads it, so the row index must be 0..8 and the column index 0..7.
		/// </summary>
		public static readonly byte[][] FlipList = new byte[][]
		{
			new byte[8],
			new byte[]
			{
				1,
				0,
				3,
				2,
				6,
				7,
				4,
				5
			},
			new byte[]
			{
				2,
				3,
				0,
				1,
				5,
				4,
				7,
				6
			},
			new byte[]
			{
				3,
				2,
				1,
				0,
				7,
				6,
				5,
				4
			},
			new byte[]
			{
				4,
				5,
				6,
				7,
				0,
				1,
				2,
				3
			},
			new byte[]
			{
				5,
				4,
				7,
				6,
				2,
				3,
				0,
				1
			},
			new byte[]
			{
				6,
				7,
				4,
				5,
				1,
				0,
				3,
				2
			},
			new byte[]
			{
				7,
				6,
				5,
				4,
				3,
				2,
				1,
				0
			},
			new byte[8]
		};

		public void InitAni(string fileName, int dataType)
		{
			playType = 0;
			this.InitAni(fileName, fileName, dataType);
		}

		/// <summary>
		/// Data is loaded from imgName, while a single sheet's image name comes from fileName. If
		/// data is null, whatever tables were already present stay in place.
		/// </summary>
		public void InitAni(string fileName, string imgName, int dataType)
		{
			playType = 0;
			fileName = Win.ANI_FILE_PATH + fileName;
			imgName = Win.ANI_FILE_PATH + imgName;
			ActData data = Win.LoadStaticData(imgName, dataType);
			if (data != null)
			{
				this.SetAction(data);
			}
			if (this.imagePath == null)
			{
				// With no imagePath list, one sheet is used, named by replacing the last three
				// characters of the prefixed fileName with "png", so "hero.bin" becomes
				// "hero.png".
				this.imgs = new Image[1];
				fileName = fileName.Substring(0, fileName.Length - 3) + "png";
				this.imgs[0] = Win.LoadStaticImage(fileName, dataType);
			}
			else
			{
				this.imgs = new Image[this.imagePath.Length];
				for (int i = 0; i < this.imagePath.Length; i++)
				{
					// Each listed sheet is read from ANI_FILE_PATH + "/" + entry, so imgs[i]
					// matches the module img index i.
					StringBuilder sb = new StringBuilder();
					sb.Append(Win.ANI_FILE_PATH);
					sb.Append("/");
					sb.Append(this.imagePath[i]);
					this.imgs[i] = Win.LoadStaticImage(sb.ToString(), dataType);
				}
			}
			// Every load resets the tick speed to one frame step per tick.
			this.SetDrawSpeed(1);
			Rection rect = this.GetBodyRect(0);
			if (rect != null)
			{
				this.xBody = rect.w;
				this.yBody = rect.h;
			}
		}

		public void SetDrawSpeed(int speed)
		{
			// The byte cast keeps only the low 8 bits: 300 becomes 44, and 256 becomes 0, which
			// would then break the tick modulus.
			this.drawSpeed = (byte)speed;
		}

		public void SetAction(int actID, int actFlip)
		{
			this.SetAction(actID);
			this.actFlip = actFlip;
		}

		/// <summary>
		/// Out-of-range ids fall back to action 0. curFrame is kept if it still fits the new
		/// action, so switching actions mid-play can keep the frame index. If the action has no
		/// frames, curFrameID keeps its old value and totalFrame becomes 0.
		/// </summary>
		public void SetAction(int actID)
		{
			if (this.actions == null)
			{
				return;
			}
			if (this.actions.Length == 0)
			{
				return;
			}
			if (actID < 0 || actID >= this.actions.Length)
			{
				actID = 0;
			}
			this.curCycleID = actID;
			if (this.frameID != -1)
			{
				this.curFrame = this.frameID;
			}
			if (this.curFrame < 0 || this.curFrame >= this.actions[this.curCycleID].frames.Length)
			{
				this.curFrame = 0;
			}
			if (this.actions[this.curCycleID].frames.Length > 0)
			{
				this.curFrameID = this.actions[this.curCycleID].frames[this.curFrame];
			}
			this.totalFrame = this.actions[this.curCycleID].frames.Length;
		}

		/// <summary>
		/// Only the references are assigned, so this animation shares the arrays with ad.
		/// </summary>
		public void SetAction(ActData ad)
		{
			this.imagePath = ad.imagePath;
			this.frames = ad.frames;
			this.rects = ad.rects;
			this.actions = ad.actions;
			this.useTime = ad.useTime;
		}

		public int GetActionSize(int actID)
		{
			if (this.actions == null || actID < 0 || actID >= this.actions.Length)
			{
				return 0;
			}
			return this.actions[actID].frames.Length;
		}

		/// <summary>
		/// Returns 0 for an unknown action or a frame at or past the end; because 0 is also a valid
		/// frame id, callers cannot tell these cases apart.
		/// </summary>
		public int GetActionFrameID(int actID, int frame)
		{
			if (this.actions == null || (actID < 0 || actID >= this.actions.Length))
			{
				return 0;
			}
			if (frame >= this.actions[actID].frames.Length)
			{
				return 0;
			}
			return this.actions[actID].frames[frame];
		}

		/// <summary>
		/// Uses its own actFrame cursor, separate from curFrame, and advances it once per call. On
		/// a 3-frame action, calls draw indexes 0, 1, 2, 0 and so on. The cursor is shared across
		/// actions, so after switching it may point past the end, and GetActionFrameID then returns
		/// frame 0.
		/// </summary>
		public void DrawAnimation(GraphicsJava g, int x, int y, int actID, int flip)
		{
			if (this.actions == null || actID >= this.actions.Length || actID < 0)
			{
				return;
			}
			int key = this.GetActionFrameID(actID, this.actFrame);
			this.Draw(g, x, y, key, this.imgs, flip);
			this.actFrame++;
			if (this.actFrame >= this.actions[actID].frames.Length)
			{
				this.actFrame = 0;
			}
		}

		public void DrawAnimation(GraphicsJava g, int x, int y, int actID, int flip, int frame)
		{
			// The index wraps by modulo, so frame 7 on a 3-frame action draws index 1; actID is
			// not range-checked here.
			int key = this.GetActionFrameID(actID, frame % this.actions[actID].frames.Length);
			this.Draw(g, x, y, key, this.imgs, flip);
		}

	    public int Draw(GraphicsJava g, int x, int y, int key, Image[] mImage)
		{
			return this.Draw(g, x, y, key, mImage, 0);
		}

		/// <summary>
		/// Draws every piece of frame "key" at x,y and returns key, or returns 0 when nothing can
		/// be drawn. Changes to the piece are applied in order: flip, tint, opacity, stretch, then
		/// rotation.
		/// </summary>
		public int Draw(GraphicsJava g, int x, int y, int key, Image[] mImage, int flip)
		{
			if (this.frames == null || key < 0 || key >= this.frames.Length || mImage == null)
			{
				return 0;
			}
			// Stored before drawing so GetFrameRect(frameID) can later measure at the same spot.
			this.gPosX = x;
			this.gPosY = y;
			int pieceCount = this.frames[key].frameRects.Count;
			for (int i = 0; i < pieceCount; i++)
			{
				FrameRect f = this.frames[key].GetRect(i);
				int moduleID = f.moduleID;
				int ox = f.dx;
				int oy = f.dy;
				int drawFlip = f.flip;
				int operW = f.extraWidth;
				int operH = f.extraHeight;
				int operAngle = f.angle;
				int alpha = f.alpha;
				int frameH = f.color;
				int moduleW = this.rects[moduleID].w;
				int moduleH = this.rects[moduleID].h;
				if (this.actFlip != 0)
				{
					flip = this.actFlip;
				}
				if (flip > 0)
				{
					Point p = this.GetPointFlip(ox, oy, this.rects[moduleID], f, drawFlip, flip);
					ox = p.x;
					oy = p.y;
					// Flip 2 keeps only the GetPointFlip result; the other flips also shift by an
					// amount based on the frame's bounding height.
					if (flip > 0 && flip != 2)
					{
						Rection max = this.GetMaxRection(x, y, key);
						Point offXY = this.GetFlipOff(max, f, flip);
						ox = p.x + offXY.x;
						oy = p.y + offXY.y;
					}
					// Combines the piece's stored flip with the applied one.
					drawFlip = this.GetFlipNum(drawFlip, flip);
					if (flip == 2)
					{
						// A mirrored angle: a piece angle of 30 becomes 330.
						operAngle = 360 - operAngle;
					}
				}
				if (this.tintColor != 0)
				{
					frameH = this.tintColor;
				}
				// An opacity other than 100 is passed in the alpha slot of DrawRegion.
				if (this.opacity != 100)
				{
					alpha = this.opacity;
				}
				// Stretching is kept centred: widthAdd = 6 makes the piece 6 wider and moves it 3 to
				// the left.
				if (this.widthAdd != 0)
				{
					operW += this.widthAdd;
					ox -= this.widthAdd / 2;
				}
				if (this.heightAdd != 0)
				{
					operH += this.heightAdd;
					oy -= this.heightAdd / 2;
				}
				if (this.rotateAngle != 0)
				{
					int angleRotate = this.rotateAngle;
					// This tests the field flip, not the flip argument or actFlip.
					if (this.flip == 1)
					{
						angleRotate = 360 - angleRotate;
					}
					// The centre of the stretched piece is rotated around (rotateX, rotateY), and
					// the top-left corner is moved so the centre lands on the rotated point. A
					// 20x10 piece at (0,0) has its centre at (10,5).
					int sw = operW + moduleW;
					int sh = operH + moduleH;
					int px = ox + sw / 2;
					int py = oy + sh / 2;
					int rx = this.rotateX;
					int ry = this.rotateY;
					double angle0 = MyUtil.getAngle(rx, ry, px, py);
					Point np = MyUtil.rotation(rx, ry, px, py, angle0 + angleRotate);
					ox = np.x - sw / 2;
					oy = np.y - sh / 2;
					operAngle += angleRotate;
				}
				// The source is the module's region in its sheet. The destination is the draw
				// origin plus the adjusted offset, with the extra size, flip, angle, alpha and
				// color passed along.
				g.DrawRegion(mImage[this.rects[moduleID].img], this.rects[moduleID].x, this.rects[moduleID].y, this.rects[moduleID].w, this.rects[moduleID].h, x + ox, y + oy, operW, operH, drawFlip, operAngle, alpha, frameH);
			}
			if (this.angleAdd != 0)
			{
				this.rotateAngle += this.angleAdd;
			}
			// C# % keeps the sign, so 350 + 20 becomes 10, while -30 stays -30.
			this.rotateAngle %= 360;
			return key;
		}

		/// <summary>
		/// Only max.h and the piece's extraHeight are used. Flips 1 and 3 move up by the full
		/// height. Flips 4 and 6 move right and up by half, and 5 and 7 move left and up by half.
		/// For a height of 40 with flip 4 the result is (20, -20); other flips give (0, 0).
		/// </summary>
		public Point GetFlipOff(Rection max, FrameRect f, int nowFlip)
		{
			Point offXY = new Point();
			switch (nowFlip)
			{
			case 1:
			case 3:
				offXY.y = -(max.h + f.extraHeight);
				break;
			case 4:
			case 6:
				offXY.x = (max.h + f.extraHeight) / 2;
				offXY.y = -((max.h + f.extraHeight) / 2);
				break;
			case 5:
			case 7:
				offXY.x = -((max.h + f.extraHeight) / 2);
				offXY.y = -((max.h + f.extraHeight) / 2);
				break;
			}
			return offXY;
		}

		/// <summary>
		/// min starts at 0, so the box always contains the origin, and piece flips and extra sizes
		/// are ignored. Pieces at dx 5 (width 10) and dx 20 (width 4) give minX 0, maxX 24 and
		/// width 24. x and y only shift the result.
		/// </summary>
		public Rection GetMaxRection(int x, int y, int key)
		{
			int pieceCount = this.frames[key].frameRects.Count;
			int minX = 0;
			int minY = 0;
			int maxX = -9999;
			int maxY = -9999;
			for (int i = 0; i < pieceCount; i++)
			{
				FrameRect f = this.frames[key].GetRect(i);
				int moduleID = f.moduleID;
				int ox = f.dx;
				int oy = f.dy;
				minX = Win.GetMin(ox, minX);
				minY = Win.GetMin(oy, minY);
				maxX = Win.GetMax(ox + this.rects[moduleID].w, maxX);
				maxY = Win.GetMax(oy + this.rects[moduleID].h, maxY);
			}
			return new Rection(x + minX, y + minY, maxX - minX, maxY - minY);
		}

		/// <summary>
		/// Mirrors or swaps a piece offset for flip appliedFlip. Win.TransWH on the piece's own flip chooses
		/// whether width or height is used as the extent. Flip 4 only swaps x and y.
		/// </summary>
		public Point GetPointFlip(int ox, int oy, Rection r, FrameRect f, int drawFlip, int appliedFlip)
		{
			int t_x = 0;
			int t_y = 0;
			switch (appliedFlip)
			{
			case 1:
				if (Win.TransWH(drawFlip))
				{
					// ~oy + 1 is -oy in two's complement, so oy 5 with an extent of 10 gives -15:
					// the far edge is mirrored around the origin.
					oy = ~oy + 1 - (r.h + f.extraHeight);
				}
				else
				{
					oy = ~oy + 1 - (r.w + f.extraWidth);
				}
				break;
			case 2:
				if (Win.TransWH(drawFlip))
				{
					ox = ~ox + 1 - (r.w + f.extraWidth);
				}
				else
				{
					ox = ~ox + 1 - (r.h + f.extraHeight);
				}
				break;
			case 3:
				if (Win.TransWH(drawFlip))
				{
					ox = ~ox + 1 - (r.w + f.extraWidth);
					oy = ~oy + 1 - (r.h + f.extraHeight);
				}
				else
				{
					ox = ~ox + 1 - (r.h + f.extraHeight);
					oy = ~oy + 1 - (r.w + f.extraWidth);
				}
				break;
			case 4:
				// Flip 4 exchanges x and y without subtracting any extent.
				t_x = oy;
				t_y = ox;
				ox = t_x;
				oy = t_y;
				break;
			case 5:
				// The negated y becomes the new x and the old x becomes the new y, then the extent
				// is subtracted from x only.
				t_x = ~oy + 1;
				t_y = ox;
				if (Win.TransWH(drawFlip))
				{
					ox = t_x - (r.h + f.extraHeight);
				}
				else
				{
					ox = t_x - (r.w + f.extraWidth);
				}
				oy = t_y;
				break;
			case 6:
				t_x = oy;
				t_y = ox;
				if (Win.TransWH(drawFlip))
				{
					oy = ~t_y + 1 - (r.w + f.extraWidth);
				}
				else
				{
					oy = ~t_y + 1 - (r.h + f.extraHeight);
				}
				ox = t_x;
				break;
			case 7:
				if (Win.TransWH(drawFlip))
				{
					t_x = ~oy + 1 - (r.h + f.extraHeight);
					t_y = ~ox + 1 - (r.w + f.extraWidth);
				}
				else
				{
					t_x = ~oy + 1 - (r.w + f.extraWidth);
					t_y = ~ox + 1 - (r.h + f.extraHeight);
				}
				ox = t_x;
				oy = t_y;
				break;
			}
			// Any other appliedFlip, including 0, returns the offset unchanged.
			return new Point(ox, oy);
		}

		public void DrawData(GraphicsJava g, int x, int y, Plays p)
		{
			this.DrawData(g, x, y, p, 0, null);
		}

		public void DrawData(GraphicsJava g, int x, int y, Plays p, int alpha)
		{
			this.DrawData(g, x, y, p, alpha, null);
		}

		/// <summary>
		/// Draws the menu items attached to the current frame rather than its sprite pieces,
		/// passing alpha and cameraRect to each item. It returns early when there are no frames,
		/// curFrameID is out of range, or the frame has no items.
		/// </summary>
		public void DrawData(GraphicsJava g, int x, int y, Plays p, int alpha, Rection cameraRect)
		{
			if (this.frames == null)
			{
				return;
			}
			if (this.curFrameID < 0 || this.curFrameID >= this.frames.Length)
			{
				return;
			}
			if (this.frames[this.curFrameID].menuItems == null)
			{
				return;
			}
			for (int i = 0; i < this.frames[this.curFrameID].menuItems.Count; i++)
			{
				MenuItem item = (MenuItem)this.frames[this.curFrameID].menuItems[i];
				item.Draw(g, x, y, p, alpha, cameraRect);
			}
		}

		public int Draw(GraphicsJava g, int x, int y)
		{
			return this.Draw(g, x, y, this.curFrameID, this.imgs, 0);
		}

		/// <summary>
		/// Returns null for an out-of-range id; rects itself must already be loaded.
		/// </summary>
		public Rection GetModule(int id)
		{
			if (id < 0 || id >= this.rects.Length)
			{
				return null;
			}
			return this.rects[id];
		}

		public void DrawModule(GraphicsJava g, int x, int y, int id, int closeness)
		{
			this.DrawModule(g, x, y, id, closeness, null);
		}

        public void DrawModule(GraphicsJava g, int x, int y, int id, int closeness, Rection imgRect)
		{
			this.DrawModule(g, x, y, id, closeness, imgRect, 0, 0, 100, 0);
		}

		public void DrawModule(GraphicsJava g, int x, int y, int id, int closeness, Rection imgRect, int alpha)
		{
			this.DrawModule(g, x, y, id, closeness, imgRect, alpha, 0, 100, 0);
		}

		/// <summary>
		/// drawingH holds the clipped width and drawingW the clipped height. imgRect limits each to
		/// the smaller of its size and the module's size. The alpha argument picks an anchor: 1
		/// keeps the right edge and clips only the width, 2 keeps the bottom and clips only the
		/// height, and any other value draws the clipped top-left part at x,y. For a module of
		/// width 50 with imgRect width 30 and alpha 1, the source starts 20 in and the piece is
		/// drawn at x + 20.
		/// </summary>
		public void DrawModule(GraphicsJava g, int x, int y, int id, int closeness, Rection imgRect, int alpha, int flip, int scale, int rotateAngle)
		{
			if (id < 0 || id >= this.rects.Length || this.imgs == null)
			{
				return;
			}
			int drawingH = this.rects[id].w;
			int drawingW = this.rects[id].h;
			if (imgRect != null)
			{
				if (imgRect.w < this.rects[id].w)
				{
					drawingH = imgRect.w;
				}
				else
				{
					drawingH = this.rects[id].w;
				}
				if (imgRect.h < this.rects[id].h)
				{
					drawingW = imgRect.h;
				}
				else
				{
					drawingW = this.rects[id].h;
				}
			}
			int limitX = this.rects[id].x;
			int limitY = this.rects[id].y;
			int moduleW = drawingH;
			int moduleH = drawingW;
			int drawposX = x;
			int drawposY = y;
			int drawStation = alpha;
			switch (drawStation)
			{
			case 1:
				limitX = (this.rects[id].x + this.rects[id].w) - drawingH;
				limitY = this.rects[id].y;
				moduleW = drawingH;
				moduleH = this.rects[id].h;
				drawposX = x + this.rects[id].w - drawingH;
				drawposY = y;
				break;
			case 2:
				limitX = this.rects[id].x;
				limitY = (this.rects[id].y + this.rects[id].h) - drawingW;
				moduleW = this.rects[id].w;
				moduleH = drawingW;
				drawposX = x;
				drawposY = y + this.rects[id].h - drawingW;
				break;
			case 3:
				break;
			}
			g.DrawRegion(this.imgs[this.rects[id].img], limitX, limitY, moduleW, moduleH, drawposX, drawposY, 0, 0, closeness, flip, scale, rotateAngle);
		}

		/// <summary>
		/// The isCenter handling is left to Win.DrawRegion.
		/// </summary>
		public void DrawModule(GraphicsJava g, int x, int y, int id, int closeness, bool isCenter)
		{
			if (id < 0 || id >= this.rects.Length || this.imgs == null)
			{
				return;
			}
			Win.DrawRegion(g, this.imgs[this.rects[id].img], this.rects[id].x, this.rects[id].y, this.rects[id].w, this.rects[id].h, x, y, closeness, isCenter);
		}

		public Rection GetRectTrans(Rection rect)
		{
			return null;
		}

		/// <summary>
		/// A piece with flip 0 takes the applied flip directly; any other piece flip goes through
		/// FlipList.
		/// </summary>
		public int GetFlipNum(int sourceFlip, int tempFlip)
		{
			if (sourceFlip == 0)
			{
				return tempFlip;
			}
			return Animation.FlipList[tempFlip][sourceFlip];
		}

		/// <summary>
		/// Does nothing while Win.isSleep or a talk is showing. curFrameID is read from curFrame
		/// before the step, so the drawn frame trails the cursor by one tick. With drawSpeed 3, the
		/// frame steps on every third tick. actions must be loaded, since it is not null-checked
		/// here.
		/// </summary>
		public void RunUpdate()
		{
			if (Win.isSleep || Win.showTalkCount > 0)
			{
				return;
			}
			this.totalFrame = this.actions[this.curCycleID].frames.Length;
			if (this.curFrame < this.totalFrame)
			{
				this.curFrameID = this.actions[this.curCycleID].frames[this.curFrame];
			}
			this.drawCount++;
			if (this.drawCount % this.drawSpeed == 0)
			{
				this.curFrame++;
				this.drawCount = 0;
			}
			this.Reset();
			if (this.frameID != -1)
			{
				this.curFrame = this.frameID;
			}
		}

		/// <summary>
		/// Unlike RunUpdate, this has no pause check and does not refresh curFrameID, so Draw()
		/// keeps showing the frame set by SetAction or RunUpdate. A stopFrame hold uses up due
		/// ticks without resetting drawCount.
		/// </summary>
		public void Update()
		{
			this.drawCount++;
			if (this.drawCount % (this.drawSpeed + this.addSP) == 0)
			{
				if (this.stopFrame > 0)
				{
					this.stopFrame--;
				}
				else
				{
					this.curFrame++;
					this.drawCount = 0;
				}
			}
			this.Reset();
			if (this.frameID != -1)
			{
				this.curFrame = this.frameID;
			}
		}

		/// <summary>
		/// Example: with 5 frames and loopFrame 9, loopFrame becomes 4 and curFrame jumps to it.
		/// For an action with no frames, both become -1.
		/// </summary>
		public virtual void Reset()
		{
			if (this.actions == null)
			{
				return;
			}
			if (this.curFrame >= this.actions[this.curCycleID].frames.Length)
			{
				if (this.loopFrame >= this.actions[this.curCycleID].frames.Length)
				{
					this.loopFrame = this.actions[this.curCycleID].frames.Length - 1;
				}
				this.curFrame = this.loopFrame;
			}
		}

		public virtual void Draw(GraphicsJava g)
		{
			this.Draw(g, this.curPosX, this.curPosY);
		}

		/// <summary>
		/// Returns a piece's stored offset and its module size, without flip or extra size,
		/// relative to the frame origin.
		/// </summary>
		public Rection GetLoact(int frame, int pieceIndex)
		{
			if (this.frames != null && frame >= 0 && frame < this.frames.Length)
			{
				FrameRect f = this.frames[frame].GetRect(pieceIndex);
				int x = f.dx;
				int y = f.dy;
				int moduleID = f.moduleID;
				int w = this.rects[moduleID].w;
				int h = this.rects[moduleID].h;
				return new Rection(x, y, w, h);
			}
			return null;
		}

		public Rection GetLoact(int pieceIndex)
		{
			return this.GetLoact(this.curFrameID, pieceIndex);
		}

		public Rection GetActRect(int cycle)
		{
			if (this.frames != null)
			{
				if (cycle >= 0 && cycle < this.frames.Length)
				{
					// A rect whose four fields sum to 0 counts as absent and yields null, so x =
					// -5 with w = 5 and the rest 0 is also treated as absent.
					int size = this.frames[cycle].attackRect.x + this.frames[cycle].attackRect.y + this.frames[cycle].attackRect.w + this.frames[cycle].attackRect.h;
					if (size != 0)
					{
						if (this.flip == 0)
						{
							return this.frames[cycle].attackRect;
						}
						int x = this.frames[cycle].attackRect.x;
						int y = this.frames[cycle].attackRect.y;
						int w = this.frames[cycle].attackRect.w;
						int h = this.frames[cycle].attackRect.h;
						// Mirrors around the origin: x 10 with w 20 becomes -30.
						x = ~x + 1 - w;
						return new Rection(x, y, w, h);
					}
				}
			}
			return null;
		}

		public Rection GetBodyRect(int cycle)
		{
			if (this.frames != null && cycle >= 0 && cycle < this.frames.Length)
			{
				int size = this.frames[cycle].bodyRect.x + this.frames[cycle].bodyRect.y + this.frames[cycle].bodyRect.w + this.frames[cycle].bodyRect.h;
				if (size != 0)
				{
					if (this.flip == 0)
					{
						return this.frames[cycle].bodyRect;
					}
					int x = this.frames[cycle].bodyRect.x;
					int y = this.frames[cycle].bodyRect.y;
					int w = this.frames[cycle].bodyRect.w;
					int h = this.frames[cycle].bodyRect.h;
					x = ~x + 1 - w;
					return new Rection(x, y, w, h);
				}
			}
			return null;
		}

		public Rection GetActRect()
		{
			return this.GetActRect(this.curFrameID);
		}

		public Rection GetBodyRect()
		{
			return this.GetBodyRect(this.curFrameID);
		}

		/// <summary>
		/// frames must be loaded, since only the index is checked.
		/// </summary>
		public MenuItem GetFrameMenuRect(int frameID, int idx)
		{
			if (frameID < 0 || frameID >= this.frames.Length)
			{
				return null;
			}
			return this.frames[frameID].GetMenuItem(idx);
		}

		public MenuItem GetFrameMenuRect(int frameID, string itemName)
		{
			if (frameID < 0 || frameID >= this.frames.Length)
			{
				return null;
			}
			return this.frames[frameID].GetMenuItem(itemName);
		}

		public Rection GetFrameRect(int frameID)
		{
			return this.GetFrameRect(frameID, this.gPosX, this.gPosY);
		}

		/// <summary>
		/// Unlike GetMaxRection, the bounds do not include the origin, and width and height are
		/// swapped for pieces where MyUtil.TransWH is false. A frame with no pieces returns a box
		/// with a large negative width and height.
		/// </summary>
		public Rection GetFrameRect(int frameID, int x, int y)
		{
			if (frameID < 0 || frameID >= this.frames.Length)
			{
				return null;
			}
			int numAll = this.frames[frameID].frameRects.Count;
			int minX = 99999;
			int minY = 99999;
			int maxX = -99999;
			int maxY = -99999;
			for (int i = 0; i < numAll; i++)
			{
				FrameRect f = this.frames[frameID].GetRect(i);
				int moduleID = f.moduleID;
				int ox = f.dx;
				int oy = f.dy;
				int moduleW = this.rects[moduleID].w;
				int moduleH = this.rects[moduleID].h;
				int flip = f.flip;
				if (!MyUtil.TransWH(flip))
				{
					int t = moduleW;
					moduleW = moduleH;
					moduleH = t;
				}
				minX = MyUtil.GetMin(ox, minX);
				minY = MyUtil.GetMin(oy, minY);
				maxX = MyUtil.GetMax(ox + moduleW, maxX);
				maxY = MyUtil.GetMax(oy + moduleH, maxY);
			}
			return new Rection(x + minX, y + minY, maxX - minX, maxY - minY);
		}

		/// <summary>
		/// Moves to the next script line; this method does not bound it against scriptText.
		/// </summary>
		public void ScriptPointToNext()
		{
			this.scriptTextPos++;
		}

		public void StartScript(int count)
		{
			this.StartScript(count, false);
		}

		/// <summary>
		/// When there is no scriptText, it returns before storing count; the other overloads do not
		/// make this check.
		/// </summary>
		public void StartScript(int count, bool ifContinue)
		{
			if (this.scriptText == null)
			{
				return;
			}
			this.count = count;
			this.StartScript(ifContinue);
		}

		public void StartScript()
		{
			this.StartScript(false);
		}

		/// <summary>
		/// A script only restarts if it is not already running (scriptRunState 1), unless ifContinue
		/// forces it back to the first line.
		/// </summary>
		public void StartScript(bool ifContinue)
		{
			if (ifContinue)
			{
				this.scriptRunState = 1;
				this.scriptTextPos = 0;
				this.yTranStepTime = 0;
			}
			else if (this.scriptRunState != 1)
			{
				this.scriptRunState = 1;
				this.scriptTextPos = 0;
				this.yTranStepTime = 0;
			}
		}
	}
}
