/*
 * Implements on-screen menus in three forms: a scrolling text list, a menu driven by a UI
 * animation script, and a scrolling grid of icons. The constructor that runs decides the form and
 * records it in menuType. Live menus sit in the static menus list. AddMenu makes the newest one
 * current, and DrawMenuList runs every menu's script before drawing the current menu last so it
 * sits on top. KeyPressedCmd and PointMenuList route keys and touches into the menus. Many fields
 * are static and shared by every menu, such as touch coordinates, scroll momentum, the focused
 * menu and the selected icon index, so each touch or new menu overwrites what the previous one
 * left.
 */
using System;
using Torlero.Game;
namespace Torlero.Game
{
	public class Menu
	{
		/// <summary>
		/// Direction codes taken by IndexMove when moving through an icon grid.
		/// </summary>
		public const int MoveUp = 0;
		public const int MoveDown = 1;
		public const int MoveLeft = 2;
		public const int MoveRight = 3;
		public const int MoveSelect = 4;
		/// <summary>
		/// Values for iconKind; DrawIconMenu has drawing branches for goods, achievements and
		/// skills.
		/// </summary>
		internal const int IconGoods = 0;
		internal const int IconAchieve = 1;
		internal const int IconOther = 2;
		internal const int IconSkill = 3;
		internal const int AlignLeft = 0;
		internal const int AlignCenter = 1;
		internal const int AlignRight = 2;
		public const int Horizontal = 0;
		public const int Vertical = 1;
		/// <summary>
		/// Values for menuType; Draw and KeyPressed switch on it to pick list, script or icon
		/// handling.
		/// </summary>
		public const int TypeList = 0;
		public const int TypeScript = 1;
		public const int TypeIcon = 2;
		public const int TypeNone = 3;
		/// <summary>
		/// Type of the last menu item hit by a touch in PointerPressed.
		/// </summary>
		public static int touchedItemType;
		/// <summary>
		/// Position in the icon list of the highlighted cell. DrawIconMenu draws the pointer on it,
		/// and PointLocalUpdata(int) sets it from the touched grid cell.
		/// </summary>
		public static int iconIndex;
		/// <summary>
		/// One-shot request consumed by the next DrawIconMenu, which scrolls so the row holding
		/// iconIndex comes into view.
		/// </summary>
		public static bool scrollToIcon;
		/// <summary>
		/// One-shot request consumed by the next DrawIconMenu, which swaps the icon source to
		/// Win.MENU_BUY and resets the selection to 0.
		/// </summary>
		public static bool refreshIcons;
		internal int flag;
		/// <summary>
		/// Y coordinate at which a drag over a list item last stepped the selection; the next step
		/// needs half a line of movement from here.
		/// </summary>
		internal int dragAnchorY;
		internal int iconKind;
		/// <summary>
		/// Grid scroll offsets captured on touch press and compared on release to tell a tap from a
		/// scroll.
		/// </summary>
		internal int dragStartX;
		internal int dragStartY;
		/// <summary>
		/// Pixel scroll of the icon grid; a negative offsetY shows lower rows.
		/// </summary>
		internal int offsetX;
		internal int offsetY;
		internal int menuType;
		internal int status;
		/// <summary>
		/// Index into menus of the menu that receives keys and is drawn last; AddMenu and DelMenuID
		/// reset it to the last entry.
		/// </summary>
		internal static int currentMenu;
		internal int listIndex;
		internal string menuName;
		internal Plays script;
		internal ColorFont titleFont;
		internal string title;
		internal string caption;
		internal string[] items;
		internal Menu parentMenu;
		internal static Menu focusMenu;
		internal static Arm currentArm;
		internal Image backImage;
		internal int posX;
		internal int posY;
		internal int width;
		internal int height;
		internal int textColor;
		internal int focusColor;
		/// <summary>
		/// Row of the focus inside the visible window, kept between 0 and visibleCount - 1; for
		/// lists selectedIndex equals focusRow + scrollTop.
		/// </summary>
		internal int focusRow;
		internal int selectedIndex;
		internal int selectedValue;
		internal int lineY;
		internal static int lastKey;
		internal static int lastIndex;
		internal static int skillId;
		internal static int skillLevel;
		internal int backMargin;
		internal int backStyle;
		internal int spacing;
		internal int layout;
		internal int firstItemWidth;
		internal int lineHeight;
		internal byte charWidth;
		internal byte charHeight;
		/// <summary>
		/// Number of rows shown at once. Draw clamps it to the item count, and for goods grids the
		/// value -1 switches to numbered-label cells.
		/// </summary>
		internal int visibleCount;
		internal string lockVariable;
		/// <summary>
		/// First row shown; list drawing and grid navigation start from it.
		/// </summary>
		internal int scrollTop;
		internal int itemTotal;
		internal bool showText;
		internal bool showFocusText;
		internal bool showRect;
		internal bool showImage;
		internal bool showScroll;
		internal bool visible;
		internal bool showBack;
		internal int lastTouchY;
		internal int dragDistance;
		/// <summary>
		/// Fling state shared by all grids: speed and direction are set from the drag on release,
		/// and scrollSteps counts decay frames.
		/// </summary>
		internal static int scrollSpeed;
		internal static int averageSpeed;
		internal static int scrollDirection;
		internal static int scrollSteps;
		internal static int dragCount;
		/// <summary>
		/// lastOffsetY and stillFrames count draw frames during a drag in which the grid did not
		/// move; a release only flings when that count is 0.
		/// </summary>
		public static int lastOffsetY;
		public static int stillFrames;
		public static bool dragging;
		internal static int goodsFilter;
		internal static int iconTotal;
		/// <summary>
		/// Animation drawn over locked goods cells; -1 turns the lock overlay off.
		/// </summary>
		internal int lockAnimation = -1;
		internal System.Collections.ArrayList icons;
		internal int rows;
		internal int columns;
		internal int cellWidth;
		internal int cellHeight;
		/// <summary>
		/// Visible area of the grid; only its size is used, for clipping and scroll limits, and a
		/// null rect counts as 0 by 0.
		/// </summary>
		internal Rection viewRect;
		internal int cellModule;
		internal int marginX;
		internal int marginY;
		public Animation pointerAnimation;
		public int pointerAction;
		public bool pointerHidden;
		public int touchFrame;
		public int touchMode;
		/// <summary>
		/// Script entry started when a touched item is released without having scrolled.
		/// </summary>
		public int touchScript;
		/// <summary>
		/// Horizontal position and speed of the sliding face image in DrawHane; a speed of -1 means
		/// it has not been sized yet.
		/// </summary>
		internal int slideX;
		internal int slideSpeed;
		/// <summary>
		/// Screen-space origin and cell size of the embedded grid under the pointer, filled by
		/// PointLocalUpdata(int).
		/// </summary>
		public static int gridX;
		public static int gridY;
		public static int gridCellWidth;
		public static int gridCellHeight;
		internal static MenuItem activeItem;
		public int pointerX;
		public int pointerY;
		public int pointerWidth;
		public int pointerHeight;
		/// <summary>
		/// SetPoint copies pointerStartX/Y into pointerFromX/Y and sets pointerTime to 50 before
		/// each pointer move.
		/// </summary>
		public static int pointerStartX;
		public static int pointerStartY;
		public static int pointerFromX;
		public static int pointerFromY;
		public static int pointerTime;
		public int pointIndex;
		/// <summary>
		/// Frame id plus item index recorded on press; a release activates an item only when it
		/// matches this value.
		/// </summary>
		public static int pressedItem;
		public static int touchX;
		public static int touchY;
		public static int pressX;
		public static int pressY;
		/// <summary>
		/// Touch phase passed to PointerPressed: 1 is press, 2 is release, 3 is drag.
		/// </summary>
		public static int touchState;
		/// <summary>
		/// Default list-type menu with no items, so Draw returns early until items are set. Unlike
		/// the other constructors it does not take focus.
		/// </summary>
		public Menu()
		{
			menuName = string.Empty;
			textColor = 0xfbeece;
			focusColor = 0x8bc4f9;
			// Width of one wide glyph, stored as a byte.
			charWidth = ((byte)Win.StringWidth("宽"));
			charHeight = ((byte)MCanvas.charHeight);
			showText = true;
			showFocusText = true;
			showRect = true;
			showImage = false;
			showScroll = false;
			visible = true;
			showBack = false;
			touchFrame = -1;
			// The face image in DrawHane starts at the right screen edge and slides left.
			slideX = MCanvas.screenWidth;
			slideSpeed = -1;
		}
		
		/// <summary>
		/// Builds a script menu. SetXY runs while width and height are still 0, so a coordinate of
		/// 0 or less puts that axis at the screen centre.
		/// </summary>
		public Menu(string scriptName, string aniName, int x, int y)
		{
			menuName = string.Empty;
			textColor = 0xfbeece;
			focusColor = 0x8bc4f9;
			charWidth = ((byte)Win.StringWidth("宽"));
			charHeight = ((byte)MCanvas.charHeight);
			showText = true;
			showFocusText = true;
			showRect = true;
			showImage = false;
			showScroll = false;
			visible = true;
			showBack = false;
			touchFrame = -1;
			slideX = MCanvas.screenWidth;
			slideSpeed = -1;
			focusMenu = this;
			posX = x;
			posY = y;
			SetXY(x, y);
			InitScriptMenu(scriptName, aniName);
			// Every item in every frame is marked uninitialised and loses its child menu before
			// the menu is used.
			if (script != null && script.frames != null)
			{
				for (int i = 0; i < script.frames.Length; i++)
				{
					if (script.frames[i].menuItems != null)
					{
						for (int j = 0; j < script.frames[i].menuItems.Count; j++)
						{
							MenuItem item = (MenuItem)script.frames[i].menuItems[j];
							item.isInited = false;
							item.menu = null;
						}
					}
				}
			}
			menuType = TypeScript;
		}
		
		/// <summary>
		/// Menus that are drawn and receive input; the list order is the draw order, apart from the
		/// current menu, which Draw puts last.
		/// </summary>
		internal static System.Collections.ArrayList menus = new System.Collections.ArrayList();
		
		/// <summary>
		/// childItem is the item index whose child menu takes keys; childOwner is the index of the
		/// menu that owns it. IsCMenu checks both, and -1 means none.
		/// </summary>
		internal static int childItem = -1;
		internal static int childOwner = -1;
		
		/// <summary>
		/// Builds an icon grid. The position is left at 0, and visibleCount starts at 3 rows for
		/// IndexMove's scroll window.
		/// </summary>
		public Menu(int rowCount, int columnCount, System.Collections.ArrayList iconList, int itemWidth, int itemHeight, int backModule)
		{
			menuName = string.Empty;
			textColor = 0xfbeece;
			focusColor = 0x8bc4f9;
			charWidth = ((byte)Win.StringWidth("宽"));
			charHeight = ((byte)MCanvas.charHeight);
			showText = true;
			showFocusText = true;
			showRect = true;
			showImage = false;
			showScroll = false;
			visible = true;
			showBack = false;
			touchFrame = -1;
			slideX = MCanvas.screenWidth;
			slideSpeed = -1;
			focusMenu = this;
			icons = iconList;
			rows = rowCount;
			columns = columnCount;
			cellWidth = itemWidth;
			cellHeight = itemHeight;
			visibleCount = 3;
			menuType = TypeIcon;
			cellModule = backModule;
		}
		
		/// <summary>
		/// Builds a list menu sized to its text. Example: item widths 60 and 80 with paddedSize 4
		/// give width 88, and a 100-pixel title widens it to 100.
		/// </summary>
		public Menu(int x, int y, string titleText, string[] lines, int rowsShown)
		{
			menuName = string.Empty;
			textColor = 0xfbeece;
			focusColor = 0x8bc4f9;
			charWidth = ((byte)Win.StringWidth("宽"));
			charHeight = ((byte)MCanvas.charHeight);
			showText = true;
			showFocusText = true;
			showRect = true;
			showImage = false;
			showScroll = false;
			visible = true;
			showBack = false;
			touchFrame = -1;
			slideX = MCanvas.screenWidth;
			slideSpeed = -1;
			focusMenu = this;
			posX = x;
			posY = y;
			title = titleText;
			if (title != null)
			{
				titleFont = new ColorFont(title);
			}
			if (lines != null)
			{
				firstItemWidth = Win.StringWidth(lines[0]);
			}
			lineHeight = MCanvas.lineSpacing;
			items = lines;
			visibleCount = rowsShown;
			// A null lines array counts as zero items, giving width and height 0.
			int i, count = lines == null ? 0 : lines.Length;
			for (i = 0; i < count; i++)
			{
				if (Win.StringWidth(items[i]) + MCanvas.paddedSize * 2 > width)
				{
					width = Win.StringWidth(items[i]) + MCanvas.paddedSize * 2;
				}
			}
			if (titleText != null && Win.StringWidth(titleText) > width)
			{
				width = Win.StringWidth(titleText);
			}
			// rowsShown 0 means show every item. For example, 10 items with lineHeight 20 give
			// height 200 with rowsShown 0, or 80 with rowsShown 4.
			int shown = visibleCount;
			if (shown == 0)
			{
				shown = count;
			}
			if (shown < count)
			{
				height = shown * lineHeight;
			}
			else
			{
				height = count * lineHeight;
			}
			if (visibleCount == 0)
			{
				visibleCount = shown;
			}
			scrollTop = 0;
			itemTotal = count;
			SetXY(x, y);
			menuType = TypeList;
		}
		
		/// <summary>
		/// An empty, null or "-" script name falls back to the animation name. The animation is
		/// loaded before the script starts at entry 0.
		/// </summary>
		public void InitScriptMenu(string scriptName, string aniName)
		{
			script = new Plays();
			script.ownerMenu = this;
			script.type = Plays.TypeUI;
			if (scriptName == null || scriptName.Equals(string.Empty) || scriptName.Equals("-"))
			{
				scriptName = aniName;
			}
			InitAni(aniName);
			InitScript(scriptName);
		}
		
		/// <summary>
		/// Loads the image and action data from the root paths "/name.png" and "/name.act",
		/// creating the script holder if needed.
		/// </summary>
		public void InitAni(string name)
		{
			if (script == null)
			{
				script = new Plays();
				script.ownerMenu = this;
				script.type = Plays.TypeUI;
			}
			string imagePath = "/" + name + ".png";
			string actPath = "/" + name + ".act";
			script.InitAni(imagePath, actPath, 0);
			script.picName = name;
		}
		
		/// <summary>
		/// Loads name.ms from Win.scriptPath and starts it at entry 0.
		/// </summary>
		public void InitScript(string name)
		{
			if (script == null)
			{
				script = new Plays();
				script.ownerMenu = this;
				script.type = Plays.TypeUI;
			}
			script.scriptName = name;
			script.scriptText = Win.LoadStaticScript(Win.scriptPath + "/" + name + ".ms");
			script.StartScript(0);
		}
		
		/// <summary>
		/// Draws the icon grid each frame. It picks the icon list for iconKind, then updates
		/// scrolling: it tracks idle frames while dragging, applies fling momentum, jumps to a
		/// requested icon and springs back past either end. It then walks every cell in row-major
		/// order and draws only cells that overlap the clip height.
		/// </summary>
		public void DrawIconMenu(GraphicsJava g)
		{
			if (refreshIcons)
			{
				refreshIcons = false;
				icons = Win.MENU_BUY;
				iconIndex = 0;
			}
			System.Collections.ArrayList list = null;
			int i;
			Arm arm;
			switch (iconKind)
			{
				case IconGoods:
					
					// Goods are filtered by the shared goodsFilter. Every unfiltered entry gets
					// listIndex set to its position in the full list.
					list = Arm.GetGoodsList(goodsFilter, icons);
					for (i = 0; i < icons.Count; i++)
					{
						arm = (Arm)icons[i];
						arm.listIndex = i;
					}
					break;
				
				
				case IconAchieve:
				
				case IconSkill:
					
					list = icons;
					break;
				}
			iconTotal = list.Count;
			// index is the list position of the first cell drawn and goes up for every cell, drawn
			// or not.
			int index = scrollTop * columns;
			int viewWidth = 0;
			int viewHeight = 0;
			if (viewRect != null)
			{
				viewWidth = viewRect.w;
				viewHeight = viewRect.h;
			}
			int clipX = posX - marginX;
			int clipY = posY - marginY;
			int clipWidth = viewWidth + marginX * 2;
			int clipHeight = viewHeight + marginY * 2;
			g.clipGroup(clipX, clipY, clipWidth, clipHeight);
			// While dragging, stillFrames counts consecutive frames with no offset change;
			// PointerPressed reads it on release to decide whether to fling.
			if (touchState == 3)
			{
				if (lastOffsetY == offsetY)
				{
					stillFrames++;
				}
				else
				{
					stillFrames = 0;
				}
				lastOffsetY = offsetY;
			}
			if (touchState != 3)
			{
				// Fling decays gently for three frames and then halves each frame, stopping once
				// the speed is 1 or less. For example, 40 becomes 20, 10, 5, 2, 1 and then stops.
				if (scrollSpeed > 1)
				{
					if (scrollDirection == 0)
					{
						offsetY -= scrollSpeed;
					}
					else
					{
						offsetY += scrollSpeed;
					}
					if (scrollSteps < 3)
					{
						scrollSpeed -= Win.GetNumCent(scrollSpeed, 10);
					}
					else
					{
						scrollSpeed /= 2;
					}
					scrollSteps++;
				}
				int targetRow;
				if (scrollToIcon)
				{
					scrollToIcon = false;
					// Example: with 4 columns, iconIndex 9 is in row 2, so offsetY becomes
					// -cellHeight and row 1 is at the top. Rows 0 and the last row leave the
					// offset unchanged.
					targetRow = iconIndex / columns;
					if (targetRow > 0 && targetRow < rows - 1)
					{
						offsetY = -(cellHeight * (targetRow - 1));
					}
				}
				// Over-scroll is only corrected while no drag is under way. A positive offset
				// halves each frame, for example 40, 20, 10, down to 0.
				if (offsetY > 0)
				{
					offsetY /= 2;
				}
				// Example: 5 rows of 40 with a 120 view and margin 10 give maxScroll 60. An offset
				// of -80 overshoots by -20, which halves to -10, leaving -70.
				int maxScroll = rows * cellHeight - (viewHeight + marginY * 2);
				if (offsetY < -maxScroll)
				{
					int overshoot = offsetY - -maxScroll;
					overshoot /= 2;
					offsetY = -maxScroll + overshoot;
				}
			}
			for (int row = 0; row < rows; row++)
			{
				for (int col = 0; col < columns; col++)
				{
					int cellX = col * cellWidth + marginX + offsetX;
					int cellY = row * cellHeight + marginY + offsetY;
					// A cell is skipped when it lies fully above the top or starts below the clip
					// height. Its index still advances.
					if (cellY + cellHeight > 0 && cellY < clipHeight)
					{
						if (script != null)
						{
							// The cell background is drawn even for cells past the end of the
							// list.
							script.DrawModule(g, cellX, cellY, cellModule, 0);
						}
						if (!MyUtil.IsVectorOut(index, list))
						{
							switch (iconKind)
							{
								case IconGoods:
									
									Arm goods = (Arm)list[index];
									// Numbered mode: the label is prefix, position + 1, then
									// suffix. Cells at or beyond the value of lockVariable get the
									// lock overlay; for example a value of 3 locks labels 4 and
									// up.
									if (visibleCount == -1)
									{
										if (script != null)
										{
											script.DrawModule(g, cellX, cellY, goods.iconId, 0);
											System.Text.StringBuilder label = new System.Text.StringBuilder();
											if (goods.labelPrefix != null)
											{
												label.Append(goods.labelPrefix);
											}
											label.Append(index + 1);
											if (goods.labelSuffix != null)
											{
												label.Append(goods.labelSuffix);
											}
											Win.DrawImageNum(g, label.ToString(), cellX + goods.labelOffsetX, cellY + goods.labelOffsetY, goods.numberStyle);
											if (lockAnimation != -1)
											{
												int unlocked = Win.GetValue(lockVariable);
												if (index >= unlocked)
												{
													script.DrawAnimation(g, cellX, cellY, lockAnimation, 0);
												}
											}
										}
									}
									else
									{
										Win.DrawIcon(g, 0, goods.iconId, cellX + marginX, cellY + marginY);
										System.Text.StringBuilder count = new System.Text.StringBuilder();
										// A stack count is only shown when it is above 1.
										if (goods.count > 1)
										{
											count.Append(goods.count);
											Win.DrawImageNum(g, count.ToString(), cellX + 3, cellY + 3, 2);
										}
									}
									break;
								
								case IconAchieve:
									
									{
										Achieve achieve = (Achieve)list[index];
										string name = Achieve.GetAchieveName(achieve.index);
										string state = Achieve.GetAchieveStates(achieve.index);
										g.DrawString(name + state, cellX + marginX, cellY + marginY);
										break;
									}
								
								
								case IconSkill:
									
									{
										Skill skill = (Skill)list[index];
										// The skill icon sits a quarter of its width in from the
										// cell edge and is centred vertically, with the name to
										// its right.
										int iconWidth = Win.iconAni.rects[skill.imgID].w;
										int iconHeight = Win.iconAni.rects[skill.imgID].h;
										int iconOffsetX = iconWidth / 4;
										int iconOffsetY = (cellHeight - iconHeight) / 2;
										Win.iconAni.DrawModule(g, cellX + iconOffsetX, cellY + iconOffsetY, skill.imgID, 0);
										g.DrawString(skill.strName, cellX + marginX + iconWidth + iconOffsetX, cellY + marginY);
										// A level above 0 is drawn in red after the name, as the
										// max marker once it reaches maxLevel, otherwise as LV
										// plus the number. The colour is then reset to white.
										int level = Skill.useSkillCD[skill.indexOfIni];
										int nameWidth = Win.StringWidth(skill.strName);
										if (level > 0)
										{
											g.SetColor(0xff0000);
											if (level >= skill.maxLevel)
											{
												g.DrawString("满", cellX + marginX + iconWidth + iconOffsetX + nameWidth, cellY + marginY);
											}
											else
											{
												g.DrawString("LV" + level, cellX + marginX + iconWidth + iconOffsetX + nameWidth, cellY + marginY);
											}
											g.SetColor(0xffffff);
										}
										break;
									}
								}
							if (index == iconIndex)
							{
								DrawPoint(g, cellX, cellY);
							}
						}
					}
					index++;
				}
			}
			g.clipGroupEnd();
		}
		
		/// <summary>
		/// Screen position of selectedIndex in the grid. Example: 4 columns, index 6, cells 50 by
		/// 40, scrollTop 1 gives (posX + 100, posY).
		/// </summary>
		public Point GetPoint()
		{
			int pointX = selectedIndex % columns * cellWidth + posX;
			int pointY = selectedIndex / columns * cellHeight - scrollTop * cellHeight + posY;
			return new Point(pointX, pointY);
		}
		
		/// <summary>
		/// Draws the pointer animation toward the lower right of the pointer rect. Example: a 50 by
		/// 40 rect puts it 40 right and 30 down from x, y.
		/// </summary>
		public void DrawPoint(GraphicsJava g, int x, int y)
		{
			if (pointerAnimation != null)
			{
				int drawX = x + pointerWidth - pointerWidth / 5;
				int drawY = y + pointerHeight - pointerHeight / 4;
				pointerAnimation.DrawAnimation(g, drawX, drawY, pointerAction, 0, Win.frameCount);
			}
		}
		
		/// <summary>
		/// frame replaces the script's current frame for hit tests in PointerPressed, and mode 1
		/// lets PointMenuList pass touches to this menu even when it is not last.
		/// </summary>
		public void SetTouchFrameID(int frame, int mode, int scriptId)
		{
			touchFrame = frame;
			touchMode = mode;
			touchScript = scriptId;
		}
		
		/// <summary>
		/// Only centres an axis whose coordinate is 0 or less, using the current width and height.
		/// Positive values leave posX and posY as they are.
		/// </summary>
		public void SetXY(int x, int y)
		{
			if (x <= 0)
			{
				posX = (MCanvas.screenWidth - width) / 2;
			}
			if (y <= 0)
			{
				posY = (MCanvas.screenHeight - height) / 2;
			}
		}
		
		/// <summary>
		/// Replaces the item texts without recomputing width, height or itemTotal.
		/// </summary>
		public void Updata(string[] lines)
		{
			if (lines != null && lines.Length > 0)
			{
				firstItemWidth = Win.StringWidth(lines[0]);
			}
			items = lines;
		}
		
		public int GetWidth()
		{
			return width;
		}
		
		public int GetHeight()
		{
			return height;
		}
		
		public void SetX(int x)
		{
			posX = x;
		}
		
		public void SetY(int y)
		{
			posY = y;
		}
		
		public string GetString()
		{
			return items[selectedIndex];
		}
		
		public void SetShowRect(bool show)
		{
			showRect = show;
		}
		
		public void SetShowText(bool show)
		{
			showText = show;
		}
		
		public void SetShowFocusText(bool show)
		{
			showFocusText = show;
		}
		
		public void SetShowImage(bool show)
		{
			showImage = show;
		}
		
		public void SetShow(bool show)
		{
			visible = show;
		}
		
		public void SetShowBack(int margin, int style)
		{
			showBack = true;
			backMargin = margin;
			backStyle = style;
		}
		
		/// <summary>
		/// Slides the face image in from slideX, 40 pixels above the screen bottom. The first speed
		/// is half the image width and halves each frame; a 200-wide image moves 100, 50, 25, 12,
		/// 6, 3, 1, then stops 197 pixels in.
		/// </summary>
		public void DrawHane(GraphicsJava g, Plays plays)
		{
			if (plays != null && plays.faceImage != null)
			{
				if (slideSpeed == -1)
				{
					slideSpeed = plays.faceImage.GetWidth() / 2;
				}
				int drawY = MCanvas.screenHeight - plays.faceImage.GetHeight() - 40;
				g.DrawImage(plays.faceImage, slideX, drawY, 0);
				slideX -= slideSpeed;
				if (slideSpeed > 0)
				{
					slideSpeed /= 2;
				}
			}
		}
		
		/// <summary>
		/// Moves the script pointer one item back, stopping at 0.
		/// </summary>
		public void PointUP()
		{
			pointIndex--;
			if (pointIndex < 0)
			{
				pointIndex = 0;
			}
		}
		
		/// <summary>
		/// Moves the script pointer one item on, stopping at the last item of the current frame;
		/// with no items it ends at -1.
		/// </summary>
		public void PointDown()
		{
			pointIndex++;
			if (pointIndex >= script.frames[script.curFrameID].menuItems.Count)
			{
				pointIndex = script.frames[script.curFrameID].menuItems.Count - 1;
			}
		}
		
		/// <summary>
		/// First item of the given type in the current frame, or null.
		/// </summary>
		public MenuItem GetMenuItem(int type)
		{
			for (int i = 0; i < script.frames[script.curFrameID].menuItems.Count; i++)
			{
				MenuItem item = (MenuItem)script.frames[script.curFrameID].menuItems[i];
				if (item.type == type)
				{
					return item;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Item count of the current frame, or 0 when pointIndex is outside it.
		/// </summary>
		public int GetMenuItemNum()
		{
			if (MyUtil.IsVectorOut(pointIndex, script.frames[script.curFrameID].menuItems))
			{
				return 0;
			}
			return script.frames[script.curFrameID].menuItems.Count;
		}
		
		/// <summary>
		/// Copies the item's rect into the pointer fields; an out-of-range index leaves the pointer
		/// as it was.
		/// </summary>
		public void PointLocalUpdata(int frame, int index)
		{
			if (MyUtil.IsVectorOut(index, script.frames[script.curFrameID].menuItems))
			{
				return;
			}
			MenuItem item = (MenuItem)script.frames[script.curFrameID].menuItems[index];
			if (item != null && item.rect != null)
			{
				pointerX = item.rect.x;
				pointerY = item.rect.y;
				pointerWidth = item.rect.w;
				pointerHeight = item.rect.h;
			}
		}
		
		public void PointLocalUpdata()
		{
			PointLocalUpdata(script.curFrameID, pointIndex);
		}
		
		public int GetPointMax()
		{
			if (script.frames[script.curFrameID].menuItems != null)
			{
				return script.frames[script.curFrameID].menuItems.Count;
			}
			return 0;
		}
		
		/// <summary>
		/// Points at an item in the current frame. For an embedded grid item it snaps the pointer
		/// to the grid cell under the last touch and sets iconIndex; for other items it restarts
		/// the pointer move and takes the item's rect.
		/// </summary>
		public void PointLocalUpdata(int index)
		{
			if (script == null || script.frames == null)
			{
				return;
			}
			if (MyUtil.IsVectorOut(index, script.frames[script.curFrameID].menuItems))
			{
				return;
			}
			MenuItem item = (MenuItem)script.frames[script.curFrameID].menuItems[index];
			if (item.type == MenuItem.M_MENU)
			{
				if (item.menu == null)
				{
					return;
				}
				gridX = item.rect.x + posX;
				gridY = item.rect.y + posY;
				gridCellWidth = item.menu.cellWidth;
				gridCellHeight = item.menu.cellHeight;
				// With no touch recorded yet, fixed coordinates are used instead.
				if (touchY == 0)
				{
					touchX = 253;
					touchY = 196;
				}
				// The grid's own scroll offsets are removed before dividing. Example: posX 0,
				// rect.x 20, touchX 125 and cellWidth 50 give column 2 and pointerX 120.
				pointerX = touchX - posX - item.rect.x - item.menu.offsetX;
				pointerY = touchY - posY - item.rect.y - item.menu.offsetY;
				pointerWidth = 20;
				pointerHeight = 20;
				int col = pointerX / item.menu.cellWidth;
				int row = pointerY / item.menu.cellHeight;
				pointerX = gridX + col * item.menu.cellWidth - posX;
				pointerY = gridY + row * item.menu.cellHeight - posY;
				// The grid's scrollTop rows are added so iconIndex counts from the start of the
				// list.
				int cell = (row + item.menu.scrollTop) * item.menu.columns + col;
				iconIndex = cell;
				pointIndex = index;
				return;
			}
			if (item != null && item.rect != null)
			{
				SetPoint();
				pointerX = item.rect.x;
				pointerY = item.rect.y;
				pointerWidth = item.rect.w;
				pointerHeight = item.rect.h;
				pointIndex = index;
			}
		}
		
		/// <summary>
		/// Gives the child menu of the item focus text and starts its script at entry 100.
		/// </summary>
		public void SetMenuAndMenu(int index)
		{
			MenuItem item = (MenuItem)script.frames[script.curFrameID].menuItems[index];
			if (item.menu != null)
			{
				item.menu.showFocusText = true;
				item.menu.script.StartScript(100);
			}
		}
		
		/// <summary>
		/// Draws the menu for its menuType; hidden menus draw nothing.
		/// </summary>
		public void Draw(GraphicsJava g)
		{
			if (!visible)
			{
				return;
			}
			switch (menuType)
			{
				case TypeList:
					
					if (items == null)
					{
						return;
					}
					// visibleCount is clamped so the row loop stays inside items when fewer items
					// exist than rows requested.
					if (visibleCount > items.Length)
					{
						visibleCount = (byte)items.Length;
					}
					if (showBack)
					{
						// With a title, the background grows upward by one line so the title,
						// drawn a line above posY, sits inside it.
						if (title != null)
						{
							Win.DrawImageRect(g, posX - backMargin, posY - backMargin - MCanvas.lineSpacing, width + backMargin * 2, height + backMargin * 2 + MCanvas.lineSpacing, backStyle);
						}
						else
						{
							Win.DrawImageRect(g, posX - backMargin, posY - backMargin, width + backMargin * 2, height + backMargin * 2, backStyle);
						}
					}
					// Rows are only drawn for layout 0; other layouts show just the title and
					// background.
					if (layout == 0)
					{
						for (int i = scrollTop; i < scrollTop + visibleCount; i++)
						{
							int offset = (width - Win.StringWidth(items[i])) / 2;
							int textX = posX + offset;
							// Rows are placed relative to scrollTop and centred in their line.
							// Example: lineHeight 24, charHeight 16, scrollTop 2 and i 3 give posY
							// + 30.
							int textY = posY + lineHeight * i + (lineHeight - MCanvas.charHeight) / 2 + 2 - scrollTop * lineHeight;
							if (showRect)
							{
								int style = 0;
								if (i == selectedIndex && showFocusText)
								{
									Win.DrawImageRect(g, posX, posY + lineHeight * i - scrollTop * lineHeight, width, lineHeight, style);
								}
							}
							if (showText)
							{
								Win.DrawStringRect(g, items[i], textX, textY, 0xffffff, 0x1a1a39);
							}
							// The focused row is drawn again in the highlight colour over the
							// normal text, and gets the pointer.
							if (i == focusRow + scrollTop && showFocusText)
							{
								Win.DrawStringRect(g, items[i], textX, textY, 0x4aefff, 0x1a1a39);
								DrawPoint(g, posX + width - width / 4, posY + focusRow * lineHeight + lineHeight - lineHeight / 5);
							}
						}
					}
					if (title != null)
					{
						if (titleFont != null)
						{
							titleFont.Draw(g, posX + (width - titleFont.width) / 2, posY - MCanvas.lineSpacing);
						}
						else
						{
							Win.DrawString(g, title, posX + (width - Win.StringWidth(title)) / 2, posY - MCanvas.lineSpacing, 0);
						}
					}
					break;
				
				
				case TypeScript:
					
					// With frames, DrawData runs once with -1 before the animation and once more
					// after it. Updata then advances the script every draw.
					if (script != null)
					{
						if (script.frames != null)
						{
							script.DrawData(g, posX, posY, script, -1);
							script.Draw(g, posX, posY);
						}
						script.DrawData(g, posX, posY, script);
						script.Updata();
						return;
					}
					break;
				
				
				case TypeIcon:
					
					if (icons != null)
					{
						DrawIconMenu(g);
						return;
					}
					break;
				
				
				case TypeNone:
					
					break;
				}
		}
		
		/// <summary>
		/// Edges count as inside, so a width of 10 at x 0 accepts x from 0 to 10.
		/// </summary>
		public static bool PointRect(int px, int py, int rectX, int rectY, int rectWidth, int rectHeight)
		{
			if (px >= rectX && px <= rectX + rectWidth && py >= rectY && py <= rectY + rectHeight)
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// True when this menu is the one in the static focusMenu, which most constructors set.
		/// </summary>
		public bool IsFocus()
		{
			if (focusMenu.Equals(this))
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Moves a list selection to index. An index next to the current row moves one step, so the
		/// window scrolls as little as possible. Any other index resets to the top and steps
		/// forward index times. Example with 10 items and 4 rows: index 7 gives focusRow 3,
		/// scrollTop 4.
		/// </summary>
		public void SetIndex(int index)
		{
			if (items == null)
			{
				return;
			}
			if (Win.Abs(focusRow + scrollTop - index) == 1)
			{
				if (index < focusRow + scrollTop)
				{
					ItemUP(items.Length - visibleCount);
				}
				else
				{
					ItemNext(items.Length - visibleCount);
				}
			}
			else
			{
				if (index < 0)
				{
					return;
				}
				focusRow = 0;
				scrollTop = 0;
				selectedIndex = 0;
				if (index < focusRow + scrollTop)
				{
					for (int i = 0; i < index; i++)
					{
						ItemUP(items.Length - visibleCount);
					}
				}
				else
				{
					for (int j = 0; j < index; j++)
					{
						ItemNext(items.Length - visibleCount);
					}
				}
			}
		}
		
		/// <summary>
		/// Runs every menu script first, then draws all other menus in list order and the current
		/// menu last so it covers them.
		/// </summary>
		public static void DrawMenuList(GraphicsJava g)
		{
			MenuAI();
			if (menus.Count > 0)
			{
				for (int i = 0; i < menus.Count; i++)
				{
					if (i != currentMenu)
					{
						Menu menu = (Menu)menus[i];
						menu.Draw(g);
					}
				}
				if (currentMenu >= 0 && currentMenu < menus.Count)
				{
					Menu top = (Menu)menus[currentMenu];
					top.Draw(g);
				}
			}
		}
		
		/// <summary>
		/// Current menu, or null when the list is empty.
		/// </summary>
		public static Menu GetMenu()
		{
			Menu menu = null;
			if (menus.Count > 0)
			{
				menu = (Menu)menus[currentMenu];
			}
			return menu;
		}
		
		/// <summary>
		/// Menu at index, or null for an empty list or an out-of-range index.
		/// </summary>
		public static Menu GetMenu(int index)
		{
			Menu menu = null;
			if (menus.Count > 0)
			{
				if (MyUtil.IsVectorOut(index, menus))
				{
					return null;
				}
				menu = (Menu)menus[index];
			}
			return menu;
		}
		
		/// <summary>
		/// Sets the text of item index in the current frame of the current menu. Text starting with
		/// "&amp;H" opens the help popup and changes nothing else. Other text starting with '&amp;'
		/// selects a data source by the code of its second character, using dataIndex and mode,
		/// before the text is laid out.
		/// </summary>
		public static void SetMenuTopTxt(int index, string text, int x, int y, bool show, int dataIndex, int mode, string tag)
		{
			if (text.Length >= 2 && text.ToCharArray()[0] == '&' && text.ToCharArray()[1] == 'H')
			{
				string help = Win.LoadTxtFile("/help.ms");
				Info helpInfo = new Info("帮助", help, 160);
				Info.AddInfo(helpInfo);
				return;
			}
			if (menus.Count > 0)
			{
				Menu menu = (Menu)menus[currentMenu];
				if (menu.script != null && menu.script.scriptText != null)
				{
					if (MyUtil.IsVectorOut(index, menu.script.frames[menu.script.curFrameID].menuItems))
					{
						return;
					}
					MenuItem item = (MenuItem)menu.script.frames[menu.script.curFrameID].menuItems[index];
					// The raw text and visibility are stored first, so a hidden item keeps them
					// without any layout work.
					item.data = text;
					item.isShow = show;
					if (!show)
					{
						return;
					}
					Arm arm;
					System.Collections.ArrayList goodsList;
					Arm goods;
					Skill skill;
					int[] missionData;
					Mission mission;
					Info missionInfo;
					Info achieveInfo;
					MenuItem pointItem;
					int equipIndex;
					RoleData role;
					int i, frame, j;
					MenuItem child;
					int fontWidth;
					int screenX;
					if (text.Length > 0 && text.ToCharArray()[0] == '&')
					{
						int kind = text.ToCharArray()[1];
						switch (kind)
						{
							case 77:
								if (MyUtil.IsVectorOut(dataIndex, Mission.mstSql))
								{
									return;
								}
								missionData = (int[])Mission.mstSql[dataIndex];
								mission = new Mission(missionData[0]);
								// Mode 1 shows the mission reward text in a popup instead of
								// filling the item.
								if (mode == 1)
								{
									text = Mission.GetMissionBoundTxt(mission.id);
									missionInfo = new Info(mission.mstNameStr, text, 160);
									Info.AddInfo(missionInfo);
									return;
								}
								text = mission.GetDescription();
								break;
							
							case 80:
								if (MyUtil.IsVectorOut(menu.pointIndex, menu.script.frames[menu.script.curFrameID].menuItems))
								{
									return;
								}
								pointItem = (MenuItem)menu.script.frames[menu.script.curFrameID].menuItems[menu.pointIndex];
								equipIndex = -1;
								// The equipment slot comes from the data of the item under the
								// pointer. A missing or empty slot hides this item.
								if (pointItem != null && pointItem.rect != null)
								{
									equipIndex = Win.ToInt(pointItem.data);
								}
								role = RoleData.GetRoleData(RoleData.selectedRole);
								if (MyUtil.IsArrayOut(equipIndex, role.equipment) || role.equipment[equipIndex] == null)
								{
									item.isShow = false;
									return;
								}
								text = role.equipment[equipIndex].GetUseString(Arm.sellPriceMode);
								break;
							
							case 66:
								if (MyUtil.IsVectorOut(dataIndex, Win.MENU_BUY))
								{
									item.isShow = false;
									return;
								}
								arm = (Arm)Win.MENU_BUY[dataIndex];
								// Mode 0 shows the name with a level suffix when the level is
								// above 0; any other mode shows the use text priced from the
								// table.
								if (mode == 0)
								{
									text = arm.name;
									if (arm.level > 0)
									{
										text = text + arm.level + "级";
									}
								}
								else
								{
									text = arm.GetUseString(Arm.tablePriceMode);
								}
								break;
							
							case 65:
								// Uses the same goods filter as the icon grid, so dataIndex
								// matches what the grid shows.
								goodsList = Arm.GetGoodsList(goodsFilter, Win.MENU_ARM);
								if (MyUtil.IsVectorOut(dataIndex, goodsList))
								{
									item.isShow = false;
									return;
								}
								goods = (Arm)goodsList[dataIndex];
								text = goods.GetUseString(Arm.sellPriceMode);
								break;
							
							case 83:
								if (MyUtil.IsVectorOut(dataIndex, Win.MENU_BUY))
								{
									item.isShow = false;
									return;
								}
								skill = (Skill)Win.MENU_BUY[dataIndex];
								// The chosen skill's id stays in the static skillId after the
								// call.
								skillId = skill.indexOfIni;
								text = skill.strName;
								text += Skill.GetString(skillId);
								break;
							
							case 67:
								text = Achieve.GetAchieveTxt(dataIndex);
								if (mode == 1)
								{
									achieveInfo = new Info(Achieve.GetAchieveName(dataIndex), text, 160);
									Info.AddInfo(achieveInfo);
									return;
								}
								break;
							
							case 97:
								// Plays action dataIndex on the item's animation with loop frame
								// mode. It stamps tag on the item and on every item in that
								// action's frames, and returns without touching the text.
								item.action = (short)dataIndex;
								item.pic.curFrame = 0;
								item.pic.loopFrame = mode;
								item.itemData = tag;
								for (i = 0; i < item.pic.actions[dataIndex].frames.Length; i++)
								{
									frame = item.pic.actions[dataIndex].frames[i];
									if (item.pic.frames[frame].menuItems != null)
									{
										for (j = 0; j < item.pic.frames[frame].menuItems.Count; j++)
										{
											child = (MenuItem)item.pic.frames[frame].menuItems[j];
											child.itemData = tag;
										}
									}
								}
								return;
							
							case 78:
							
							case 79:
							
							default:
								break;
							}
						// Text with no matching source falls through with the '&' prefix kept.
						// When x and y are both -1 the wrap width is the item's own width minus
						// padding.
						fontWidth = Win.GetNumCent(MCanvas.screenWidth, 70);
						if (x == -1 && y == -1)
						{
							fontWidth = item.rect.w - MCanvas.paddedSize;
						}
						item.colorFont = new ColorFont(text, fontWidth);
					}
					else
					{
						item.colorFont = new ColorFont(text, Win.GetNumCent(MCanvas.screenWidth, 70));
					}
					// A given position makes the rect fit the text. x and y both 0 place it at the
					// pointer, shifted left by its width plus 50 when the pointer is in the right
					// half of the screen. With -1 the text scrolls inside the existing rect.
					if (x != -1 && y != -1)
					{
						item.rect.w = (short)item.colorFont.width;
						item.rect.h = (short)item.colorFont.height;
						if (x == 0 && y == 0)
						{
							x = menu.pointerX;
							y = menu.pointerY;
							screenX = menu.posX + x;
							if (screenX - 20 > MCanvas.screenWidth / 2)
							{
								x -= item.rect.w + 50;
							}
						}
						item.rect.x = (short)x;
						item.rect.y = (short)y;
					}
					else
					{
						item.colorFont.SetScroll(true, item.rect.w, item.rect.h);
					}
				}
			}
		}
		
		/// <summary>
		/// Runs the script interpreter once for every menu whose script has text. It is called each
		/// frame from DrawMenuList and again right after a tap starts a touch script.
		/// </summary>
		public static void MenuAI()
		{
			for (int i = 0; i < menus.Count; i++)
			{
				Menu menu = (Menu)menus[i];
				if (menu.script != null && menu.script.scriptText != null)
				{
					Win.instance.NpcScriptRun(menu.script);
				}
			}
		}
		
		/// <summary>
		/// The added menu becomes current, and listIndex records its position at the time it is
		/// added.
		/// </summary>
		public static void AddMenu(Menu menu)
		{
			menus.Add(menu);
			currentMenu = menus.Count - 1;
			menu.listIndex = currentMenu;
		}
		
		/// <summary>
		/// Indices outside the list are ignored.
		/// </summary>
		public static void SetMenuID(int index)
		{
			if (index >= 0 && index < menus.Count)
			{
				currentMenu = index;
			}
		}
		
		/// <summary>
		/// Applies visibility, action and script start to every menu with the given name, so
		/// duplicate names are all changed.
		/// </summary>
		public static void SetMenus(string name, bool show, int action, int point, int scriptId)
		{
			for (int i = 0; i < menus.Count; i++)
			{
				Menu menu = (Menu)menus[i];
				if (menu.menuName.Equals(name))
				{
					menu.visible = show;
					if (menu.script != null)
					{
						menu.script.SetAction(action);
					}
					if (scriptId != 0 && menu.script != null)
					{
						menu.script.StartScript(scriptId);
					}
					// The pointer is moved even when scriptId is 0.
					menu.PointLocalUpdata(point);
				}
			}
		}
		
		/// <summary>
		/// Empties the list but, unlike DelMenuID(-1), leaves currentMenu, childItem and
		/// Win.MENU_BUY as they are.
		/// </summary>
		public static void DelMenu()
		{
			menus.Clear();
			activeItem = null;
		}
		
		/// <summary>
		/// -1 removes all menus. Removing one makes the last menu current, whichever one was
		/// removed, or -1 when none remain. An empty list also clears the child item and the buy
		/// list.
		/// </summary>
		public static void DelMenuID(int index)
		{
			if (index == -1)
			{
				menus.Clear();
				activeItem = null;
			}
			else if (index >= 0 && index < menus.Count)
			{
				menus.RemoveAt(index);
				currentMenu = menus.Count - 1;
			}
			if (menus.Count == 0)
			{
				childItem = -1;
				Win.MENU_BUY.Clear();
			}
			GameMain.gc();
		}
		
		/// <summary>
		/// Moves the focus up one row. At the top of the window it scrolls up instead, stopping at
		/// row 0.
		/// </summary>
		public void ItemUP(int maxTop)
		{
			focusRow--;
			if (focusRow < 0)
			{
				focusRow = 0;
				scrollTop--;
				if (scrollTop < 0)
				{
					scrollTop = 0;
				}
			}
			selectedIndex = focusRow + scrollTop;
		}
		
		/// <summary>
		/// Moves the focus down one row. At the bottom of the window it scrolls, with scrollTop
		/// capped at maxTop; callers pass item count minus visibleCount.
		/// </summary>
		public void ItemNext(int maxTop)
		{
			focusRow++;
			if (focusRow > visibleCount - 1)
			{
				focusRow = visibleCount - 1;
				scrollTop++;
				if (scrollTop > maxTop)
				{
					scrollTop = maxTop;
				}
			}
			selectedIndex = focusRow + scrollTop;
		}

		/// <summary>
		/// Restarts the pointer move from its start position with a time of 50; every key move and
		/// each non-grid item pointing calls this first.
		/// </summary>
		public void SetPoint()
		{
			pointerTime = 50;
			pointerFromX = pointerStartX;
			pointerFromY = pointerStartY;
		}
		
		/// <summary>
		/// Moves the selection in a row-major grid. Up and down move by one row only while the
		/// result stays inside the grid. Left and right wrap across row ends and shift the scroll
		/// window only when crossing a row. Example with 4 columns: left from 4 reaches 3 and moves
		/// focus up one row.
		/// </summary>
		public void IndexMove(int direction)
		{
			SetPoint();
			switch (direction)
			{
				case MoveUp:
					focusRow--;
					if (focusRow < 0)
					{
						focusRow = 0;
						if (scrollTop > 0)
						{
							scrollTop--;
						}
					}
					if (selectedIndex - columns >= 0)
					{
						selectedIndex -= columns;
					}
					break;
				
				case MoveDown:
					focusRow++;
					if (focusRow > visibleCount - 1)
					{
						focusRow = visibleCount - 1;
						if (scrollTop < rows - visibleCount)
						{
							scrollTop++;
						}
					}
					if (selectedIndex + columns < columns * rows)
					{
						selectedIndex += columns;
					}
					break;
				
				case MoveLeft:
					if (selectedIndex % columns == 0)
					{
						focusRow--;
						if (focusRow < 0)
						{
							focusRow = 0;
							if (scrollTop > 0)
							{
								scrollTop--;
							}
						}
					}
					if (selectedIndex > 0)
					{
						selectedIndex--;
					}
					break;
				
				case MoveRight:
					if ((selectedIndex + 1) % columns == 0)
					{
						focusRow++;
						if (focusRow > visibleCount - 1)
						{
							focusRow = visibleCount - 1;
							if (scrollTop < rows - visibleCount)
							{
								scrollTop++;
							}
						}
					}
					if (selectedIndex < columns * rows - 1)
					{
						selectedIndex++;
					}
					break;
				}
		}
		
		/// <summary>
		/// Turns keys into script entry points: up or 2 start entry 1, down or 8 entry 2, left or 4
		/// entry 3, right or 6 entry 4, fire, select or 5 entry 5, and 0 entry 10. Enter starts
		/// entry 7 and is the only key that returns false.
		/// </summary>
		public bool RunScriptKey(int key)
		{
			if (script == null)
			{
				return true;
			}
			SetPoint();
			switch (key)
			{
				case MCanvas.KEY_NUM0:

					script.StartScript(10);
					break;
				
				case MCanvas.KEY_NUM2:
					
					script.StartScript(1);
					break;
				
				case MCanvas.KEY_NUM4:
					
					script.StartScript(3);
					break;
				
				case MCanvas.KEY_NUM5:
					
					script.StartScript(5);
					break;
				
				case MCanvas.KEY_NUM6:
					
					script.StartScript(4);
					break;
				
				case MCanvas.KEY_NUM8:
					
					script.StartScript(2);
					break;
				
				
				case MCanvas.KEY_UP:
					
					script.StartScript(1);
					break;
				
				case MCanvas.KEY_DOWN:
					
					script.StartScript(2);
					break;
				
				case MCanvas.KEY_LEFT:
					
					script.StartScript(3);
					break;
				
				
				case MCanvas.KEY_RIGHT:
					
					script.StartScript(4);
					break;
				
				
				case MCanvas.KEY_FIRE:
					
					script.StartScript(5);
					break;
				
				
				case MCanvas.KEY_SELECT:
					
					script.StartScript(5);
					break;
				
				case MCanvas.KEY_ENTER:
					
					script.StartScript(7);
					return false;

				}
			return true;
		}
		
		/// <summary>
		/// True only when a child item is set and belongs to the current menu.
		/// </summary>
		public static bool IsCMenu()
		{
			if (childItem != -1 && childOwner == currentMenu)
			{
				return true;
			}
			return false;
		}
		
		/// <summary>
		/// Handles one touch phase for this menu: press, release or drag. Only the first touchable
		/// item under a 10-pixel square around the touch is handled. Returns the hit item index on
		/// release, 0 for a scroll release or a menu without script, and -1 otherwise.
		/// </summary>
		public int PointerPressed(int px, int py, int state)
		{
			touchX = px;
			touchY = py;
			touchState = state;
			// A press resets all drag and fling state shared by the grids.
			if (state == 1)
			{
				pressX = px;
				pressY = py;
				dragCount = 0;
				lastTouchY = py;
				dragDistance = 0;
				dragging = false;
				scrollSpeed = 0;
				stillFrames = 0;
			}
			if (script == null)
			{
				return 0;
			}
			int frame = script.curFrameID;
			if (touchFrame != -1)
			{
				frame = touchFrame;
			}
			if (script == null || script.frames == null)
			{
				return -1;
			}
			if (script.frames[frame].menuItems == null)
			{
				return -1;
			}
			int result = -1;
			int i;
			MenuItem item;
			int size, rectX, rectY, step, speed, half, j;
			MenuItem other;
			for (i = 0; i < script.frames[frame].menuItems.Count; i++)
			{
				item = (MenuItem)script.frames[frame].menuItems[i];
				// Items that are pointers, on layer -1 or not touchable are skipped.
				if (item.IsPoint())
				{
					continue;
				}
				if (item.layer == -1)
				{
					continue;
				}
				if (!item.IsTouch())
				{
					continue;
				}
				size = 10;
				rectX = item.rect.x + posX;
				rectY = item.rect.y + posY;
				if (MyUtil.Collision(rectX, rectY, item.rect.w, item.rect.h, px - size / 2, py - size / 2, size, size))
				{
					touchedItemType = item.type;
					switch (state)
					{
						case 1:
							
							// The press remembers the item and the start offsets of the item, its
							// info and its grid, which drag and release measure against.
							pressedItem = frame + i;
							item.state = 1;
							if (item.info != null)
							{
								item.info.dragAnchorX = px;
								item.info.dragAnchorY = py;
							}
							item.pressOffsetX = item.offsetX;
							item.pressOffsetY = item.offsetY;
							if (item.menu != null)
							{
								item.menu.dragStartX = item.menu.offsetX;
								item.menu.dragStartY = item.menu.offsetY;
							}
							break;
						
						case 2:
							
							result = i;
							// A release only activates the item that was pressed and still has
							// state 1; releasing over another item returns its index without
							// running anything.
							if (frame + i == pressedItem && item.state == 1)
							{
								script.ownerMenu.pointIndex = i;
								if (item.menu != null)
								{
									// If the grid moved between press and release, the touch was a
									// scroll, not a tap. The switch is left early so the touch
									// script does not run.
									if (item.menu.offsetX != item.menu.dragStartX || item.menu.offsetY != item.menu.dragStartY)
									{
										// A fling starts only if the finger was still moving on
										// the last drawn frame, with speed taken from the drag
										// average and capped at 300.
										if (stillFrames < 1 && dragging)
										{
											scrollSpeed = averageSpeed;
											scrollSteps = 0;
											if (scrollSpeed > 300)
											{
												scrollSpeed = 300;
											}
										}
										result = 0;
										break;
									}
								}
								// A tap starts the touch script, plays the button sound and runs
								// menu scripts at once, without waiting for the next frame.
								script.StartScript(touchScript, true);
								Sound.PlaySound("按钮");
								MenuAI();
							}
							break;
						
						case 3:
							
							if (item.info != null)
							{
								// Dragging over an info item steps its index by one for each
								// character height moved; moving up increases it.
								step = MCanvas.charHeight;
								if (py < item.info.dragAnchorY - step)
								{
									item.info.dragAnchorY = py;
									item.info.index++;
								}
								if (py > item.info.dragAnchorY + step)
								{
									item.info.dragAnchorY = py;
									item.info.index--;
								}
							}
							if (item.menu != null)
							{
								if (item.type == MenuItem.M_MENU)
								{
									// The grid follows the finger from its press position.
									// averageSpeed is total movement divided by drag events; moves
									// of 12, 8 and 10 give 10. Direction 1 means the finger moves
									// down.
									item.menu.offsetY = py - pressY + item.menu.dragStartY;
									dragging = true;
									dragCount++;
									dragDistance += Win.Abs(lastTouchY - py);
									scrollDirection = 0;
									if (lastTouchY < py)
									{
										scrollDirection = 1;
									}
									speed = dragDistance / dragCount;
									averageSpeed = speed;
									lastTouchY = py;
								}
								if (item.type == MenuItem.M_MENUITEM && item.menu != null)
								{
									// Dragging over a list item steps the selection every half
									// line. selectedIndex is changed before SetIndex, so SetIndex
									// sees an adjacent index and moves one row.
									half = item.menu.lineHeight / 2;
									if (py < item.menu.dragAnchorY - half)
									{
										item.menu.dragAnchorY = py;
										item.menu.selectedIndex++;
										item.menu.SetIndex(item.menu.selectedIndex);
									}
									if (py > item.menu.dragAnchorY + half)
									{
										item.menu.dragAnchorY = py;
										item.menu.selectedIndex--;
										item.menu.SetIndex(item.menu.selectedIndex);
									}
								}
							}
							break;
						}
					break;
				}
			}
			// After any release every item in the frame goes back to state 0, even if nothing was
			// hit.
			if (state == 2)
			{
				for (j = 0; j < script.frames[frame].menuItems.Count; j++)
				{
					other = (MenuItem)script.frames[frame].menuItems[j];
					other.state = 0;
				}
			}
			return result;
		}
		
		/// <summary>
		/// Offers a touch to the last menu and to menus with touchMode 1, in list order. Press and
		/// drag usually return -1 and so reach all of them; the first hit on release stops the
		/// search.
		/// </summary>
		public static int PointMenuList(int px, int py, int state)
		{
			int result = -1;
			for (int i = 0; i < menus.Count; i++)
			{
				Menu menu = (Menu)menus[i];
				bool accept = false;
				if (i == menus.Count - 1 || menu.touchMode == 1)
				{
					accept = true;
				}
				if (accept)
				{
					result = menu.PointerPressed(px, py, state);
					if (result != -1)
					{
						break;
					}
				}
			}
			return result;
		}
		
		/// <summary>
		/// Handles a key for this menu. While Win.isFrozen it does nothing and returns true. It
		/// returns false when the key should not go further: enter, or a key passed to a child
		/// menu.
		/// </summary>
		public bool KeyPressed(int key)
		{
			if (Win.isFrozen)
			{
				return true;
			}
			SetPoint();
			MenuItem item;
			switch (menuType)
			{
				case TypeList:
					
					// A list menu with script text gives every key to its script, whether or not a
					// child menu is active; only script-less lists move their own selection.
					if (!IsCMenu())
					{
						if (script != null && script.scriptText != null)
						{
							return RunScriptKey(key);
						}
					}
					else if (script != null && script.scriptText != null)
					{
						return RunScriptKey(key);
					}
					switch (key)
					{
						case MCanvas.KEY_UP:
							
						case MCanvas.KEY_LEFT:
							
						case MCanvas.KEY_NUM2:
							
						case MCanvas.KEY_NUM4:
							ItemUP(items.Length - visibleCount);
							break;
						
						case MCanvas.KEY_DOWN:
							
						case MCanvas.KEY_RIGHT:
							
						case MCanvas.KEY_NUM6:
							
						case MCanvas.KEY_NUM8:
							ItemNext(items.Length - visibleCount);
							break;
						
						case MCanvas.KEY_FIRE:
							
						case MCanvas.KEY_SELECT:
							
						case MCanvas.KEY_NUM5:
							// Confirm keys report the selected index to the game through
							// MenuMessage.
							Win.instance.MenuMessage(this, selectedIndex);
							break;
						
						case MCanvas.KEY_ENTER:
							return false;

						}
					break;
				
				case TypeScript:
					
					if (script != null && script.scriptText != null)
					{
						// While a child menu of the current menu is active, keys go to the child
						// item's menu instead of this script.
						if (IsCMenu())
						{
							item = (MenuItem)script.frames[script.curFrameID].menuItems[childItem];
							if (item.menu != null)
							{
								item.menu.KeyPressed(key);
								return false;
							}
						}
						return RunScriptKey(key);
					}
					break;
				
				case TypeIcon:
					
					if (icons != null)
					{
						return RunScriptKey(key);
					}
					break;
				
				case TypeNone:
					
					break;
				}
			return true;
		}
		
		/// <summary>
		/// Sends the key to the current menu.
		/// </summary>
		public static void KeyPressedCmd(int key)
		{
			Menu menu = (Menu)menus[currentMenu];
			menu.KeyPressed(key);
		}
	}
}
