using System;
using System.Collections;

namespace Torlero.Game
{
	/// <summary>
	/// Combat: damage, floating numbers, death and drops, experience, the play keys, the enemies'
	/// attacks, screen shake; skills: cooldowns and the skill menu (run by ItemMenu).
	/// </summary>
	public partial class Win
	{
		/// <summary>
		/// Floating numbers and marks: {kind, x, y, value, sub, style, extra, age}.
		/// </summary>
		public static ArrayList attackNums = new ArrayList();
		public static int shakeX, shakeY, shakeTime, shakeDX, shakeDY, shakeCameraX, shakeCameraY;

		public static int GetAttack1(int atk, int def)
		{
			return GetMax(1, atk - def / 2);
		}

		public static int GetAttack2(int atk, int def)
		{
			return GetMax(1, atk - def / 3);
		}

		public static void AddAttackNum(int kind, int x, int y, int value, int sub, int style, int extra)
		{
			attackNums.Add(new int[] { kind, x, y, value, sub, style, extra, 0 });
		}

		/// <summary>
		/// The rage gauge (0-100, touch item 11 or key 0 spends it): a hit given or taken adds 10.
		/// </summary>
		public static void PowerGet(int n)
		{
			rage = GetMin(100, rage + n * 10);
		}

		public static void ScreenShakes(int x, int y)
		{
			shakeX = x;
			shakeY = y;
			shakeTime = 6;
		}

		/// <summary>
		/// Called on every hit that leaves hp at 0: the first one starts the death fall (UpdateFall
		/// then removes it, counts the kill and spills its souls), pays experience and drops money
		/// and maybe an item. The hero's own fall is in Plays.Updata.
		/// </summary>
		public void KillNpc(Plays p)
		{
			if (p.isDead || p.type == Plays.TypeRole)
			{
				return;
			}
			p.isDead = true;
			if (p.height == 0)
			{
				p.height = -10;
			}
			p.liftSpeed = 16;
			p.liftTime = 0;
			p.liftLength = 3;
			p.fallLength = 10;
			p.state = 4;
			if (p.type != Plays.TypeEnemy)
			{
				return;
			}
			MissionKill(p.roleId);
			int lv = GetMax(1, p.level);
			player.exp += lv * 10;
			MinMessage.AddMessage("经验 +" + lv * 10, 0xffff00);
			AddDrop(p, -GetRandom(lv * 5, lv * 10 + 1));
			int[] ids = Arm.GetArmListLevel(0, lv, 5, 0);
			if (ids.Length > 0 && GetRandom(0, 100) < 50)
			{
				AddDrop(p, ids[GetRandom(0, ids.Length)]);
			}
		}

		/// <summary>
		/// A pick-up (Praticle motion 6): id >= 0 an item row, below 0 that much money.
		/// </summary>
		public static void AddDrop(Plays p, int id)
		{
			Praticle d = new Praticle("/sji", 0);
			d.posX = p.worldX;
			d.posY = p.worldY;
			d.motion = 6;
			d.Init(0);
			d.itemId = id;
			SpriteAdd(d);
		}

		/// <summary>
		/// Experience is spent level by level (Exp: the experience the next level needs).
		/// </summary>
		public static void LevelUp()
		{
			while (player.exp >= Exp.GetNextExp(player.level))
			{
				player.exp -= Exp.GetNextExp(player.level);
				player.level++;
				player.hp = player.maxHp;
				player.mp = player.maxMp;
				SoftMessage.AddMessage("升级！等级" + player.level);
			}
		}

		public static bool IsRoleAttack()
		{
			return player != null && !player.isDead && player.hp > 0 && !player.isActing && player.state < 2;
		}

		/// <summary>
		/// A skill needs its entry (spAct) in the hero's script.
		/// </summary>
		public static bool roleIsReAct(int useType)
		{
			return player.scriptText != null && GetEntryLine(player.scriptText, useType) > 0;
		}

		/// <summary>
		/// The hero attacks with attack-table row 0; enemies use row 1, bosses (subType 1) row 5.
		/// </summary>
		public static void RoleAttack()
		{
			if (IsRoleAttack() && player.IsAttack())
			{
				player.SetAction(7, -1, 0);
			}
		}

		/// <summary>
		/// Play keys: 5 and J (53) attack, 1/3/7/9 use quick slots 0-3 (as touch items 1-4), 0 (48)
		/// spends a full rage gauge (as touch item 11), X (120) opens the skill menu, Z (122) the bag.
		/// </summary>
		public static void KeyFight(int key, bool down)
		{
			if (!down)
			{
				return;
			}
			switch (key)
			{
			case MCanvas.KEY_FIRE:
			case MCanvas.KEY_NUM5:
				RoleAttack();
				break;
			case MCanvas.KEY_NUM1:
			case MCanvas.KEY_NUM3:
			case MCanvas.KEY_NUM7:
			case MCanvas.KEY_NUM9:
				SetKey.UseSetKey("1379".IndexOf((char)key));
				break;
			case MCanvas.KEY_NUM0:
				if (rage >= 100 && player.rageLock == 0)
				{
					GameToMsg(6);
				}
				break;
			case 120:
				OpenSkillMenu();
				break;
			case 122:
				OpenBag();
				break;
			}
		}

		/// <summary>
		/// Enemies walk up to the hero and hit when in reach and their coolDown is over.
		/// </summary>
		static void NpcAI(Plays p)
		{
			if (p.type != Plays.TypeEnemy || p.isDead || p.isActing || p.scriptRunState != 0 || p.state > 1 || !p.isActive || !p.IsAIRun() || !p.IsUpdata() || player.isDead)
			{
				return;
			}
			int dx = player.worldX - p.worldX, dy = player.worldY - p.worldY;
			p.dir = dx < 0 ? 3 : 2;
			p.GetCurrentDir();
			p.state = 0;
			if (Abs(dx) <= p.aiSight && Abs(dy) <= 8)
			{
				if (p.coolDown == 0 && p.IsAttack())
				{
					p.SetAction(7, -1, p.subType == 1 ? 5 : 1);
					p.coolDown = p.aiDelay * 6;
				}
			}
			else if (Abs(dx) < 400 && p.IsMove())
			{
				p.state = 1;
				if (Abs(dx) > p.aiRange)
				{
					p.Move(dx < 0 ? 2 : 3, p.GetSpeed());
				}
				if (dy != 0)
				{
					p.Move(dy < 0 ? 0 : 1, GetMin(Abs(dy), p.GetSpeed()));
				}
			}
		}

		/// <summary>
		/// Per frame in play: hit pauses, the end of an attack without a running script, enemy AI,
		/// skill cooldowns, the combo timer, floating numbers, the shake, and levels.
		/// </summary>
		public static void RunFight()
		{
			for (int i = 0; i < animations.Count; i++)
			{
				Plays p = animations[i] as Plays;
				if (p == null)
				{
					continue;
				}
				if (p.hitPause > 0)
				{
					p.hitPause--;
				}
				if (p.hitStop > 0)
				{
					p.hitStop--;
				}
				if (p.type <= 1 && p.isActing && p.scriptRunState == 0 && !p.isHeld && !p.isHolding && p.hp > 0 && p.curFrame >= p.totalFrame - 1)
				{
					p.ResetAttackParam();
					p.state = 0;
				}
				NpcAI(p);
			}
			for (int i = 0; Skill.CD != null && i < Skill.CD.Length; i++)
			{
				if (Skill.CD[i] > 0)
				{
					Skill.CD[i]--;
				}
			}
			if (comboTime > 0 && --comboTime == 0)
			{
				comboCount = 0;
			}
			for (int i = attackNums.Count - 1; i >= 0; i--)
			{
				if (++((int[])attackNums[i])[7] > 15)
				{
					attackNums.RemoveAt(i);
				}
			}
			// The last shake is taken back unless SetCamera has moved the view since.
			int bx = cameraX == shakeCameraX ? cameraX - shakeDX : cameraX, by = cameraY == shakeCameraY ? cameraY - shakeDY : cameraY;
			shakeDX = shakeDY = 0;
			if (shakeTime > 0)
			{
				shakeTime--;
				shakeDX = shakeTime % 2 == 0 ? shakeX : -shakeX;
				shakeDY = shakeTime % 2 == 0 ? shakeY : -shakeY;
			}
			cameraX = shakeCameraX = bx + shakeDX;
			cameraY = shakeCameraY = by + shakeDY;
			LevelUp();
		}

		/// <summary>
		/// Numbers use the digit fonts NumImage[style]; marks (kind 1) are cell sub of the strip
		/// NumImage[5 + style]; the combo count shows while its timer runs.
		/// </summary>
		public static void PaintFight(GraphicsJava g)
		{
			for (int i = 0; i < attackNums.Count; i++)
			{
				int[] n = (int[])attackNums[i];
				if (n[0] == 0)
				{
					DrawImageNum(g, "" + n[3], n[1], n[2] - n[7] * 2, n[5]);
				}
				else
				{
					DrawImageNum(g, "" + n[4], n[1], n[2] - n[7], n[5] + 5);
				}
			}
			if (comboCount > 1)
			{
				DrawImageNum(g, "" + comboCount, 640, 120, 4);
			}
		}

		/// <summary>
		/// The skill menu lists the hero's skills (its occupation's ten rows, up to its level) and
		/// the bag; a slot item takes the selection.
		/// </summary>
		public static void OpenSkillMenu()
		{
			if (Menu.menus.Count > 0)
			{
				return;
			}
			MENU_BUY.Clear();
			for (int i = Torlero.Game.RoleData.selectedRole * 10; i < Torlero.Game.RoleData.selectedRole * 10 + 10 && i < Skill.skillNumber; i++)
			{
				if (Skill.skillData.GetValue(i, 1) <= player.level)
				{
					MENU_BUY.Add(new Skill(i));
				}
			}
			OpenItemMenu("skill", "skill", 1);
		}

		/// <summary>
		/// The skill menu's 升级: one level of the selected skill for a skill point and its
		/// getPrice(), up to its maxLevel.
		/// </summary>
		static void LearnSkill()
		{
			if (itemSide != 1 || Menu.iconIndex >= MENU_BUY.Count)
			{
				return;
			}
			Skill s = (Skill)MENU_BUY[Menu.iconIndex];
			if (Skill.useSkillCD[s.indexOfIni] >= s.maxLevel)
			{
				ShowMessage("已满级");
				return;
			}
			if (Skill.SKILL_POINT < 1)
			{
				ShowMessage("技能点不足");
				return;
			}
			if (money < s.getPrice())
			{
				ShowMessage("金钱不足");
				return;
			}
			money -= s.getPrice();
			Skill.SKILL_POINT--;
			Skill.useSkillCD[s.indexOfIni]++;
			ShowMessage(s.strName + " LV" + Skill.useSkillCD[s.indexOfIni]);
		}

		/// <summary>
		/// Script command 048: 0 (the HUD button) opens the skill menu, other keys are ItemMenu's.
		/// </summary>
		public static void SkillMenu(Plays owner, int key)
		{
			if (key == 0)
			{
				OpenSkillMenu();
			}
			else
			{
				ItemMenu(owner, key);
			}
		}
	}
}
