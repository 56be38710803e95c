/*
 * Draws an on-screen touch overlay (a virtual stick and buttons) and turns touches on it into held
 * direction flags on MCanvas and key events on Win.instance. Init must run first, because Draw and
 * touch do nothing while touchUI is null. Draw recomputes the stick centre each frame, and
 * setTouchWay measures touches from that centre. setTouchWay also sets direction, which touch then
 * uses to press and later release keys. Each overlay item moves through states 0 to 3 and is owned
 * by one touchId at a time.
 */
using System;
using UnityEngine;
namespace Torlero.Game
{
/*
 * 
 *  触摸类
 * 
 */

using System;


public class TouchGame
{
	/// <summary>
	/// Overlay animation. Frame 0 holds the in-game items, and its first frame rect is the stick
	/// base; hit rects are offset by curPosX and curPosY.
	/// </summary>
	public static Plays touchUI;

	/// <summary>
	/// Counted down once per Draw while positive. When it reaches 0, touchUIID is reset to -1.
	/// </summary>
	public static int releaseTimer = 0;

	/// <summary>
	/// Stick base centre. The initial value holds only until the first Draw recomputes it.
	/// </summary>
	public static int centerX = 130;

	/// <summary>
	/// Knob position from setTouchWay. It is drawn only while isTouching.
	/// </summary>
	public static int stickX;

	public static int centerY = 375;

	/// <summary>
	/// Degrees from MyUtil.getAngle, truncated to int. direction is derived from it.
	/// </summary>
	public static int touchAngle;

	/// <summary>
	/// Sector 0 to 7. The key maps in touch give 0 right, 1 down-right, 2 down, 3 down-left, 4
	/// left, 5 up-left, 6 up and 7 up-right.
	/// </summary>
	public static int direction = 0;

	/// <summary>
	/// Radius in pixels that clamps the knob.
	/// </summary>
	public static int stickRadius = 50;

	/// <summary>
	/// Set by setTouchWay and cleared when the "touch" item is released. While false, Draw puts the
	/// knob back at the centre.
	/// </summary>
	public static bool isTouching;

	public static int lastTouchId = -99;

	/// <summary>
	/// Index of the item hit by the last pointer event, or -1 for none.
	/// </summary>
	public static int touchUIID = -1;

	public static int stickY;

	public TouchGame()
	{
	}

	public static void Init()
	{
		TouchGame.touchUI = new Plays("touchui", null);
		// The layout is drawn around the screen centre; every hit rect below is offset by curPosX and
		// curPosY.
		TouchGame.touchUI.curPosX = MCanvas.screenWidth / 2;
		TouchGame.touchUI.curPosY = MCanvas.screenHeight / 2;
	}

	public static void Draw(GraphicsJava g)
	{
		// When the UI is off, releaseTimer is not counted down either.
		if (Win.touchUIEnabled == 0 || !Win.instance.isRunGame())
		{
			return;
		}
		if (TouchGame.touchUI != null)
		{
			int x = TouchGame.touchUI.curPosX;
			int y = TouchGame.touchUI.curPosY;
			// In effect, the overlay draws when gameMode is 2, when Win.ࡻ is non-null, or when
			// exactly two menus are open.
			if ((Menu.menus.Count >= 0 && Win.gameMode == 2 && Win.gameMode != 1) || (Win.ࡻ != null || Menu.menus.Count == 2))
			{
				TouchGame.touchUI.DrawAnimation(g, x, y, 0, 0);
				TouchGame.touchUI.DrawData(g, x, y, TouchGame.touchUI);
				FrameRect frameRect = (FrameRect)TouchGame.touchUI.frames[0].frameRects[0];
				// Centre equals the first rect's offset plus half its module size. For example, x
				// = 400, dx = -270 and w = 100 give centerX = 180.
				TouchGame.centerX = x + frameRect.dx + TouchGame.touchUI.rects[frameRect.moduleID].w / 2;
				TouchGame.centerY = y + frameRect.dy + TouchGame.touchUI.rects[frameRect.moduleID].h / 2;
				int knobX = TouchGame.stickX;
				int knobY = TouchGame.stickY;
				if (!TouchGame.isTouching)
				{
					knobX = TouchGame.centerX;
					knobY = TouchGame.centerY;
				}
				TouchGame.touchUI.DrawAnimation(g, knobX, knobY, 4, 0);
				// Animation 1 draws only in plain gameplay with no menu. Animation 2 draws when a
				// menu is over gameplay, or when two menus are open in mode 1.
				if (Menu.menus.Count == 0 && Win.gameMode == 2)
				{
					TouchGame.touchUI.DrawAnimation(g, x, y, 1, 0);
				}
				if ((Menu.menus.Count > 0 && Win.gameMode == 2) || (Win.gameMode == 1 && Menu.menus.Count == 2))
				{
					TouchGame.touchUI.DrawAnimation(g, x, y, 2, 0);
				}
			}
			if (TouchGame.releaseTimer > 0)
			{
				TouchGame.releaseTimer--;
				if (TouchGame.releaseTimer == 0)
				{
					TouchGame.touchUIID = -1;
				}
			}
		}
	}

	/// <summary>
	/// The knob follows the finger but is clamped to the rim at stickRadius along the touch angle,
	/// with a dead zone near the centre. With radius 50, a touch 80 away sits on the rim, 25 away
	/// snaps to the centre, and 40 away follows the finger.
	/// </summary>
	public static void setTouchWay(int touchX, int touchY)
	{
		TouchGame.isTouching = true;
		int angle = (int)MyUtil.getAngle(TouchGame.centerX, TouchGame.centerY, touchX, touchY);
		Point nextP = MyUtil.getPointAtAngle(TouchGame.centerX, TouchGame.centerY, TouchGame.stickRadius, angle);
		int touchDistance = MyUtil.getDistance(TouchGame.centerX, TouchGame.centerY, touchX, touchY);
		int rimDistance = MyUtil.getDistance(TouchGame.centerX, TouchGame.centerY, nextP.x, nextP.y);
		TouchGame.touchAngle = angle;
		// rimDistance is stickRadius up to rounding. Touches more than 20 pixels inside it fall in
		// the dead zone.
		if (touchDistance > rimDistance)
		{
			TouchGame.stickX = nextP.x;
			TouchGame.stickY = nextP.y;
		}
		else if (touchDistance < rimDistance - 20)
		{
			TouchGame.stickX = TouchGame.centerX;
			TouchGame.stickY = TouchGame.centerY;
		}
		else
		{
			TouchGame.stickX = touchX;
			TouchGame.stickY = touchY;
		}
		// Each pass tests a 45-degree band starting at 23. Pass 1 covers 23 to 68, pass 2 covers
		// 68 to 113, and so on up to pass 7 (293 to 338). A boundary value goes to the earlier
		// band, so an angle of 90 gives 2.
		int num = 22 + 1;
		for (int i = 1; i < 8; i++)
		{
			if (TouchGame.touchAngle >= num && TouchGame.touchAngle <= num + 45)
			{
				num = i;
				break;
			}
			num += 45;
		}
		// This overrides any band match, so 337 and 338 also give 0.
		if ((TouchGame.touchAngle >= 337 && TouchGame.touchAngle <= 360) || (TouchGame.touchAngle >= 0 && TouchGame.touchAngle <= 23))
		{
			num = 0;
		}
		TouchGame.direction = num;
	}

	/// <summary>
	/// phase is the touch phase: 0 sets state 1, 1 sets state 2 and frees the item, 2 sets state 3.
	/// Each item in frame 0 belongs to the touchId that first lands on it.
	/// </summary>
	public static void touch(int x, int y, int phase, int touchId)
	{
		if (Win.touchUIEnabled == 0 || !Win.instance.isRunGame())
		{
			return;
		}
		// Only frame 0 items are handled here.
		int frame = 0;
		if (TouchGame.touchUI != null)
		{
			// The touch is a 10x10 box centred on the point, not a single pixel.
			int boxSize = 10;
			// A finger that has moved off an item it held in state 3 turns that item into a
			// release and gives up ownership.
			for (int i = 0; i < TouchGame.touchUI.frames[frame].menuItems.Count; i++)
			{
				MenuItem menuItem = (MenuItem)TouchGame.touchUI.frames[frame].menuItems[i];
				if (!MyUtil.Collision(x - boxSize / 2, y - boxSize / 2, boxSize, boxSize, menuItem.rect.x + TouchGame.touchUI.curPosX, menuItem.rect.y + TouchGame.touchUI.curPosY, menuItem.rect.w, menuItem.rect.h) && menuItem.state == 3 && menuItem.touchId == touchId)
				{
					menuItem.state = 2;
					menuItem.touchId = -1;
				}
			}
			for (int j = 0; j < TouchGame.touchUI.frames[frame].menuItems.Count; j++)
			{
				MenuItem item = (MenuItem)TouchGame.touchUI.frames[frame].menuItems[j];
				if (MyUtil.Collision(x - boxSize / 2, y - boxSize / 2, boxSize, boxSize, item.rect.x + TouchGame.touchUI.curPosX, item.rect.y + TouchGame.touchUI.curPosY, item.rect.w, item.rect.h))
				{
					// An item owned by another touchId is skipped, so a second finger cannot take
					// over a held button.
					if (item.touchId == -1)
					{
						item.touchId = touchId;
					}
					if (item.touchId == touchId)
					{
						if (phase != 0)
						{
							if (phase != 1)
							{
								if (phase == 2)
								{
									item.state = 3;
								}
							}
							else
							{
								item.state = 2;
								item.touchId = -1;
							}
						}
						else
						{
							item.state = 1;
						}
					}
				}
			}
			// States 1 and 3 mean held, and state 2 means just released. pressReady makes the press keys
			// fire once per hold.
			for (int k = 0; k < TouchGame.touchUI.frames[frame].menuItems.Count; k++)
			{
				MenuItem item = (MenuItem)TouchGame.touchUI.frames[frame].menuItems[k];
				int slot;
				int partyIndex;
				Animation animation;
				Plays plays;
				switch (item.state)
				{
				case 1:
				case 3:
					// Only the owning touch steers the stick. RelesedKey runs first, so only the
					// current sector's one or two axes stay held.
					if (item.data != null && item.data.Equals("touch") && item.touchId == touchId)
					{
						TouchGame.setTouchWay(x, y);
						if (TouchGame.isTouching)
						{
							Win.instance.RelesedKey();
							switch (TouchGame.direction)
							{
							case 0:
								MCanvas.rightHeld = true;
								break;
							case 1:
								MCanvas.downHeld = true;
								MCanvas.rightHeld = true;
								break;
							case 2:
								MCanvas.downHeld = true;
								break;
							case 3:
								MCanvas.leftHeld = true;
								MCanvas.downHeld = true;
								break;
							case 4:
								MCanvas.leftHeld = true;
								break;
							case 5:
								MCanvas.upHeld = true;
								MCanvas.leftHeld = true;
								break;
							case 6:
								MCanvas.upHeld = true;
								break;
							case 7:
								MCanvas.upHeld = true;
								MCanvas.rightHeld = true;
								break;
							}
						}
					}
					// A held item stays in state 1 or 3 across calls, but its key events fire only
					// on the first call until a release re-arms pressReady.
					if (item.pressReady)
					{
						item.pressReady = false;
						if (item.data != null && item.data.Equals("touch"))
						{
							switch (TouchGame.direction)
							{
							case 0:
								Win.instance.KeyPressed(MCanvas.KEY_RIGHT);
								break;
							case 1:
								Win.instance.KeyPressed(MCanvas.KEY_RIGHT);
								Win.instance.KeyPressed(MCanvas.KEY_DOWN);
								break;
							case 2:
								Win.instance.KeyPressed(MCanvas.KEY_DOWN);
								break;
							case 3:
								Win.instance.KeyPressed(MCanvas.KEY_LEFT);
								Win.instance.KeyPressed(MCanvas.KEY_DOWN);
								break;
							case 4:
								Win.instance.KeyPressed(MCanvas.KEY_LEFT);
								break;
							case 5:
								Win.instance.KeyPressed(MCanvas.KEY_LEFT);
								Win.instance.KeyPressed(MCanvas.KEY_UP);
								break;
							case 6:
								Win.instance.KeyPressed(MCanvas.KEY_UP);
								break;
							case 7:
								Win.instance.KeyPressed(MCanvas.KEY_RIGHT);
								Win.instance.KeyPressed(MCanvas.KEY_UP);
								break;
							}
						}
						// k is the item's index in frame 0, so each button's action depends on the
						// layout's item order.
						switch (k)
						{
						case 1:
							SetKey.UseSetKey(0);
							break;
						case 2:
							SetKey.UseSetKey(1);
							break;
						case 3:
							SetKey.UseSetKey(2);
							break;
						case 4:
							SetKey.UseSetKey(3);
							break;
						case 5:
							SetKey.UseSetKey(4);
							break;
						case 6:
							SetKey.UseSetKey(5);
							break;
						case 7:
							Win.instance.KeyPressed(MCanvas.KEY_FIRE);
							break;
						case 11:
							// Needs full rage and a player rageLock of 0.
							if (Win.rage >= 100 && Win.player.rageLock == 0)
							{
								Win.GameToMsg(6);
							}
							break;
						case 19:
							// Slots are 50 pixels wide; x / 50 picks the nth Plays with type == 3 in
							// Win.animations. For example x = 120 gives the third one.
							slot = x / 50;
							partyIndex = 0;
							for (int l = 0; l < Win.animations.Count; l++)
							{
								animation = (Animation)Win.animations[l];
								if (animation.playType == 0)
								{
									plays = (Plays)animation;
									if (plays.type == Plays.TypePartner)
									{
										if (partyIndex == slot)
										{
											// Healing happens only below maxHp. The break ends the
											// search at the chosen slot either way.
											if (plays.hp < plays.maxHp)
											{
												Win.instance.AmdUseGood(plays, 0);
											}
											break;
										}
										partyIndex++;
									}
								}
							}
							break;
						}
					}
					break;
				// Release: the item goes back to idle, pressReady is re-armed for the next press, and the
				// keys pressed for it are released.
				case 2:
					item.pressReady = true;
					item.state = 0;
					if (item.data != null && item.data.Equals("touch"))
					{
						// Draw puts the knob back at the centre from the next frame.
						TouchGame.isTouching = false;
						Win.instance.RelesedKey();
						// direction still holds the last sector from setTouchWay, so the keys
						// released match the ones pressed.
						switch (TouchGame.direction)
						{
						case 0:
							Win.instance.KeyReleased(MCanvas.KEY_RIGHT);
							break;
						case 1:
							Win.instance.KeyReleased(MCanvas.KEY_RIGHT);
							Win.instance.KeyReleased(MCanvas.KEY_DOWN);
							break;
						case 2:
							Win.instance.KeyReleased(MCanvas.KEY_DOWN);
							break;
						case 3:
							Win.instance.KeyReleased(MCanvas.KEY_LEFT);
							Win.instance.KeyReleased(MCanvas.KEY_DOWN);
							break;
						case 4:
							Win.instance.KeyReleased(MCanvas.KEY_LEFT);
							break;
						case 5:
							Win.instance.KeyReleased(MCanvas.KEY_LEFT);
							Win.instance.KeyReleased(MCanvas.KEY_UP);
							break;
						case 6:
							Win.instance.KeyReleased(MCanvas.KEY_UP);
							break;
						case 7:
							Win.instance.KeyReleased(MCanvas.KEY_RIGHT);
							Win.instance.KeyReleased(MCanvas.KEY_UP);
							break;
						}
					}
					// Items 1 to 7 release NUM1, NUM3, NUM7, NUM9, SELECT, ENTER and FIRE, in that
					// order.
					switch (k)
					{
					case 1:
						Win.instance.KeyReleased(MCanvas.KEY_NUM1);
						break;
					case 2:
						Win.instance.KeyReleased(MCanvas.KEY_NUM3);
						break;
					case 3:
						Win.instance.KeyReleased(MCanvas.KEY_NUM7);
						break;
					case 4:
						Win.instance.KeyReleased(MCanvas.KEY_NUM9);
						break;
					case 5:
						Win.instance.KeyReleased(MCanvas.KEY_SELECT);
						break;
					case 6:
						Win.instance.KeyReleased(MCanvas.KEY_ENTER);
						break;
					case 7:
						Win.instance.KeyReleased(MCanvas.KEY_FIRE);
						break;
					}
					break;
				}
			}
		}
	}

	/// <summary>
	/// A tap in gameMode 29 restores modeBeforePause and restarts the background sound with
	/// Start(-1).
	/// </summary>
	public static void PointerPressed(int x, int y)
	{
		TouchGame.touchUIID = TouchGame.GetTouchUIID(x, y, 0);
		TouchGame.TouchLogicKey(TouchGame.touchUIID);
		if (Win.gameMode == 29)
		{
			Win.gameMode = (byte)Win.modeBeforePause;
			if (Sound.bgSound != null)
			{
				Sound.bgSound.Start(-1);
			}
		}
	}

	public static void PointerDragged(int x, int y)
	{
		TouchGame.touchUIID = TouchGame.GetTouchUIID(x, y, 0);
		TouchGame.TouchLogicMove(TouchGame.touchUIID);
	}

	public static void PointerReleased(int x, int y)
	{
	}

	public static void TouchGames(int x, int y)
	{
	}

	/// <summary>
	/// fireHeld is not cleared here, so once TouchLogicMove sets it, it stays set.
	/// </summary>
	public static void ReleaseWay()
	{
		MCanvas.rightHeld = false;
		MCanvas.leftHeld = false;
		MCanvas.downHeld = false;
		MCanvas.upHeld = false;
	}

	public static void TouchGameState(int x, int y)
	{
		// Fallback corner hotspots, 100 pixels square at the bottom-left and bottom-right. Win.aej
		// is never set, so !Win.aej keeps them active whatever the state.
		if (Win.gameMode == -1 || Win.gameMode == 6 || Win.gameMode == 7 || Win.gameMode == 17 || Win.gameMode == 15 || Win.gameMode == 25 || !Win.aej || Info.VInfo.Count != 0)
		{
			int boxSize = 10;
			int cornerSize = 100;
			if (MyUtil.Collision(x - boxSize / 2, y - boxSize / 2, boxSize, boxSize, 0, MCanvas.screenHeight - cornerSize, cornerSize, cornerSize))
			{
				Win.instance.KeyPressed(MCanvas.KEY_SELECT);
				return;
			}
			if (MyUtil.Collision(x - boxSize / 2, y - boxSize / 2, boxSize, boxSize, MCanvas.screenWidth - cornerSize, MCanvas.screenHeight - cornerSize, cornerSize, cornerSize))
			{
				Win.instance.KeyPressed(MCanvas.KEY_ENTER);
			}
		}
	}

	public static void setTouch(int id, bool enabled)
	{
	}

	/// <summary>
	/// Drags are ignored while any of these dialog, message or freeze states is active.
	/// </summary>
	public static void TouchLogicMove(int buttonId)
	{
		if (Win.ࡻ != null || Win.instance.sayList.Count > 0 || Win.instance.aij || Win.isFrozen || Win.instance.ࡩࠕ != null || Win.ࡿࡦ > 0 || Message.messages.Count > 0)
		{
			return;
		}
		// Clearing first leaves exactly one direction, or one diagonal pair, held per drag. Ids 5,
		// 6, 11 and -1 leave every direction cleared.
		TouchGame.ReleaseWay();
		switch (buttonId)
		{
		case 0:
			MCanvas.upHeld = true;
			break;
		case 1:
			MCanvas.downHeld = true;
			break;
		case 2:
			MCanvas.leftHeld = true;
			break;
		case 3:
			MCanvas.rightHeld = true;
			break;
		case 4:
			MCanvas.fireHeld = true;
			break;
		default:
			switch (buttonId)
			{
			case 7:
				MCanvas.upHeld = true;
				MCanvas.leftHeld = true;
				break;
			case 8:
				MCanvas.upHeld = true;
				MCanvas.rightHeld = true;
				break;
			case 9:
				MCanvas.downHeld = true;
				MCanvas.rightHeld = true;
				break;
			case 10:
				MCanvas.downHeld = true;
				MCanvas.leftHeld = true;
				break;
			}
			break;
		}
	}

	/// <summary>
	/// Mirrors TouchLogicMove with key presses: 0 to 3 press NUM2, NUM8, NUM4 and NUM6, and 7 to 10
	/// press two keys each. A miss (-1) only releases the directions.
	/// </summary>
	public static void TouchLogicKey(int buttonId)
	{
		TouchGame.ReleaseWay();
		switch (buttonId)
		{
		case 0:
			Win.instance.KeyPressed(MCanvas.KEY_NUM2);
			break;
		case 1:
			Win.instance.KeyPressed(MCanvas.KEY_NUM8);
			break;
		case 2:
			Win.instance.KeyPressed(MCanvas.KEY_NUM4);
			break;
		case 3:
			Win.instance.KeyPressed(MCanvas.KEY_NUM6);
			break;
		case 4:
			Win.instance.KeyPressed(MCanvas.KEY_NUM5);
			break;
		case 5:
			Win.instance.KeyPressed(MCanvas.KEY_SELECT);
			break;
		case 6:
			Win.instance.KeyPressed(MCanvas.KEY_ENTER);
			break;
		case 7:
			Win.instance.KeyPressed(MCanvas.KEY_NUM4);
			Win.instance.KeyPressed(MCanvas.KEY_NUM2);
			break;
		case 8:
			Win.instance.KeyPressed(MCanvas.KEY_NUM6);
			Win.instance.KeyPressed(MCanvas.KEY_NUM2);
			break;
		case 9:
			Win.instance.KeyPressed(MCanvas.KEY_NUM6);
			Win.instance.KeyPressed(MCanvas.KEY_NUM8);
			break;
		case 10:
			Win.instance.KeyPressed(MCanvas.KEY_NUM4);
			Win.instance.KeyPressed(MCanvas.KEY_NUM8);
			break;
		case 11:
			Win.instance.KeyPressed(MCanvas.KEY_NUM0);
			break;
		}
	}

	/// <summary>
	/// Frame 0 is hit-tested only in plain gameplay: no info messages, no menus, and gameMode 2.
	/// </summary>
	public static bool IsOK()
	{
		return Info.VInfo.Count == 0 && Menu.menus.Count == 0 && Win.gameMode == 2;
	}

	/// <summary>
	/// Returns the index of the last item whose rect overlaps the touch box, so later items win
	/// where rects overlap. Frames other than 0 are tested without the IsOK gate.
	/// </summary>
	public static int GetTouchUIID(int x, int y, int frame)
	{
		int hitId = -1;
		if (frame == 0)
		{
			if (TouchGame.IsOK() && TouchGame.touchUI != null)
			{
				int boxSize = 10;
				for (int i = 0; i < TouchGame.touchUI.frames[frame].menuItems.Count; i++)
				{
					MenuItem menuItem = (MenuItem)TouchGame.touchUI.frames[frame].menuItems[i];
					if (MyUtil.Collision(x - boxSize / 2, y - boxSize / 2, boxSize, boxSize, menuItem.rect.x + TouchGame.touchUI.curPosX, menuItem.rect.y + TouchGame.touchUI.curPosY, menuItem.rect.w, menuItem.rect.h))
					{
						// Item 5 counts as hit only when the Menu.menus stack is empty.
						if (i == 5)
						{
							if (Menu.menus.Count == 0)
							{
								hitId = i;
							}
						}
						else
						{
							hitId = i;
						}
					}
				}
			}
		}
		else if (TouchGame.touchUI != null)
		{
			int boxSize = 10;
			for (int j = 0; j < TouchGame.touchUI.frames[frame].menuItems.Count; j++)
			{
				MenuItem item = (MenuItem)TouchGame.touchUI.frames[frame].menuItems[j];
				if (MyUtil.Collision(x - boxSize / 2, y - boxSize / 2, boxSize, boxSize, item.rect.x + TouchGame.touchUI.curPosX, item.rect.y + TouchGame.touchUI.curPosY, item.rect.w, item.rect.h))
				{
					hitId = j;
				}
			}
		}
		return hitId;
	}

	public static void TruchMain(int x, int y)
	{
		// Frame 4 holds the title menu buttons.
		int touchUIID = TouchGame.GetTouchUIID(x, y, 4);
		if (Win.gameMode == 1 && Win.instance.titleMenu != null && Win.instance.titleMenu.script != null && Menu.menus.Count <= 1 && touchUIID != -1)
		{
			// The hit index becomes 1-based. For example, hit 2 becomes 3: if selectedValue is 3,
			// script 5 starts; otherwise action 3 is set and selected.
			touchUIID++;
			if (Menu.menus.Count > 0)
			{
				Menu menu = (Menu)Menu.menus[0];
				if (touchUIID == menu.script.selectedValue)
				{
					menu.script.StartScript(5);
					return;
				}
				if (touchUIID >= 1 && touchUIID <= 7)
				{
					menu.script.SetAction(touchUIID);
					menu.script.selectedValue = touchUIID;
				}
			}
		}
	}

	public static void KeyTouchUI(int x, int y)
	{
	}
}


}
