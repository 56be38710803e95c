/*
 * Tracks achievements read from a FinalData table, one Achieve per data row, each moving from not
 * reached (0) to reached (1) to claimed (2). InitData must run first, since the constructor reads
 * achieveData. UpdataAchieveDate checks each unreached row against the condition picked by its
 * scaleType and the static counters, marking it reached and posting a message; GetAchieveBound
 * then claims it, paying money, experience, skill points, achievement points and items read from
 * the same row. ResetAllData puts every state and the counters it lists back to 0.
 */
using System.Collections;
using System.Text;

namespace Torlero.Game
{
	public class Achieve
	{
		internal const byte STATE_NO_OPEN = 0;

		internal const byte STATE_OPEN = 1;

		internal const byte STATE_HAVE_GET = 2;

		internal const byte SCALE_MONEY = 0;

		internal const byte SCALE_EXP = 1;

		internal const byte SCALE_PLAY_TIME = 2;

		internal const byte INDEX_TIME_HOUR = 0;

		internal const byte INDEX_TIME_MINUTE = 1;

		internal const byte INDEX_TIME_SEC = 2;

		internal const byte SCALE_ROLE_LEVEL = 3;

		internal const byte SCALE_KILL_MONSTER = 4;

		internal const byte SCALE_KILL_BOSS = 5;

		internal const byte SCALE_USE_SKILL = 6;

		internal const byte SCALE_END = 7;

		internal const byte SCALE_RECOVER = 8;

		public static FinalData achieveData;

		/// <summary>
		/// These counters are not incremented in this class; UpdataAchieveDate and GetAchieveAll
		/// read them and ResetAllData zeroes them.
		/// </summary>
		internal static int calcKillMonsterCount;

		internal static int calcKillBossCount;

		internal static int calcRoleDeadCount;

		internal static int calcUseSkillCount;

		internal static int calcRecoverCount;

		internal static int calcTeammateCount;

		internal static int calcUseItemCount;

		internal static int finishedMissionCount;

		/// <summary>
		/// Position in this list equals the data row, so row numbers serve as achievement indexes
		/// throughout.
		/// </summary>
		public static ArrayList achieveList = new ArrayList();

		internal int index;

		internal int scaleType;

		internal int state;

		public Achieve(int index)
		{
			this.index = index;
			state = STATE_NO_OPEN;
			// Column 1 of the row picks the condition checked in UpdataAchieveDate.
			scaleType = achieveData.GetValue(index, 1);
		}

		public static void UpdataAchieveDate()
		{
			for (int i = 0; i < achieveList.Count; i++)
			{
				Achieve achieve = (Achieve)achieveList[i];
				bool reached = false;
				// Only unreached rows are checked, so each achievement posts its message at most
				// once until ResetAllData.
				if (achieve.state != STATE_NO_OPEN)
				{
					continue;
				}
				switch (achieve.scaleType)
				{
				case 0:
				{
					// Both must hold: the selected role equals column 2 and the player's level is
					// at least column 3.
					int roleId = achieveData.GetValue(i, 2);
					int minLevel = achieveData.GetValue(i, 3);
					if (RoleData.selectedRole == roleId && Win.player.level >= minLevel)
					{
						reached = true;
					}
					break;
				}
				case 1:
				{
					int minMoney = achieveData.GetValue(i, 4);
					if (Win.money >= minMoney)
					{
						reached = true;
					}
					break;
				}
				case 2:
				{
					int targetCount = achieveData.GetValue(i, 5);
					// Column 6 picks the counter: 0 deaths, 1 monster kills, 2 boss kills; any
					// other value is never reached.
					int counterKind = achieveData.GetValue(i, 6);
					switch (counterKind)
					{
					case 0:
						if (calcRoleDeadCount >= targetCount)
						{
							reached = true;
						}
						break;
					case 1:
						if (calcKillMonsterCount >= targetCount)
						{
							reached = true;
						}
						break;
					case 2:
						if (calcKillBossCount >= targetCount)
						{
							reached = true;
						}
						break;
					}
					break;
				}
				case 3:
				{
					int minHours = achieveData.GetValue(i, 7);
					// Only the hour value of play time is compared with column 7.
					if (Win.GetGamePlayTime(INDEX_TIME_HOUR) >= minHours)
					{
						reached = true;
					}
					break;
				}
				case 4:
				{
					int minSkillUses = achieveData.GetValue(i, 9);
					if (calcUseSkillCount >= minSkillUses)
					{
						reached = true;
					}
					break;
				}
				case 5:
				{
					int minRecoveries = achieveData.GetValue(i, 10);
					if (calcRecoverCount >= minRecoveries)
					{
						reached = true;
					}
					break;
				}
				case 6:
				{
					int minItemUses = achieveData.GetValue(i, 11);
					if (calcUseItemCount >= minItemUses)
					{
						reached = true;
					}
					break;
				}
				case 7:
				{
					int minTeammates = achieveData.GetValue(i, 12);
					// Reads calcTeammateCount of this class (Win has no copy).
					if (Achieve.calcTeammateCount >= minTeammates)
					{
						reached = true;
					}
					break;
				}
				case 8:
				{
					// Type 8, and any type not listed, never sets reached.
					break;
				}
				}
				if (reached)
				{
					achieve.state = STATE_OPEN;
					string achieveName = achieveData.GetString(0, i);
					SoftMessage.AddMessage("完成成就:{1" + achieveName + "}");
				}
			}
		}

		public static void InitData(string dataPath)
		{
			achieveData = new FinalData(dataPath);
			for (int i = 0; i < achieveData.DataLineNum; i++)
			{
				Achieve achieve = new Achieve(i);
				achieveList.Add(achieve);
			}
		}

		public static string GetAchieveName(int index)
		{
			return achieveData.GetString(0, index);
		}

		public static string GetAchieveTxt(int index)
		{
			return achieveData.GetString(1, index) + "|" + GetMissionBoundTxt(index);
		}

		public static void ResetAllData()
		{
			for (int i = 0; i < achieveList.Count; i++)
			{
				Achieve achieve = (Achieve)achieveList[i];
				achieve.state = STATE_NO_OPEN;
			}
			// STATE_NO_OPEN is 0, so these set each counter to 0; finishedMissionCount is left as
			// it is.
			calcKillMonsterCount = STATE_NO_OPEN;
			calcKillBossCount = STATE_NO_OPEN;
			calcRoleDeadCount = STATE_NO_OPEN;
			calcUseSkillCount = STATE_NO_OPEN;
			calcRecoverCount = STATE_NO_OPEN;
			calcTeammateCount = STATE_NO_OPEN;
			calcUseItemCount = STATE_NO_OPEN;
		}

		public static int IsAchieveOK(int i)
		{
			for (int j = 0; j < achieveList.Count; j++)
			{
				Achieve achieve = (Achieve)achieveList[j];
				// Walks to position i; a negative or too-large i falls out of the loop and reads
				// as not reached.
				if (j == i)
				{
					return achieve.state;
				}
			}
			return STATE_NO_OPEN;
		}

		public static string GetAchieveStates(int i)
		{
			string result = string.Empty;
			// A row not yet reached gives an empty string.
			switch (IsAchieveOK(i))
			{
			case STATE_OPEN:
				result = "已达成";
				break;
			case STATE_HAVE_GET:
				result = "已领取";
				break;
			}
			return result;
		}

		public static string GetAchieveAll()
		{
			string text = string.Empty;
			int gamePlayTime = Win.GetGamePlayTime(INDEX_TIME_HOUR);
			// Minute and second values are taken modulo 60, so a minute value of 125 shows 5;
			// hours and minutes appear only when above 0, seconds always, and each entry ends with
			// '+'.
			int minutes = Win.GetGamePlayTime(INDEX_TIME_MINUTE) % 60;
			int seconds = Win.GetGamePlayTime(INDEX_TIME_SEC) % 60;
			text += "游戏时间：";
			if (gamePlayTime > 0)
			{
				text = text + gamePlayTime + "小时";
			}
			if (minutes > 0)
			{
				text = text + minutes + "分钟";
			}
			text = text + seconds + "秒+";
			text = text + "金钱：" + Win.money + "+";
			text = text + "杀怪数量：" + calcKillMonsterCount + "+";
			text = text + "杀BOSS数量：" + calcKillBossCount + "+";
			text = text + "主角死亡次数：" + calcRoleDeadCount + "+";
			text = text + "技能使用次数：" + calcUseSkillCount + "+";
			text = text + "恢复生命次数：" + calcRecoverCount + "+";
			text = text + "队友出场次数：" + Achieve.calcTeammateCount + "+";
			return text;
		}

		public static int GetAchieveBound(int index)
		{
			// Since IsAchieveOK reads an out-of-range index as not reached, the direct list access
			// below only runs with a valid index.
			if (IsAchieveOK(index) == STATE_NO_OPEN)
			{
				Win.ShowMessage("成就还未达成!");
				return -1;
			}
			if (IsAchieveOK(index) == STATE_HAVE_GET)
			{
				Win.ShowMessage("已领取过了!");
				return -1;
			}
			Achieve achieve = (Achieve)achieveList[index];
			// The state is marked claimed before paying out, so a second call is refused with -1;
			// 0 means the reward was paid.
			achieve.state = STATE_HAVE_GET;
			// Columns 14 to 17 hold money, experience, skill points and achievement points; a
			// value of 0 or less skips that reward.
			int money = achieveData.GetValue(index, 14);
			int exp = achieveData.GetValue(index, 15);
			int skillPoints = achieveData.GetValue(index, 16);
			int achievePoints = achieveData.GetValue(index, 17);
			// Item rewards come from DataIndex[2] as text for getArmAndNumList.
			string rewardItems = achieveData.DataIndex[2][index];
			if (money > 0)
			{
				Win.money += money;
				MinMessage.AddMessage("获得金钱 " + money, 16776960);
			}
			if (exp > 0)
			{
				Win.player.exp += exp;
				MinMessage.AddMessage("获得经验 " + exp, 16773120);
			}
			if (skillPoints > 0)
			{
				Skill.SKILL_POINT += skillPoints;
				MinMessage.AddMessage("获得技能点 " + skillPoints, 4095);
			}
			if (achievePoints > 0)
			{
				Win.achievePoint += achievePoints;
				MinMessage.AddMessage("获得成就点 " + achievePoints, 4095);
			}
			ArrayList armAndNumList = getArmAndNumList(rewardItems);
			for (int i = 0; i < armAndNumList.Count; i++)
			{
				int[] entry = (int[])armAndNumList[i];
				int armId = entry[0];
				int count = entry[1];
				Arm.AddGoods(armId, count);
			}
			SoftMessage.AddMessage("得到成就奖励!");
			return 0;
		}

		public static string GetMissionBoundTxt(int missionID)
		{
			StringBuilder stringBuilder = new StringBuilder();
			int money = achieveData.GetValue(missionID, 14);
			int exp = achieveData.GetValue(missionID, 15);
			int skillPoints = achieveData.GetValue(missionID, 16);
			int achievePoints = achieveData.GetValue(missionID, 17);
			string rewardItems = achieveData.DataIndex[2][missionID];
			if (money > 0)
			{
				// Labels come from item names 16 to 19, paired with columns 14 to 17 read above.
				stringBuilder.Append(achieveData.GetItemName(16) + money + "|");
			}
			if (exp > 0)
			{
				stringBuilder.Append(achieveData.GetItemName(17) + exp + "|");
			}
			if (skillPoints > 0)
			{
				stringBuilder.Append(achieveData.GetItemName(18) + skillPoints + "|");
			}
			if (achievePoints > 0)
			{
				stringBuilder.Append(achieveData.GetItemName(19) + achievePoints + "|");
			}
			ArrayList armAndNumList = getArmAndNumList(rewardItems);
			for (int i = 0; i < armAndNumList.Count; i++)
			{
				int[] entry = (int[])armAndNumList[i];
				int armId = entry[0];
				int count = entry[1];
				// A new Arm is built per entry only to read its name.
				Arm arm = new Arm(armId);
				stringBuilder.Append(arm.name + string.Empty + count + "个  ");
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Parses entries joined by '+', each 'armId,count', into int pairs; for example
		/// '12,3+40,1' gives [12,3] and [40,1]. Empty entries from a leading, trailing or doubled
		/// '+' are skipped; each remaining entry needs a comma, since pair[1] is read unchecked.
		/// </summary>
		public static ArrayList getArmAndNumList(string rewardText)
		{
			ArrayList arrayList = new ArrayList();
			string[] parts = rewardText.Split('+');
			if (parts != null)
			{
				for (int i = 0; i < parts.Length; i++)
				{
					if (parts[i] == null || parts[i].Length == 0)
					{
						continue;
					}
					string[] pair = parts[i].Split(',');
					int armId = Win.ToInt(pair[0]);
					int count = Win.ToInt(pair[1]);
					int[] entry = new int[2] { armId, count };
					arrayList.Add(entry);
				}
			}
			return arrayList;
		}

		public static string[] GetAchieveName()
		{
			string[] names = new string[achieveList.Count];
			for (int i = 0; i < achieveList.Count; i++)
			{
				Achieve achieve = (Achieve)achieveList[i];
				// Each name gets a suffix for its state; a state outside 0-2 leaves the bare name.
				names[i] = achieveData.GetString(0, i);
				switch (achieve.state)
				{
				case STATE_NO_OPEN:
                        names[i] += "未完成";
					break;
				case STATE_OPEN:
                        names[i] += "已完成";
					break;
				case STATE_HAVE_GET:
					names[i] += "已领取";
					break;
				}
			}
			return names;
		}

		public static void SetGameInfo()
		{
		}
	}
}
