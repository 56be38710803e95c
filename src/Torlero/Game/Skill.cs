using System;

namespace Torlero.Game
{
	/// <summary>
	/// 技能类
	/// </summary>
	public class Skill
	{
		internal static FinalData skillData;
		
		/// <summary>
		/// 记录技能释放时间
		/// 	  time为0时设置为可再次释放
		/// </summary>
		internal static int[] CD;
		
		/// <summary>
		/// 记录技能的冷却总时间
		/// </summary>
		internal static int[] CDDir;
		
		/// <summary>
		/// 技能等级
		/// </summary>
		internal static int[] useSkillCD;

		internal static int[] skillState;

		/// <summary>
		/// 快捷键技能索引
		/// </summary>
		internal static int[] SKILL_KEY;
		
		/// <summary>
		///  技能当前玩家未分配技能点数
		/// </summary>
		internal static int SKILL_POINT;

		/// <summary>
		/// 技能总数
		/// </summary>
		internal static int skillNumber;
		
		/// <summary>
		/// 技能名称
		/// </summary>
		internal string strName;
		
		/// <summary>
		/// 技能描述
		/// </summary>
		internal string strInfo;
		
		/// <summary>
		/// 技能耗费
		/// </summary>
		internal string strCost;
		
		/// <summary>
		/// 写入文件的索引
		/// </summary>
		internal int indexOfIni;
		
		/// <summary>
		/// 快捷栏中的图标编号
		/// </summary>
		internal int icon;
		
		/// <summary>
		/// 需要玩家的等级
		/// </summary>
		internal int reqLev;
		
		/// <summary>
		/// CD时间：技能再次释放的时间
		/// </summary>
		internal int CD_time;
		
		/// <summary>
		/// 是否可用
		/// </summary>
		internal int enabled;
		
		/// <summary>
		/// 升级价格的基数
		/// </summary>
		internal int costBase;
		
		/// <summary>
		/// 技能的释放花费的法力
		/// </summary>
		internal int spenPV;
		
		/// <summary>
		/// 技能的释放花费的体力
		/// </summary>
		internal int spenID;
		
		/// <summary>
		/// 每级减少的CD时间
		/// </summary>
		internal int iFun;
		
		/// <summary>
		/// 每级减少的法力花费
		/// </summary>
		internal int spenPVDown;
		
		/// <summary>
		/// 释放技能的动作编号
		/// </summary>
		internal int spAct;
		
		internal int iEffect;
		
		/// <summary>
		/// 图标icon的图片编号
		/// </summary>
		internal int imgID;
		
		/// <summary>
		/// 技能编号
		/// </summary>
		internal int skillID;
		
		/// <summary>
		/// 升级价格
		/// </summary>
		internal int upPrice;
		
		/// <summary>
		/// 学习价格
		/// </summary>
		internal int learnPrice;
		
		/// <summary>
		/// 最大等级
		/// </summary>
		internal int maxLevel;
		
		/// <summary>
		/// 快捷键ID
		/// </summary>
		internal int iSetKeyIndex;

		/// <summary>
		/// Builds a skill from row index of skillData; the column numbers fix the table layout.
		/// </summary>
		public Skill(int index)
		{
			iSetKeyIndex = -1;//默认快捷键为-1
			
			indexOfIni = index;
			strName = Skill.skillData.GetString(0, index);
			reqLev = Skill.skillData.GetValue(index, 1);
			imgID = Skill.skillData.GetValue(index, 2);
			CD_time = Skill.skillData.GetValue(index, 3);
			costBase = Skill.skillData.GetValue(index, 4);
			spenPV = Skill.skillData.GetValue(index, 5);
			spenID = Skill.skillData.GetValue(index, 6);
			iFun = Skill.skillData.GetValue(index, 7);
			spenPVDown = Skill.skillData.GetValue(index, 8);
			spAct = Skill.skillData.GetValue(index, 9);
			iEffect = Skill.skillData.GetValue(index, 10);
			icon = Skill.skillData.GetValue(index, 11);
			upPrice = Skill.skillData.GetValue(index, 12);
			learnPrice = Skill.skillData.GetValue(index, 13);
			maxLevel = Skill.skillData.GetValue(index, 14);
			skillID = indexOfIni;
			strInfo = Skill.skillData.GetString(1, index);

			enabled = 1;

			if (Win.GetValue("sms6") == 1)
			{
				// When setting "sms6" equals 1, every new skill starts with half its cooldown,
				// rounded down.
				CD_time /= 2;
			}
		}
		
	
		/// <summary>
		/// 初始化技能数据
		/// </summary>
		/// <param name="index">作为区分用的唯一值</param>
		public void  InitData(int index)
		{
			enabled = useSkillCD[index];
		}

		/// <summary>
		/// 重置总技能点数，用于转生改名等
		/// </summary>
		public static void ResetSkillPoint()
		{
			// Each occupation owns ten consecutive rows, so occupation 2 covers rows 20 to 29.
			for (int i = 0; i < 10; i++)
			{
				int row = RoleData.selectedRole * 10 + i;
				// Only skills with column 2 at or below Win.levelSkillNeed are refunded; the rest
				// keep their levels.
				if (useSkillCD[row] > 0 && skillData.GetValue(row, 2) <= Win.levelSkillNeed)
				{
					SKILL_POINT += useSkillCD[row];
					useSkillCD[row] = 0;
				}
			}
		}

		/// <summary>
		/// 重新配置技能时判断是否有技能点没有放入进去
		/// </summary>
		/// <returns></returns>
		public static bool ResetSkillisOK()
		{
			bool bResult = false;
			for (int i = 0; i < 10; i++)
			{
				int row = (RoleData.selectedRole * 10) + i;
				if (useSkillCD[row] > 0)
				{//满足条件，滚出循环
					bResult = true;
					break;
				}
			}
			return bResult;
		}

		/// <summary>
		/// 初始化结合技能使用
		/// </summary>
		/// <param name="path"></param>
		public static void InitData(String path)
		{
			skillData = new FinalData(path);
			
			skillNumber = skillData.DataLineNum;
			
			// Every per-skill array is reallocated, so existing levels and cooldowns are lost.
			CD = new int[skillNumber];
			CDDir = new int[skillNumber];
			useSkillCD = new int[skillNumber];
			skillState = new int[skillNumber];
			
			SKILL_KEY = new int[skillNumber];
		}
		
		/// <summary>
		/// 获取技能等级带来的攻击加成
		/// </summary>
		/// <param name="index">技能表中的行</param>
		/// <returns>返回技能等级乘以第6列的值</returns>
		public static int GetLevelAttack(int index)
		{
			int iSortLevel = useSkillCD[index];
			int iSortEffectNum = skillData.GetValue(index, 6);
			// Level times column 6, such as level 3 with 4 per level giving 12.
			return iSortLevel * iSortEffectNum;
		}

		/// <summary>
		/// 获取指定编号（id）的下标
		/// </summary>
		/// <param name="id"></param>
		/// <returns></returns>
		public static int GetIDinState(int id)
		{
			for (int i = 0; i < skillData.DataLineNum; i++)
			{
				// Searches by column 9, so the first row with a matching value wins; -1 means no
				// match.
				int checkID = skillData.GetValue(i, 9);
				if (checkID == id)
				{
					return i;
				}
			}
			return -1;
		}
		
		/// <summary>
		/// 获取技能描述信息
		/// </summary>
		/// <param name="i"></param>
		/// <returns></returns>
		public static String GetString(int i)
		{
			System.String strRe = System.String.Empty;

			//获取最大等级
			int maxLevel = skillData.GetValue(i, 14);
			//获得当前技能等级
			int nowLevel = useSkillCD[i];

			// The result is a '|'-separated list whose first entry shows the level state.
			if (nowLevel == 0)
			{
				strRe = strRe + "{3未开启}|";
			}
			else if (nowLevel < maxLevel)
			{
				strRe = strRe + "{3LV" + nowLevel + "}|";
			}
			else
			{
				strRe = strRe + "{4满级}|";
			}

			//首先获取描述信息
			String strInfo = skillData.GetString(1, i);
			strRe = strRe + strInfo + "|";

			//获取需要的玩家等级
			strRe = strRe + skillData.GetItemName(3) + skillData.GetValue(i, 2) + "|";

			//获取需要的法力值
			int needPV = skillData.GetValue(i, 5);
			if (needPV > 0)
			{
				//获取随着升级添加的法力值
				int addPV = skillData.GetValue(i, 8) * nowLevel;

				strRe = strRe + skillData.GetItemName(6) + (needPV - addPV) + "|";
			}

			//获取体力花费、每级减少的CD时间与法力花费
			for (int j = 6; j < 9; j++)
			{
				int iCost = skillData.GetValue(i, j);
				if (iCost > 0)
				{
					String itemName = skillData.GetItemName(j + 1);
					strRe = strRe + itemName + iCost + "|";
				}
			}

			return strRe;
		}

		/// <summary>
		/// 升级技能
		/// </summary>
		public void  Updata()
		{
			//需要的法力值
			spenPV -= useSkillCD[indexOfIni] * spenPVDown;
			//防止需要的法力值为负数
			if (spenPV < 10)
				spenPV = 10;
			//CD时间减少
			CD_time -= useSkillCD[indexOfIni] * iFun;
			//防止CD为负数
			if (CD_time < 10)
				CD_time = 10;
		}

		/// <summary>
		/// 获取技能升级花费
		/// </summary>
		/// <returns></returns>
		public int getPrice()
		{
			int level = useSkillCD[indexOfIni];
			if (level == 0)
			{
				return learnPrice;
			}
			// Learning at level zero costs learnPrice; after that the cost grows with level,
			// scaled through GetNumCent(costBase, 30).
			return upPrice + level * Win.GetNumCent(costBase, 30);
		}

		/// <summary>
		/// 使用技能
		/// </summary>
		/// <param name="iSkillKeyIndex">技能和快捷键中的索引</param>
		/// <param name="useType">使用的技能编号</param>
		public static void  UseSkill(int iSkillKeyIndex, int useType)
		{
			//主角辅助动作判定
			if (!Win.player.IsAttack())
			{
				return;
			}

			//限制主角技能发动动作时间
			if (!Win.IsRoleAttack())
			{
				return;
			}

			//当防御姿态中 或 不在攻击帧数 的时候无法使用技能
			if (Win.IS_DEFEND || Win.IS_ON_ATTACK > 0)
			{
				return;
			}

			//主角能力判定
			int skillIndex = iSkillKeyIndex;

			//技能冷却中
			if (CD[skillIndex] > 0)
			{
				Win.player.skillState = 4;
				return;
			}

			//动作判定中有 状态会影响技能发动
			if (Win.player.curCycleID == 1 && useSkillCD[skillIndex] < 5 && Win.player.state != 14)
			{
				return;
			}

			//技能属性判定
			Skill skill;
			// A fresh Skill is built on each use so the level-adjusted costs come from table data,
			// not a cached object.
			skill = new Skill(skillIndex);

			//发动技能所花费的MP调整
			skill.Updata();

			//判定是不是符合当前状态发动条件
			if (!Win.roleIsReAct(useType))
			{
				// Checked before anything is spent, so a refused cast changes no mana, item,
				// stamina or cooldown.
				return;
			}
			
			//查看当前法力能否释放技能,不够是否加蓝
			if (Win.player.mp < skill.spenPV)
			{
				// When mana is short, one recovery item use is tried before the check is made
				// again.
				Win.instance.AmdUseGood(Win.player, 1);

				//如果再次法力不足，警告
				if (Win.player.mp < skill.spenPV)
				{
					MinMessage.AddMessage("法力不足!", 0xff0000);
					Win.player.skillState = 4;
					return;
				}
			}
			
			Win.player.ScriptReset();
			Win.player.ResetAttackParam();
			
			//消耗体力
			Win.stamina -= skill.spenID;
			
			//增加攻击力持续时间
			Win.player.targetPostionType = 10;
			
			//直接扣除蓝
			Win.player.mp -= skill.spenPV;
				
			//技能CD时间
			CD[skillIndex] = CDDir[skillIndex] = skill.CD_time;
			
			//运行技能脚本
			Win.player.StartScript(useType, true);
			
			//成就技能
			Achieve.calcUseSkillCount++;
		}
	}
}
