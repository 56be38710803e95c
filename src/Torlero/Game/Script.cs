/*
 * Keeps the current map's zones in a static list. AddScript also places door markers for door and
 * exit zones. ScriptChick runs trigger and event zones by loading their .ms script file on every
 * call. Door and exit zones fire only after the player stands still inside them for waitFrames
 * checks, and Draw shows that wait as a bar. Zone areas are compared with player positions after
 * adding the camera offset.
 */
using System;
using System.Collections;

namespace Torlero.Game
{
	public class Script
	{
		internal const int TypeDoor = 0;
		internal const int TypeExit = 1;
		internal const int TypeTrigger = 2;
		internal const int TypeEvent = 3;
		internal static Plays owner;
		internal int id;
		internal int type;
		internal int areaX;
		internal int areaY;
		internal int areaWidth;
		internal int areaHeight;
		internal Rection rect;
		internal System.String name;
		internal bool triggered;
		internal int waitFrames = 20;
		internal int waitCount = 0;
		internal int lastX;
		internal int lastY;
		internal static bool locked;
		public Script()
		{
		}
		public Script(int type, int x, int y, int width, int height, System.String name)
		{
			this.type = type;
			areaX = x;
			areaY = y;
			areaWidth = width;
			areaHeight = height;
			this.name = name;
			rect = new Rection(x, y, width, height);
		}
		internal static ArrayList scripts = new ArrayList();
		public static void AddScript(Script script)
		{
			switch (script.type)
			{
				
				case TypeDoor: 
					// Door and exit markers go at the centre of the zone, using integer halves of
					// its size.
					Win.AddDoor(script.areaX + script.areaWidth / 2, script.areaY + script.areaHeight / 2, script.type);
					break;
				
				case TypeExit: 
					Win.AddDoor(script.areaX + script.areaWidth / 2, script.areaY + script.areaHeight / 2, script.type);
					break;
				
			}
			scripts.Add(script);
		}
		public static void  Remove()
		{
			scripts.Clear();
		}
		public static int GetTypeScriptNum(int type)
		{
			int count = 0;
			for (int i = 0; i < scripts.Count; i++)
			{
				Script script = (Script) scripts[i];
				if (script.type == type)
				{
					count++;
				}
			}
			return count;
		}
		public static void  ScriptChick(int type)
		{
			ScriptChick(type, type);
		}
		/// <summary>
		/// Each matched script is handled by its own type, so otherType may name a zone of another
		/// kind.
		/// </summary>
		public static void  ScriptChick(int type, int otherType)
		{
			for (int i = 0; i < scripts.Count; i++)
			{
				Script script = (Script) scripts[i];
				if (script.type == type || script.type == otherType)
				{
					int mapX = Win.player.GetMapX();
					int mapY = Win.player.GetMapY();
					int margin, left, top, width, height;
					switch (script.type)
					{
						
						case TypeTrigger: 
						case TypeEvent: 
							// Trigger and event zones load their script whenever this is called
							// with their type, without any overlap test.
							Win.LoadScript(Win.scriptPath + "/" + script.name + ".ms");
							continue;
						
						case TypeDoor: 
							break;
						
						case TypeExit: 
							break;
						
						default: 
							continue;
						
					}
					// Type-0 doors stay inactive while Win.doorDelay is positive, which matches the skip
					// in Draw.
					if (script.type == TypeDoor && Win.doorDelay > 0)
					{
						continue;
					}
					// The zone is grown by 10 px on each side and tested against a 20x20 box
					// starting at the player's map point.
					margin = 10;
					left = Win.cameraX + script.areaX - margin;
					top = Win.cameraY + script.areaY - margin;
					width = script.areaWidth + margin * 2;
					height = script.areaHeight + margin * 2;
					if (Win.Collision(left, top, width, height, mapX - margin, mapY, margin * 2, margin * 2))
					{
						if (!script.triggered)
						{
							// The wait grows only while the player's position is unchanged and
							// curCycleID is 0 or 1. Any movement resets it, and other cycles leave
							// it as it is.
							if (Win.player.curCycleID == 0 || Win.player.curCycleID == 1)
							{
								if (script.lastX == mapX && script.lastY == mapY)
								{
									script.waitCount++;
								}
								else
								{
									script.waitCount = 0;
								}
							}
							script.lastX = mapX;
							script.lastY = mapY;
							// With waitFrames 20, twenty still checks trigger the zone. The script
							// loads only when no temporary scripts are queued, gameMode is 2 and
							// the player height is 0; otherwise the zone is marked triggered
							// without loading.
							if (script.waitCount >= script.waitFrames)
							{
								script.waitCount = script.waitFrames;
								script.triggered = true;
								if (Win.TempScritps != null && Win.TempScritps.Count == 0 && Win.gameMode == 2 && Win.player.height == 0)
								{
									Win.Script_LoadScript("/" + script.name + ".ms");
									continue;
								}
							}
						}
					}
					else
					{
						script.waitCount = 0;
					}
					// A triggered zone re-arms only after the player's 14x8 box leaves the zone
					// shrunk by 3 px per side horizontally and 6 px vertically, so the player has
					// to step out to fire it again.
					if (script.triggered && !Win.Collision(Win.cameraX + script.areaX + 3, Win.cameraY + script.areaY + 6, script.areaWidth - 6, script.areaHeight - 12, mapX - 7, mapY - 4, 14, 8))
					{
						script.triggered = false;
					}
				}
			}
		}
		public static bool isCollScript(int x, int y)
		{
			for (int i = 0; i < scripts.Count; i++)
			{
				Script script = (Script) scripts[i];
				// Returns false when the point lies inside any zone named coll, and true
				// otherwise, including when there are no zones.
				if (script.name.Equals("coll"))
				{
					if (Win.Collision(Win.cameraX + script.areaX, Win.cameraY + script.areaY, script.areaWidth, script.areaHeight, x, y, 1, 1))
					{
						return false;
					}
				}
			}
			return true;
		}
		
		public static void  Draw(GraphicsJava g, int offsetX, int offsetY)
		{
			for (int i = 0; i < scripts.Count; i++)
			{
				Script script = (Script) scripts[i];
				switch (script.type)
				{
					
					case TypeTrigger: 
					case TypeEvent: 
						continue;
					
					case TypeDoor: 
						break;
					
					case TypeExit: 
						break;
					
					default: 
						continue;
					
				}
				if (script.type == TypeDoor && Win.doorDelay > 0)
				{
					continue;
				}
				// Only zones with a wait in progress draw a bar, 180 px above their centre, filled
				// with waitCount out of waitFrames - 1.
				if (script.waitCount > 0)
				{
					int drawX = script.areaX + offsetX + script.areaWidth / 2;
					int drawY = script.areaY + offsetY + script.areaHeight / 2;
					script.drawMinHp(g, drawX, drawY - 180, 11, script.waitCount, script.waitFrames - 1, - 1, null);
				}
			}
		}
		public void  drawMinHp(GraphicsJava g, int x, int y, int module, int value, int max, int color, Rection area)
		{
			int offsetX = - 38;
			int offsetY = - 9;
			if (Win.hpBarAni != null)
			{
				Win.hpBarAni.DrawAnimation(g, x, y, 1, 0);
				// Without an explicit area, the fill area is the module's rectangle at offset
				// (-38, -9). Nothing is drawn while hpBarAni is null.
				if (area == null)
				{
					area = new Rection(offsetX, offsetY, Win.hpBarAni.rects[module].w, Win.hpBarAni.rects[module].h);
				}
				MenuItem.drawLoads(g, x + offsetX, y + offsetY, value, max, Win.hpBarAni, module, 0, area, color);
			}
		}
		public static Point GetInScriptXY(int type)
		{
			int minDistance = 99999;
			int pointX = 0;
			int pointY = 0;
			for (int i = 0; i < scripts.Count; i++)
			{
				Script script = (Script) scripts[i];
				// Picks the zone of the given type whose left edge is nearest the player
				// horizontally, and the first one wins ties. It returns that zone's centre plus
				// the camera, or null when none matches.
				int distance = Win.Abs(script.areaX - Win.player.worldX);
				if (distance < minDistance && type == script.type)
				{
					minDistance = distance;
					pointX = script.areaX + script.areaWidth / 2 + Win.cameraX;
					pointY = script.areaY + script.areaHeight / 2 + Win.cameraY;
				}
			}
			if (minDistance == 99999)
			{
				return null;
			}
			return new Point(pointX, pointY);
		}
	}
}
