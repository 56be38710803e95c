/*
 * Keeps a fixed array of shortcut slots, each holding either an item or a skill, and keeps both
 * sides in step: an item records its slot in arm.setKeyIndex, and a skill records it in
 * iSetKeyIndex and in Skill.SKILL_KEY at its table row. SetKeys places or toggles an entry after
 * clearing the slot's previous occupant. Reset and the loop in the skill overload drop stale
 * duplicates. Draw paints one slot per call and empties item slots whose count falls to zero, and
 * UseSetKey maps a pressed key into the displayed half of the bar before using the entry.
 */
using System;

namespace Torlero.Game
{
	/// <summary>
	/// 设置使用的键
	/// </summary>
	public class SetKey
	{
		/// <summary>
		/// Values of bSort: USE_GOODS means the entry's arm is set, USE_SKILL means its skill is
		/// set.
		/// </summary>
		internal const int USE_GOODS = 0;
		internal const int USE_SKILL = 1;

		/// <summary>
		/// 设置快捷物品栏长度
		/// </summary>
		internal static int SET_KEY_LEN = 12;

		/// <summary>
		/// 所有物品放置栏
		/// </summary>
		internal static SetKey[] SetKeyList = new SetKey[SET_KEY_LEN];

		/// <summary>
		/// 屏暗或打开，自定义快捷按钮栏
		/// </summary>
		internal static int nowDisplayShortCutIndex = 0;

		/// <summary>
		/// 类型，道具还是技能
		/// </summary>
		internal int bSort;

		/// <summary>
		/// 当bSort为0时表示道具
		/// </summary>
		internal Arm arm;

		/// <summary>
		/// 当bSort为1时表示技能
		/// </summary>
		internal Skill skill;

		/// <summary>
		/// 清除 key 索引位置的物品
		/// </summary>
		/// <param name="key"></param>
		public static void  ResetID(int key)
		{
			if (MyUtil.IsArrayOut(key, SetKeyList))
			{
				return;
			}
			// A skill loses its key index before the slot is cleared; an item's setKeyIndex is left as
			// it was.
			if (SetKeyList[key] != null && SetKeyList[key].bSort == USE_SKILL)
			{
				SetKeyList[key].skill.iSetKeyIndex = -1;
				Skill.SKILL_KEY[SetKeyList[key].skill.indexOfIni] = -1;
			}
			SetKeyList[key] = null;
		}
		
		/// <summary>
		/// 清除全部的物品
		/// </summary>
		public static void ResetAll()
		{
			// Clears every slot and the back-reference of each occupant, so afterwards no item or
			// skill still claims a slot.
			for(int i=0;i<SetKeyList.Length;i++)
			{
				if(SetKeyList[i]!=null)
				{
					if(SetKeyList[i].bSort==USE_GOODS)
					{
						SetKeyList[i].arm.setKeyIndex=-1;
					}
					else
					{
						SetKeyList[i].skill.iSetKeyIndex=-1;
						Skill.SKILL_KEY[SetKeyList[i].skill.indexOfIni]=-1;
					}
				}
				SetKeyList[i]=null;
			}
		}
		
		/// <summary>
		/// 清除物品已不在该位置的快捷栏
		/// </summary>
		public static void  Reset()
		{
			for (int i = 0; i < SetKeyList.Length; i++)
			{
				// An item slot is stale when the item's setKeyIndex names another slot, which is
				// how placing an item on a new key drops it from its old one.
				if (SetKeyList[i] != null && SetKeyList[i].bSort == USE_GOODS && SetKeyList[i].arm.setKeyIndex != i)
				{
					SetKeyList[i] = null;
				}
			}
		}
		
		/// <summary>
		/// 设置物品或技能到数组中
		/// </summary>
		/// <param name="setSkill"></param>
		/// <param name="key"></param>
		public static void  SetSkillSetKey(Skill setSkill, int key)
		{
			if (setSkill == null)
			{
				return;
			}
			setSkill.iSetKeyIndex = (byte) key;
			// SKILL_KEY is indexed by the skill's table row, not by slot, and holds the slot the
			// skill sits on.
			Skill.SKILL_KEY[setSkill.indexOfIni] = key;
		}
		
		/// <summary>
		/// 设置物品或技能到数组中
		/// </summary>
		/// <param name="key"></param>
		/// <param name="arm"></param>
		public static void  SetKeys(int key, Arm arm)
		{
			if (MyUtil.IsArrayOut(key, SetKeyList))
			{
				return;
			}
			
			// The old occupant loses its back-reference before being replaced, so it no longer
			// claims this key.
			if (SetKeyList[key] != null)
			{
				if (SetKeyList[key].bSort == USE_GOODS)
				{
					// Placing the same item (matched by id) on the slot it already holds acts as a
					// toggle: the slot is emptied and nothing new is placed.
					if (SetKeyList[key].arm.setKeyIndex == key && SetKeyList[key].arm.id == arm.id)
					{
						SetKeyList[key].arm.setKeyIndex = -1;
						SetKeyList[key] = null;
						return;
					}
					SetKeyList[key].arm.setKeyIndex = -1;
				}
				else
				{
					SetKeyList[key].skill.iSetKeyIndex = -1;
					Skill.SKILL_KEY[SetKeyList[key].skill.indexOfIni] = -1;
				}
			}
			
			SetKeyList[key] = new SetKey();
			SetKeyList[key].bSort = USE_GOODS;
			SetKeyList[key].arm = arm;
			SetKeyList[key].arm.setKeyIndex = key;
			
			// The item's setKeyIndex now names only the new key, so Reset() clears any other slot it was
			// on before.
			Reset();
		}

		/// <summary>
		/// 设置物品或技能到数组中
		/// </summary>
		/// <param name="key"></param>
		/// <param name="skill"></param>
		public static void  SetKeys(int key, Skill skill)
		{
			if (MyUtil.IsArrayOut(key, SetKeyList))
			{
				return;
			}
			
			if (SetKeyList[key] != null)
			{
				if (SetKeyList[key].bSort == USE_GOODS)
				{
					SetKeyList[key].arm.setKeyIndex = -1;
				}
				else
				{
					// Toggle for skills, matched by table row: setting a skill on the slot it
					// already holds empties that slot.
					if (SetKeyList[key].skill.iSetKeyIndex == key && SetKeyList[key].skill.indexOfIni == skill.indexOfIni)
					{
						SetKeyList[key].skill.iSetKeyIndex = -1;
						Skill.SKILL_KEY[SetKeyList[key].skill.indexOfIni] = -1;
						SetKeyList[key] = null;
						return ;
					}
					SetKeyList[key].skill.iSetKeyIndex = -1;
					Skill.SKILL_KEY[SetKeyList[key].skill.indexOfIni] = -1;
				}
			}
			SetKeyList[key] = new SetKey();
			SetKeyList[key].bSort = USE_SKILL;
			SetKeyList[key].skill = skill;
			SetSkillSetKey(SetKeyList[key].skill, key);
			
			//清理当前技能的其他快捷替补
			for (int i = 0; i < SetKeyList.Length; i++)
			{
				// Skips the new slot itself, empty slots, item slots and other skills, so only
				// other slots holding the same skill row are cleared.
				if (i == key || SetKeyList[i] == null || SetKeyList[i].bSort != USE_SKILL || SetKeyList[i].skill == null || SetKeyList[i].skill.indexOfIni != SetKeyList[key].skill.indexOfIni)
				{
					continue;
				}
				//设置快捷方式的key为-1
				SetKeyList[i].skill.iSetKeyIndex = -1;
				Skill.SKILL_KEY[SetKeyList[i].skill.indexOfIni] = -1;
				//清除设置的快捷方式
				SetKeyList[i] = null;
			}
			
		}

		/// <summary>
		/// 画设置的快捷键，并处理
		/// </summary>
		/// <param name="g"></param>
		/// <param name="iSetkey_index"></param>
		/// <param name="posX"></param>
		/// <param name="posY"></param>
		public static void Draw(GraphicsJava g, int iSetkey_index, int posX, int posY)
		{
			if (MyUtil.IsArrayOut(iSetkey_index, SetKeyList))
			{
				return;
			}
			if (SetKeyList[iSetkey_index] == null)
			{
				return;
			}

			int movIndex = 0;
			int number = 0;
			if (SetKeyList[iSetkey_index].bSort == USE_SKILL)
			{
				movIndex = SetKeyList[iSetkey_index].skill.icon;
				// A skill row outside useSkillCD draws nothing for this slot, not even the icon.
				if (MyUtil.IsArrayOut(SetKeyList[iSetkey_index].skill.indexOfIni, Skill.useSkillCD))
				{
					return;
				}
				number = Skill.useSkillCD[SetKeyList[iSetkey_index].skill.indexOfIni];
			}
			else
			{
				movIndex = SetKeyList[iSetkey_index].arm.iconId;
				number = SetKeyList[iSetkey_index].arm.count;
			}

			Win.DrawIcon(g, SetKeyList[iSetkey_index].bSort, movIndex, posX, posY);

			if (SetKeyList[iSetkey_index] != null && SetKeyList[iSetkey_index].bSort == USE_GOODS)
			{
				System.Text.StringBuilder strNum = new System.Text.StringBuilder();
				strNum.Append(number);

				Win.DrawImageNum(g, strNum.ToString(), posX, posY, 0);

				// A count of zero or less is still drawn this frame, then the slot is emptied.
				if (number <= 0)
				{
					SetKeyList[iSetkey_index] = null;
				}
			}
			
			if (SetKeyList[iSetkey_index] != null && SetKeyList[iSetkey_index].bSort == USE_SKILL)
			{
				//首先寻找技能释放时间
				int skillIndex = SetKeyList[iSetkey_index].skill.indexOfIni;
				//技能超出范围，直接返回
				if (MyUtil.IsArrayOut(skillIndex, Skill.CD))
				{
					return;
				}
				if (Skill.CD[skillIndex] > 0)
				{
					//剩余冷却时间
					int cooldownLeft = Skill.CD[skillIndex];
					//冷却总时间
					int cdTotal = Skill.CDDir[skillIndex];
					//宽
					int iMovWidth = Win.ani.rects[movIndex].w;
					int iMovHeigh = Win.ani.rects[movIndex].h;
					//做图索引
					int coverHeight = Win.GetLoadIndex(cooldownLeft, cdTotal, iMovHeigh);
					Rection coverClip = new Rection(0, 0, iMovWidth, coverHeight);
					int dirImageIndex = 555555;
					Win.ani.DrawModule(g, posX, posY, movIndex, 0, coverClip, 0, 0, 100, dirImageIndex);

					Rection iconClip = new Rection(0, 0, iMovWidth, iMovHeigh);
					// The second overlay's image index depends on the remaining CD (1, 2, or
					// anything else), but it is drawn only while CD is below 4: CD 3 draws the
					// last choice, while CD 5 draws no second overlay.
					if (Skill.CD[skillIndex] == 1)
					{
						dirImageIndex = 666666;
					}
					else if (Skill.CD[skillIndex] == 2)
					{
						dirImageIndex = 777777;
					}
					else
					{
						dirImageIndex = 888888;
					}
					if (Skill.CD[skillIndex] < 4)
					{
						Win.ani.DrawModule(g, posX, posY, movIndex, 0, iconClip, 0, 0, 100, dirImageIndex);
					}
				}
			}
		}

		/// <summary>
		/// 使用设置的快捷键
		/// </summary>
		/// <param name="key"></param>
		public static void UseSetKey(int key)
		{
			// The incoming key is a position within the displayed half of the bar: with
			// SET_KEY_LEN 12 each half has 6 slots, so nowDisplayShortCutIndex 1 and key 2 give
			// slot 8.
			key = (nowDisplayShortCutIndex * (SET_KEY_LEN / 2)) + key;
			if (MyUtil.IsArrayOut(key, SetKeyList))
			{
				return;
			}
			if (SetKeyList[key] == null)
			{
				return;
			}

			switch (SetKeyList[key].bSort)
			{
				case USE_GOODS:
					// A result of -1 skips the item silently, with no message.
					int id = Arm.GetGoodsListID(key);
					if (id != -1)
					{
						if (Win.player.level < SetKeyList[key].arm.level)
						{
							Win.ShowMessage("等级不足");
							return;
						}
						// Only item types 0 and 1 can be used from a shortcut.
						if (SetKeyList[key].arm.type != 0 && SetKeyList[key].arm.type != 1)
						{
							Win.ShowMessage("无法使用");
							return;
						}
						
						//判断道具是否是职业专有的
						if (SetKeyList[key].arm.roleLimit!=-1)
						{
							if (SetKeyList[key].arm.roleLimit != RoleData.selectedRole)
							{
								// The message names the role allowed to use the item, read from
								// row 0 of Plays.finalData.DataIndex at roleLimit.
								String name = Plays.finalData.DataIndex[0][SetKeyList[key].arm.roleLimit];
								Win.ShowMessage(name + "可使用");
								return;
							}
						}
						
						Arm.UseGoods(Win.player, SetKeyList[key].arm);
						Arm.MudGoods(id);
						
						// After use, every slot whose item count is exactly 0 is emptied and its
						// item's setKeyIndex cleared, not only the slot just pressed.
						for (int i = 0; i < SetKeyList.Length; i++)
						{
							if (SetKeyList[i] != null)
							{
								if (SetKeyList[i].arm!=null)
								{
									//判断物品使用完，清理物品
									if (SetKeyList[i].arm.count == 0)
									{
										SetKeyList[i].arm.setKeyIndex = -1;
										SetKeyList[i] = null;
									}
								}
							}
						}
					}
					break;
				case USE_SKILL:
					// Cast checks, mana and cooldown are handled in Skill.UseSkill; only the skill
					// row and its action number are passed.
					Skill.UseSkill(SetKeyList[key].skill.indexOfIni, SetKeyList[key].skill.spAct);
					break;
			}
		}
	}
}
