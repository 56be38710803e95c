/*
 * Manages script-driven screen overlays and particle effects as Plays objects in two static lists.
 * AddGameUI builds each entry and files it by kind; SetGameUI and GetUIMenu find overlays by id;
 * Draw renders visible overlays each frame according to their kind, while DrawMainUI renders the
 * particle list. PointMenuUI hit-tests touch points against the menu items of each visible
 * overlay's current frame, tracking a press through LastPointIndex and item state so that a
 * release on the same item starts the overlay's script.
 */
using System.Collections;

namespace Torlero.Game
{
	public class GameUI
	{
		public const byte FIXED = 0;

		public const byte SELECTED = 1;

		public const byte MOVEDSELECTED = 2;

		public const byte SAVE_VAR = 3;

		public const byte SHOW_VAR = 4;

		public const byte CLOSE_GROUP = 5;

		public const byte SHOW_EQUIP = 6;

		public const int INDEX_LAYER = -1;

		public const int INDEX_Particle = -2;

		/// <summary>
		/// Frame index plus item index of the last pressed item, compared on release.
		/// </summary>
		public static int LastPointIndex;

		internal static ArrayList GameUIList = new ArrayList();

		internal static ArrayList ParticleList = new ArrayList();

		public GameUI()
		{
		}

		/// <summary>
		/// kind selects the draw mode and list: -2 makes a particle entry, anything else an overlay.
		/// id is the one SetGameUI and GetUIMenu look up.
		/// </summary>
		public static void AddGameUI(string actPath, int action, int x, int y, int kind, int id, string _scritpName, int lp, int cp, int wf)
		{
			Plays menu = new Plays();
			menu.ownerMenu = new Menu();
			menu.uiId = id;
			menu.uiKind = kind;
			// Particles (kind -2) use InitAni mode 0 and go to ParticleList; every other kind uses
			// mode 1 and goes to GameUIList.
			if (kind == -2)
			{
				menu.InitAni(actPath, 0);
			}
			else
			{
				menu.InitAni(actPath, 1);
			}
			menu.curPosX = x;
			menu.curPosY = y;
			// lp becomes the alternate action used by marker and selection kinds; upAction keeps
			// the starting action for SHOW_VAR redraws.
			menu.alternateAction = lp;
			menu.hState = cp;
			menu.upAction = (short)action;
			menu.SetAction(action);
			if (_scritpName != null && _scritpName.Length > 0)
			{
				menu.scriptText = Win.LoadStaticScript(Win.ExceptPath + _scritpName);
			}
			if (kind == -2)
			{
				ParticleList.Add(menu);
			}
			else
			{
				GameUIList.Add(menu);
			}
		}

		/// <summary>
		/// Moves every overlay with the given id by (dx, dy) and sets its action. visibility -1 removes it, 0
		/// shows it, 1 hides it.
		/// </summary>
		public static void SetGameUI(int id, int dx, int dy, int visibility, int action)
		{
			for (int i = 0; i < GameUIList.Count; i++)
			{
				Plays menu;
				if ((menu = (Plays)GameUIList[i]).uiId != id)
				{
					continue;
				}
				menu.curPosX += dx;
				menu.curPosY += dy;
				menu.SetAction(action);
				switch (visibility)
				{
				case -1:
					// RemoveAt(i--) steps back so the entry shifted into slot i is still checked;
					// the move and action are applied before removal, and values other than -1, 0
					// and 1 keep visibility as it was.
					GameUIList.RemoveAt(i--);
					break;
				case 0:
					menu.isVisible = true;
					break;
				case 1:
					menu.isVisible = false;
					break;
				}
			}
		}

		public static void DrawMainUI(GraphicsJava g)
		{
			for (int i = 0; i < ParticleList.Count; i++)
			{
				Plays menu = (Plays)ParticleList[i];
				// Kind -2 is drawn only while Win.MenuState is 1 and Win.isDirectCanvas is set,
				// kind -1 unconditionally; each drawn entry is advanced one step.
				switch (menu.uiKind)
				{
				case -2:
					if (Win.MenuState == 1 && Win.isDirectCanvas)
					{
						menu.DrawAnimation(g, menu.curPosX, menu.curPosY, menu.upAction, 0);
						menu.DrawData(g, menu.curPosX, menu.curPosY, menu);
						menu.Updata();
					}
					break;
				case -1:
					menu.DrawAnimation(g, menu.curPosX, menu.curPosY, menu.upAction, 0);
					menu.DrawData(g, menu.curPosX, menu.curPosY, menu);
					menu.Updata();
					break;
				}
			}
		}

		public static void RemoveMainUI()
		{
			ParticleList.Clear();
		}

		public static void Draw(GraphicsJava g)
		{
			for (int i = 0; i < GameUIList.Count; i++)
			{
				Plays menu;
				// While Win.DrawBgType is above 0, only SHOW_VAR overlays are drawn.
				if (!(menu = (Plays)GameUIList[i]).isVisible || (Win.DrawBgType > 0 && menu.uiKind != SHOW_VAR))
				{
					continue;
				}
				switch (menu.uiKind)
				{
				case 0:
					menu.Draw(g, menu.curPosX, menu.curPosY);
					menu.DrawData(g, menu.curPosX, menu.curPosY, menu);
					break;
				case 1:
					menu.Draw(g, menu.curPosX, menu.curPosY);
					menu.DrawData(g, menu.curPosX, menu.curPosY, menu);
					if (Win.ScrollState == 0 && Win.nScrollBarType > 0)
					{
						// The marker follows the click point; x past the screen width becomes
						// width - 8 and negative x becomes 8, while y is not clamped.
						int markerX = Win.clickX + Win.clickOffX;
						int markerY = Win.clickY + Win.clickOffY;
						if (markerX > MCanvas.screenWidth)
						{
							markerX = MCanvas.screenWidth - 8;
						}
						if (markerX < 0)
						{
							markerX = 8;
						}
						menu.DrawAnimation(g, markerX, markerY, menu.alternateAction, 0);
					}
					break;
				case 2:
					// Shown only while the current item has a positive count, and forced to the
					// alternate action.
					if (Win.CurrentItem != null && Win.CurrentItem.count > 0)
					{
						menu.SetAction(menu.alternateAction);
						menu.Draw(g, menu.curPosX, menu.curPosY);
						menu.DrawData(g, menu.curPosX, menu.curPosY, menu);
					}
					break;
				case SHOW_EQUIP:
					if (Win.CurrentEquip != null && Win.CurrentEquip.count > 0)
					{
						menu.SetAction(menu.alternateAction);
						menu.Draw(g, menu.curPosX, menu.curPosY);
						menu.DrawData(g, menu.curPosX, menu.curPosY, menu);
					}
					break;
				case 3:
					menu.Draw(g, menu.curPosX, menu.curPosY);
					menu.DrawData(g, menu.curPosX, menu.curPosY, menu);
					menu.Updata();
					// SAVE_VAR overlays run their NPC script on every drawn frame.
					Win.instance.NpcScriptRun(menu);
					break;
				case SHOW_VAR:
					// ShowVarTime counts down once per drawn frame; on reaching 0 the overlay
					// rewinds to frame 0 and Win.ShowVarValue resets.
					if (Win.ShowVarTime > 0)
					{
						Win.ShowVarTime--;
						menu.SetAction(menu.upAction);
						menu.Draw(g, menu.curPosX, menu.curPosY);
						menu.DrawData(g, menu.curPosX, menu.curPosY, menu);
						menu.Update();
						menu.px = 100;
						if (Win.ShowVarTime <= 0)
						{
							menu.curFrameID = 0;
							Win.ShowVarValue = 0;
						}
					}
					break;
				}
			}
		}

		public static void RunScript()
		{
			// Runs the script of every overlay, visible or not; particles are not included.
			for (int i = 0; i < GameUIList.Count; i++)
			{
				Plays p = (Plays)GameUIList[i];
				Win.instance.NpcScriptRun(p);
			}
		}

		public static void PointMenuUI(int px, int py, int pointState)
		{
			for (int i = 0; i < GameUIList.Count; i++)
			{
				Plays ui;
				if (!(ui = (Plays)GameUIList[i]).isVisible)
				{
					continue;
				}
				int menuIndex = ui.curFrameID;
				int wPosX = ui.curPosX;
				int wPosY = ui.curPosY;
				for (int j = 0; j < ui.frames[menuIndex].menuItems.Count; j++)
				{
					MenuItem menuItem = (MenuItem)ui.frames[menuIndex].menuItems[j];
					// The touch point is a 10x10 box centred on (px, py).
					if (MyUtil.Collision(menuItem.rect.x + wPosX, menuItem.rect.y + wPosY, menuItem.rect.w, menuItem.rect.h, px - 10 / 2, py - 10 / 2, 10, 10))
					{
						switch (pointState)
						{
						// Press: marks the item, records the info drag anchor and the item's
						// offset at press time.
						case 1:
							LastPointIndex = menuIndex + j;
							menuItem.state = 1;
							if (menuItem.info != null)
							{
								menuItem.info.dragAnchorX = px;
								menuItem.info.dragAnchorY = py;
							}
							menuItem.pressOffsetX = menuItem.offsetX;
							menuItem.pressOffsetY = menuItem.offsetY;
							break;
						case 2:
							// Release fires only on the item pressed last, and only if it is still
							// marked.
							if (menuIndex + j == LastPointIndex && menuItem.state == 1)
							{
								ui.ownerMenu.pointIndex = j;
								ui.StartScript(100, ifContinue: true);
								Sound.PlaySound("按钮");
							}
							break;
						// Drag: vertical movement beyond MCanvas.paddedSize scrolls info text or a
						// menu and moves the anchor to the current y, so each further step needs
						// another full distance.
						case 3:
						{
							if (menuItem.info != null)
							{
								int step = MCanvas.paddedSize;
								if (py < menuItem.info.dragAnchorY - step)
								{
									menuItem.info.dragAnchorY = py;
									menuItem.info.index++;
								}
								if (py > menuItem.info.dragAnchorY + step)
								{
									menuItem.info.dragAnchorY = py;
									menuItem.info.index--;
								}
							}
							if (menuItem.menu == null)
							{
								break;
							}
							if (menuItem.type == MenuItem.M_MENU)
							{
								int step = MCanvas.paddedSize;
								if (py < menuItem.menu.dragAnchorY - step)
								{
									menuItem.menu.dragAnchorY = py;
									menuItem.menu.IndexMove(Menu.MoveDown);
								}
								if (py > menuItem.menu.dragAnchorY + step)
								{
									menuItem.menu.dragAnchorY = py;
									menuItem.menu.IndexMove(Menu.MoveUp);
								}
							}
							if (menuItem.type != MenuItem.M_MENUITEM || menuItem.menu == null)
							{
								break;
							}
							// Item lists step at half a line: lineHeight 20, anchor 100 and py 89
							// raise selectedIndex by one.
							int half = menuItem.menu.lineHeight / 2;
							if (py < menuItem.menu.dragAnchorY - half)
							{
								menuItem.menu.dragAnchorY = py;
								menuItem.menu.selectedIndex++;
								menuItem.menu.SetIndex(menuItem.menu.selectedIndex);
							}
							if (py > menuItem.menu.dragAnchorY + half)
							{
								menuItem.menu.dragAnchorY = py;
								menuItem.menu.selectedIndex--;
								menuItem.menu.SetIndex(menuItem.menu.selectedIndex);
							}
							break;
						}
						}
					}
				}
				// After any release all items of the current frame are unmarked, so a press
				// without a matching release does not carry over.
				if (pointState != 2)
				{
					continue;
				}
				for (int k = 0; k < ui.frames[menuIndex].menuItems.Count; k++)
				{
					((MenuItem)ui.frames[menuIndex].menuItems[k]).state = 0;
				}
			}
		}

		/// <summary>
		/// Returns the first overlay with that id; particles are not searched.
		/// </summary>
		public static Plays GetUIMenu(int indexId)
		{
			for (int i = 0; i < GameUIList.Count; i++)
			{
				Plays menu;
				if ((menu = (Plays)GameUIList[i]).uiId == indexId)
				{
					return menu;
				}
			}
			return null;
		}
	}
}
