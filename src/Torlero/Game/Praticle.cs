/*
 * Drives short map effects and dropped pickups as animated sprites. AddParaticles builds one by
 * type, sets its position and motion, calls Init, and passes it to Win.SpriteAdd. Each frame
 * PraticleUpdate waits out any start delay, calls RunUpdate, counts down lifeCount and calls
 * Reset, which decides per motion mode whether the animation loops or sets finished. Draw both
 * moves the sprite for its motion mode and renders it. Positions are map coordinates and
 * Win.cameraX/cameraY are added only when drawing or testing screen rectangles.
 */
using System;
using System.Collections;

namespace Torlero.Game
{
	public class Praticle:Animation
	{
		internal int posX;
		internal int posY;
		internal int variant;
		internal int lifeCount;
		internal int initValue;
		internal string resourceName;
		/// <summary>
		/// Non-negative values are item ids; negative values are money amounts, which Draw pays out
		/// in motion 6.
		/// </summary>
		internal int itemId;
		internal int tag;
		internal Arm item;
		internal System.Collections.ArrayList trail;
		internal int velocityX;
		internal int velocityY;
		/// <summary>
		/// Height above the ground point, negative while airborne; it is added to the drawn y and
		/// to the motion 4 hit box.
		/// </summary>
		internal int jumpOffset;
		internal int bounceStep = 20;
		internal int riseFrames = 5;
		internal int frameCount;
		internal bool landed;
		internal int delay;
		/// <summary>
		/// Reset counts this down at each animation end; 0 or 1 finishes at the first end, 2 at the
		/// second.
		/// </summary>
		internal int loops;
		internal bool finished;
		internal bool hit;
		internal bool visible;
		internal int motion = -1;
		internal int slot = -1;
		internal int speedX;
		internal int speedY;
		internal int directionX;
		internal int directionY;
		internal int distance;
		
		public Praticle(string name, int action):base()
		{
			item = null;
			resourceName = name;
			InitAni(resourceName + ".png", resourceName + ".act", action);
		}
		
		/// <summary>
		/// motion must be set before this call, because the speeds chosen below depend on it;
		/// AddParaticles sets it first.
		/// </summary>
		public void  Init(int value)
		{
			playType = 1;
			finished = false;
			visible = true;
			curFrame = 0;
			initValue = value;
			itemId = value;
			int spread;
			switch (value)
			{
				
				// Value -1 picks action 0 for variant 3 and action 1 for every other variant.
				case -1: 
					if (variant == 3)
					{
						SetAction(0);
					}
					else
					{
						SetAction(1);
					}
					break;
				
				default: 
					SetAction(value);
					break;
				
			}
			switch (motion)
			{
				
				case 0: 
				case 1: 
					// Motions 0 and 1 get a random diagonal step that Draw adds every frame.
					speedX = Win.GetRandom(7, 14);
					speedY = Win.GetRandom(9, 15);
					break;
				
				case 2: 
					speedX = 5;
					speedY = 5;
					// Motion 2 starts at 5 px per frame on each axis with a random sign for each
					// axis.
					if (Win.GetRandom(0, 100) > 50)
					{
						directionX = - 1;
					}
					else
					{
						directionX = 1;
					}
					if (Win.GetRandom(0, 100) > 50)
					{
						directionY = - 1;
					}
					else
					{
						directionY = 1;
					}
					break;
				
				case 5: 
					speedY = - 5;
					break;
				
				case 6: 
					spread = 4;
					// Motion 6 gets a random velocity from Win.GetRandom(-4, 4) on each axis.
					velocityX = Win.GetRandom(- spread, spread);
					velocityY = Win.GetRandom(- spread, spread);
					break;
				
			}
		}
		
		public void  PraticleUpdate()
		{
			// While delay is positive the sprite stays hidden and does not animate. With delay 2,
			// the first call hides it and leaves 1, the second reaches 0, shows it and returns,
			// and the third runs normally.
			if (delay <= 0)
			{
				RunUpdate();
			}
			else
			{
				visible = false;
				delay--;
				if (delay <= 0)
				{
					visible = true;
				}
				return ;
			}
			// lifeCount is lowered before Reset, so Reset sees the value after this frame.
			lifeCount--;
			Reset();
		}
		
		public override void  Reset()
		{
			// Only acts once the frame index has run past the last frame.
			if (curFrame >= totalFrame)
			{
				switch (motion)
				{
					
					case 0: 
					case 1: 
						// Motions 0 and 1 rewind and keep looping while lifeCount is positive,
						// then fall through to the loops count.
						curFrame = 0;
						if (lifeCount > 0)
						{
							return ;
						}
						break;
					
					case 2: 
					// These modes always rewind and never finish here; motion 4 ends through its
					// trail instead.
					case 3: 
					case 4: 
					case 6: 
					case 7: 
						curFrame = 0;
						return ;
					
					case 8: 
						curFrame = 0;
						break;
					
					case 9: 
						// Motion 9 replays only its last three frames at each end until loops runs
						// out.
						curFrame = totalFrame - 3;
						break;
					
					default: 
						// Any other mode holds on the end frame.
						curFrame = totalFrame;
						break;
					
				}
				if (loops > 0)
				{
					loops--;
				}
				if (loops <= 0)
				{
					finished = true;
				}
			}
		}
		
		/// <summary>
		/// Spawns one effect by type at a map point; type 0 and unknown types spawn nothing.
		/// </summary>
		public static void  AddParaticles(int type, int x, int y, int variant)
		{
			Praticle praticle = null;
			switch (type)
			{
				
				case 0: 
					break;
				
				case 1: 
					praticle = new Praticle("/cz", 0);
					praticle.posX = x;
					praticle.posY = y;
					// Init gives motion 5 a speedY of -5, so the halving branch in Draw does not
					// apply and it rises 5 px per frame.
					praticle.motion = 5;
					praticle.Init(1);
					praticle.drawLayer = 1;
					Win.SpriteAdd(praticle);
					break;
				
				case 2: 
					praticle = new Praticle("/cz", 0);
					praticle.posX = x;
					// Types 2 and 3 spawn the same effect as type 1, raised 20 and 50 px, with
					// actions 2 and 0.
					praticle.posY = y - 20;
					praticle.motion = 5;
					praticle.Init(2);
					praticle.drawLayer = 1;
					Win.SpriteAdd(praticle);
					break;
				
				case 3: 
					praticle = new Praticle("/cz", 0);
					praticle.posX = x;
					praticle.posY = y - 50;
					praticle.motion = 5;
					praticle.Init(0);
					praticle.drawLayer = 1;
					Win.SpriteAdd(praticle);
					break;
				
				case 4: 
					praticle = new Praticle("/sji", 0);
					praticle.posX = x;
					praticle.posY = y;
					praticle.Init(16);
					praticle.drawLayer = 1;
					praticle.drawLayer = 1;
					Win.SpriteAdd(praticle);
					break;
				
				case 5: 
					praticle = new Praticle("/lizi", 0);
					praticle.posX = x;
					praticle.posY = y;
					praticle.motion = 2;
					praticle.drawLayer = 1;
					praticle.Init(0);
					Win.SpriteAdd(praticle);
					break;
				
				// Type 6 passes the caller's variant into Init(-1), which picks the action from
				// it, and leaves drawLayer at its default.
				case 6: 
					praticle = new Praticle("/sji", 0);
					praticle.posX = x;
					praticle.posY = y;
					praticle.variant = variant;
					praticle.Init(-1);
					Win.SpriteAdd(praticle);
					break;
				
				case 7: 
					praticle = new Praticle("/sji", 0);
					praticle.posX = x;
					praticle.posY = y;
					praticle.variant = variant;
					praticle.Init(0);
					praticle.drawLayer = 1;
					Win.SpriteAdd(praticle);
					break;
				
				case 8: 
					praticle = new Praticle("/lizi", 0);
					praticle.posX = x;
					praticle.posY = y - 5;
					praticle.Init(3);
					praticle.drawLayer = 1;
					Win.SpriteAdd(praticle);
					break;
				
				case 9: 
					praticle = new Praticle("/lizi", 0);
					praticle.posX = x;
					praticle.posY = y;
					praticle.drawLayer = 1;
					praticle.Init(1);
					Win.SpriteAdd(praticle);
					break;
				
			}
		}
		
		public override void  Draw(GraphicsJava g)
		{
			// Movement is applied here, so every Draw call is one frame of motion.
			switch (motion)
			{
				
				case 0: 
					posX += speedX;
					posY += speedY;
					break;
				
				case 1: 
					posX -= speedX;
					posY += speedY;
					break;
				
				case 2: 
					posX += speedX * directionX;
					distance += speedX;
					posY += speedY * directionY;
					// distance grows by 5 per frame, so after the fifth frame (25 > 20) the X
					// direction flips and motion 3 begins; motion 3 runs another five frames
					// before motion 4.
					if (distance > 20)
					{
						if (directionX == 1)
						{
							directionX = - 1;
						}
						else
						{
							directionX = 1;
						}
						distance = 0;
						motion = 3;
					}
					break;
				
				case 3: 
					posX += speedX * directionX;
					distance += speedX;
					posY += speedY * directionY;
					if (distance > 20)
					{
						distance = 0;
						motion = 4;
					}
					break;
				
				case 4: 
					// In motion 4, speedX is the homing step length and grows by 2 each frame.
					// speedY is the height above the player's feet that it aims at.
					speedX += 2;
					if (speedY > 0)
					{
						speedY -= 3;
					}
					if (trail == null)
					{
						// On the first motion 4 frame the aim point is set 150 px above the
						// player; lowering it by 3 per frame brings it down to the player after 50
						// frames.
						speedY = 150;
						trail = new System.Collections.ArrayList();
					}
					if (trail != null && !hit && speedX <= 100)
					{
						// Moves speedX px straight toward the aim point and records each position
						// with its angle, so the trail is drawn along the path.
						double angle = MyUtil.getAngle(new Point(posX, posY), new Point(Win.player.worldX, Win.player.worldY - speedY));
						Point next = MyUtil.getPointAtAngle(posX, posY, speedX, angle);
						posX = next.x;
						posY = next.y;
						next.Angle = (short) (angle);
						trail.Add(next);
					}
					// The trail keeps at most 10 points. After a hit, or once speedX passes 100
					// (about 47 frames after motion 4 starts at 5), it drops one point per frame
					// and finishes when empty.
					if (trail.Count > 10 || (hit && trail.Count > 0 || speedX > 100))
					{
						if (trail.Count <= 0)
						{
							finished = true;
						}
						else
						{
							trail.RemoveAt(0);
						}
					}
					// Tests a 10x10 box against the player's body rectangle. The first contact
					// raises Win.soulCount, spawns a spark on the player's body and stops further
					// homing.
					if (Win.Collision(posX, posY + jumpOffset, 10, 10, Win.player.worldX - Win.player.xBody / 2, Win.player.worldY + Win.player.height - Win.player.yBody, Win.player.xBody, Win.player.yBody) && !hit)
					{
						hit = true;
						Win.soulCount++;
						Praticle spark = new Praticle("/lizi", 0);
						spark.posX = Win.player.worldX + 10;
						spark.posY = Win.player.worldY + Win.player.height - Win.player.yBody + Win.GetRandom(0, Win.player.yBody);
						spark.drawLayer = 1;
						spark.Init(1);
						Win.SpriteAdd(spark);
					}
					break;
				
				case 5: 
					posY += speedY;
					if (speedY > 0)
					{
						speedY /= 2;
					}
					break;
				
				case 6: 
					// Until it lands, the pickup slides by its velocity and bounces when
					// Win.CheckNpcMove refuses the move. Direction codes 2/3 are used for X and
					// 0/1 for Y, and the blocked axis has its sign reversed.
					if (!landed)
					{
						posX += velocityX;
						posY += velocityY;
						if (velocityX > 0)
						{
							if (!Win.CheckNpcMove(posX, posY, Win.Abs(velocityX), 2))
							{
								velocityX = - velocityX;
							}
						}
						else if (!Win.CheckNpcMove(posX, posY, Win.Abs(velocityX), 3))
						{
							velocityX = Win.Abs(velocityX);
						}
						if (velocityY > 0)
						{
							if (!Win.CheckNpcMove(posX, posY, Win.Abs(velocityY), 0))
							{
								velocityY = - velocityY;
							}
						}
						else if (!Win.CheckNpcMove(posX, posY, Win.Abs(velocityY), 1))
						{
							velocityY = Win.Abs(velocityY);
						}
						frameCount++;
						// For the first riseFrames - 1 frames the pickup rises by a halving step, for
						// example 20, 10, 5, 2; after that it falls by a doubling step until
						// jumpOffset reaches zero or goes above it.
						if (frameCount < riseFrames)
						{
							jumpOffset -= bounceStep;
							if (bounceStep >= 2)
							{
								bounceStep /= 2;
							}
						}
						else
						{
							jumpOffset += bounceStep;
							bounceStep *= 2;
						}
					}
					// With bounceStep 20 and riseFrames 5, jumpOffset goes -20, -30, -35, -37,
					// then -36, -34, -30, -22, -6, +26, so it lands on the tenth moving frame.
					if (jumpOffset >= 0)
					{
						jumpOffset = 0;
						landed = true;
						// Item and player rectangles are built in screen space by adding the
						// camera. The player point sits 10 px above the feet.
						Rection rect = GetLoact(0);
						int itemX = rect.x + Win.cameraX + posX;
						int itemY = rect.y + Win.cameraY + posY;
						int itemWidth = rect.w;
						int itemHeight = rect.h;
						int playerX = Win.player.worldX + Win.cameraX;
						int playerY = Win.player.worldY + Win.player.height + Win.cameraY - 10;
						int playerWidth = 16;
						int playerHeight = 16;
						int attractRange = 50;
						// Within 50 px on both axes, money is always pulled in. Items are pulled
						// in only while the goods store has room; otherwise a full-store message
						// is queued, but only when no other message is waiting.
						if (Win.Abs(playerX - itemX) < attractRange && Win.Abs(playerY - itemY) < attractRange)
						{
							bool attract = false;
							if (itemId >= 0)
							{
								if (!Arm.IsGoodsFull())
								{
									attract = true;
								}
								else if (SoftMessage.msgBuff.Count == 0)
								{
									SoftMessage.AddMessage(new SoftMessage("空间已满", 10, - 1));
								}
							}
							else
							{
								attract = true;
							}
							if (attract)
							{
								// The 2 px dead zone stops the pickup from jittering around the
								// player point once it is close.
								if (itemX < playerX - 2)
								{
									posX += 2;
								}
								if (itemX > playerX + 2)
								{
									posX -= 2;
								}
								if (itemY < playerY - 2)
								{
									posY += 2;
								}
								if (itemY > playerY + 2)
								{
									posY -= 2;
								}
							}
						}
						// Touching the 16x16 player box collects the pickup. Items go through
						// Arm.AddGoods and show a message coloured by quality, and negative ids
						// pay money.
						if (Win.Collision(itemX, itemY, itemWidth, itemHeight, playerX, playerY, playerWidth, playerHeight))
						{
							if (itemId >= 0)
							{
								if (!Arm.IsGoodsFull())
								{
									Arm.AddGoods(item);
									int color = 0;
									// The colour slot is 18 plus the item quality, and it falls
									// back to colour 0 when outside ColorFont.fontColors.
									int colorIndex = 18 + item.quality;
									if (colorIndex >= 0 && colorIndex < ColorFont.fontColors.Length)
									{
										color = ColorFont.fontColors[colorIndex];
									}
									MinMessage.AddMessage("获得 [" + Arm.armData.GetString(0, itemId) + "]", color);
									Sound.PlaySound("呼");
								}
							}
							else
							{
								// Money amount is the absolute value of itemId; Arm.moneyBonus is added on
								// top as a bonus.
								Win.money += Win.Abs(itemId);
								System.String bonus = System.String.Empty;
								// For itemId -30 and moneyBonus 5, money rises by 35 and the
								// message shows 30 followed by +5.
								if (Arm.moneyBonus > 0)
								{
									Win.money += Arm.moneyBonus;
									bonus = "+" + Arm.moneyBonus;
								}
								MinMessage.AddMessage("获得金钱 " + Win.Abs(itemId) + bonus);
							}
							// Motion -1 stops all movement and sends Reset to its default case, so
							// the sprite finishes at its next animation end. Returning here skips
							// drawing this frame.
							motion = - 1;
							Win.AddAttackNum(1, posX + Win.cameraX, posY + Win.cameraY - 5, 0, 3, 2, 0);
							return ;
						}
					}
					break;
				
				case 7: 
					break;
				
				case 8: 
					posX = Win.player.worldX;
					posY = Win.player.worldY;
					break;
				
				case 9: 
					posX += velocityX;
					break;
				
				case 10: 
					posX -= velocityX;
					break;
				
			}
			if (visible)
			{
				if (motion == 6)
				{
					// A pickup draws a narrowed shadow on the ground point, while the icon is
					// lifted by jumpOffset.
					if (Win.shadowAni != null)
					{
						Win.shadowAni.widthAdd = - 100;
						Win.shadowAni.DrawAnimation(g, posX + Win.cameraX, posY + Win.cameraY, 0, 0);
					}
					int module = 0;
					if (itemId >= 0)
					{
						if (item == null)
						{
							// The Arm is created on first draw and reused afterwards, including by
							// Arm.AddGoods on pickup.
							item = new Arm(itemId);
						}
						module = item.iconId;
					}
					else
					{
						module = Win.moneyIconModule;
					}
					// Negative or too large icon indexes fall back to module 0.
					if (module < 0 || module > rects.Length)
					{
						module = 0;
					}
					// While airborne the icon cycles through 8 frames from Win.frameCount; on the
					// ground it shows frame 0.
					if (jumpOffset < 0)
					{
						DrawModule(g, posX + Win.cameraX - 20, posY + Win.cameraY + jumpOffset - 30, module, Win.frameCount % 8);
					}
					else
					{
						DrawModule(g, posX + Win.cameraX - 20, posY + Win.cameraY + jumpOffset - 30, module, 0);
					}
				}
				else if (trail != null)
				{
					// Later trail points are drawn with a larger opacity value, 10 + i*12.
					for (int i = 0; i < trail.Count; i++)
					{
						// Each point is drawn with the angle it was recorded with, and later
						// points are more opaque (i = 0 gives 10, i = 9 gives 118).
						Point point = (Point) trail[i];
						opacity = 10 + i * 12;
						rotateAngle = point.Angle;
						Draw(g, point.x + Win.cameraX, point.y + Win.cameraY + jumpOffset);
					}
				}
				else
				{
					Draw(g, posX + Win.cameraX, posY + Win.cameraY + jumpOffset);
				}
			}
		}
	}
}
