using System.Collections;
using System.Text;

namespace Torlero.Game
{
	/// <summary>
	/// One entry per data row; state moves from not open (0) to open (1) when the condition is met,
	/// then to claimed (2) when the reward is taken.
	/// </summary>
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

		/// <summary>
		/// Scale constants do not match the case numbers used in UpdataAchieveDate; the switch
		/// there reads the raw column value.
		/// </summary>
		internal const byte SCALE_END = 7;

		internal const byte SCALE_RECOVER = 8;

		public static FinalData achieveData;

		internal static int calcKillMonsterCount;

		internal static int calcKillBossCount;

		internal static int calcRoleDeadCount;

		internal static int calcUseSkillCount;

		internal static int calcRecoverCount;

		internal static int calcTeammateCount;

		internal static int calcUseItemCount;

		internal static int whNUM;

		public static ArrayList achieveList = new ArrayList();

		internal int bg;

		internal int scaleType;

		internal int state;

		public Achieve(int index)
		{
			this.bg = index;
			state = STATE_NO_OPEN;
			// Column 1 of the data row selects which condition kind the achievement checks.
			scaleType = achieveData.GetValue(index, 1);
		}

		public static void UpdataAchieveDate()
		{
			for (int i = 0; i < achieveList.Count; i++)
			{
				Achieve achieve = (Achieve)achieveList[i];
				// List position equals the data row, so i is used directly as the row index.
				int num = i;
				bool flag = false;
				// Only unopened achievements are checked, so the message below is shown once.
				if (achieve.state != 0)
				{
					continue;
				}
				switch (achieve.scaleType)
				{
				case 0:
				{
					int value = achieveData.GetValue(num, 2);
					int value2 = achieveData.GetValue(num, 3);
					if (RoleData.selectedRole == value && Win.player.level >= value2)
					{
						flag = true;
					}
					break;
				}
				case 1:
				{
					int value3 = achieveData.GetValue(num, 4);
					if (Win.money >= value3)
					{
						flag = true;
					}
					break;
				}
				case 2:
				{
					// Column 5 is the target count and column 6 picks which counter it is compared
					// with: 0 deaths, 1 monsters, 2 bosses.
					int value4 = achieveData.GetValue(num, 5);
					int value5 = achieveData.GetValue(num, 6);
					switch (value5)
					{
					case 0:
						if (calcRoleDeadCount >= value4)
						{
							flag = true;
						}
						break;
					case 1:
						if (calcKillMonsterCount >= value4)
						{
							flag = true;
						}
						break;
					case 2:
						if (calcKillBossCount >= value4)
						{
							flag = true;
						}
						break;
					}
					break;
				}
				case 3:
				{
					int value3 = achieveData.GetValue(num, 7);
					// Compares against whole hours of play time only.
					if (Win.GetGamePlayTime(0) >= value3)
					{
						flag = true;
					}
					break;
				}
				case 4:
				{
					int value6 = achieveData.GetValue(num, 9);
					if (calcUseSkillCount >= value6)
					{
						flag = true;
					}
					break;
				}
				case 5:
				{
					int value7 = achieveData.GetValue(num, 10);
					if (calcRecoverCount >= value7)
					{
						flag = true;
					}
					break;
				}
				case 6:
				{
					int value8 = achieveData.GetValue(num, 11);
					if (calcUseItemCount >= value8)
					{
						flag = true;
					}
					break;
				}
				case 7:
				{
					int value9 = achieveData.GetValue(num, 12);
					// Reads calcTeammateCount of this class (Win has no copy).
					if (Achieve.calcTeammateCount >= value9)
					{
						flag = true;
					}
					break;
				}
				case 8:
				{
					break;
				}
				}
				if (flag)
				{
					achieve.state = STATE_OPEN;
					string value10 = achieveData.GetString(0, num);
					SoftMessage.AddMessage("完成成就:{1" + value10 + "}");
				}
			}
		}

		public static void InitData(string dataPath)
		{
			// Calling this twice appends a second set of entries to achieveList.
			achieveData = new FinalData(dataPath);
			for (int i = 0; i < achieveData.ࢮ; i++)
			{
				Achieve iv = new Achieve(i);
				achieveList.Add(iv);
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
			// Counters are reset using STATE_NO_OPEN, which equals 0.
			calcKillMonsterCount = STATE_NO_OPEN;
			calcKillBossCount = STATE_NO_OPEN;
			calcRoleDeadCount = STATE_NO_OPEN;
			calcUseSkillCount = STATE_NO_OPEN;
			calcRecoverCount = STATE_NO_OPEN;
			calcTeammateCount = STATE_NO_OPEN;
			calcUseItemCount = STATE_NO_OPEN;
		}

		/// <summary>
		/// Returns STATE_NO_OPEN for an index out of range instead of throwing.
		/// </summary>
		public static int IsAchieveOK(int i)
		{
			for (int j = 0; j < achieveList.Count; j++)
			{
				Achieve iv = (Achieve)achieveList[j];
				if (j == i)
				{
					return iv.state;
				}
			}
			return STATE_NO_OPEN;
		}

		public static string GetAchieveStates(int i)
		{
			int num = IsAchieveOK(i);
			string result = string.Empty;
			switch (num)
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
			int gamePlayTime = Win.GetGamePlayTime(0);
			// Minutes and seconds are taken modulo 60; hours and minutes are omitted when zero,
			// seconds always shown. "+" separates display lines.
			int num = Win.GetGamePlayTime(1) % 60;
			int num2 = Win.GetGamePlayTime(2) % 60;
			text += "游戏时间：";
			if (gamePlayTime > 0)
			{
				text = text + gamePlayTime + "小时";
			}
			if (num > 0)
			{
				text = text + num + "分钟";
			}
			text = text + num2 + "秒+";
			string value = text;
			text = value + "金钱：" + Win.money + "+";
			value = text;
			text = value + "杀怪数量：" + calcKillMonsterCount + "+";
			value = text;
			text = value + "杀BOSS数量：" + calcKillBossCount + "+";
			value = text;
			text = value + "主角死亡次数：" + calcRoleDeadCount + "+";
			value = text;
			text = value + "技能使用次数：" + calcUseSkillCount + "+";
			value = text;
			text = value + "恢复生命次数：" + calcRecoverCount + "+";
			value = text;
			text = value + "队友出场次数：" + Achieve.calcTeammateCount + "+";
			return text;
		}

		public static int GetAchieveBound(int index)
		{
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
			// State is set to claimed before rewards are paid.
			Achieve achieve = (Achieve)achieveList[index];
			achieve.state = STATE_HAVE_GET;
			// Columns 14 to 17 hold money, experience, skill points and achievement points; zero
			// or negative means none.
			int value = achieveData.GetValue(index, 14);
			int value2 = achieveData.GetValue(index, 15);
			int value3 = achieveData.GetValue(index, 16);
			int value4 = achieveData.GetValue(index, 17);
			string value5 = achieveData.DataIndex[2][index];
			if (value > 0)
			{
				Win.money += value;
				MinMessage.AddMessage("获得金钱 " + value, 16776960);
			}
			if (value2 > 0)
			{
				Win.player.exp += value2;
				MinMessage.AddMessage("获得经验 " + value2, 16773120);
			}
			if (value3 > 0)
			{
				Skill.SKILL_POINT += value3;
				MinMessage.AddMessage("获得技能点 " + value3, 4095);
			}
			if (value4 > 0)
			{
				Win.achievePoint += value4;
				MinMessage.AddMessage("获得成就点 " + value4, 4095);
			}
			ArrayList armAndNumList = getArmAndNumList(value5);
			for (int i = 0; i < armAndNumList.Count; i++)
			{
				int[] array = (int[])armAndNumList[i];
				int num = array[0];
				int num2 = array[1];
				Arm.AddGoods(num, num2);
			}
			SoftMessage.AddMessage("得到成就奖励!");
			return 0;
		}

		public static string GetMissionBoundTxt(int missionID)
		{
			StringBuilder stringBuilder = new StringBuilder();
			int value = achieveData.GetValue(missionID, 14);
			int value2 = achieveData.GetValue(missionID, 15);
			int value3 = achieveData.GetValue(missionID, 16);
			int value4 = achieveData.GetValue(missionID, 17);
			string value5 = achieveData.DataIndex[2][missionID];
			if (value > 0)
			{
				// Label columns 16 to 19 are offset by two from the value columns 14 to 17.
				stringBuilder.Append(achieveData.GetItemName(16) + value + "|");
			}
			if (value2 > 0)
			{
				stringBuilder.Append(achieveData.GetItemName(17) + value2 + "|");
			}
			if (value3 > 0)
			{
				stringBuilder.Append(achieveData.GetItemName(18) + value3 + "|");
			}
			if (value4 > 0)
			{
				stringBuilder.Append(achieveData.GetItemName(19) + value4 + "|");
			}
			ArrayList armAndNumList = getArmAndNumList(value5);
			for (int i = 0; i < armAndNumList.Count; i++)
			{
				int[] array = (int[])armAndNumList[i];
				int index = array[0];
				int num = array[1];
				Arm arm = new Arm(index);
				stringBuilder.Append(arm.name + string.Empty + num + "个  ");
			}
			return stringBuilder.ToString();
		}

		/// <summary>
		/// Parses "id,count+id,count"; "3,2+7,1" yields {3,2} and {7,1}. Empty segments are
		/// skipped; a segment without a comma throws.
		/// </summary>
		public static ArrayList getArmAndNumList(string str)
		{
			ArrayList arrayList = new ArrayList();
			string[] array = str.Split('+');
			if (array != null)
			{
				for (int i = 0; i < array.Length; i++)
				{
					if (array[i] == null || array[i].Length == 0)
					{
						continue;
					}
					string[] array2 = array[i].Split(',');
					int num = Win.ToInt(array2[0]);
					int num2 = Win.ToInt(array2[1]);
					int[] value = new int[2] { num, num2 };
					arrayList.Add(value);
				}
			}
			return arrayList;
		}

		public static string[] GetAchieveName()
		{
			string[] array = new string[achieveList.Count];
			for (int i = 0; i < achieveList.Count; i++)
			{
				Achieve achieve = (Achieve)achieveList[i];
				array[i] = achieveData.GetString(0, i);
				switch (achieve.state)
				{
				case STATE_NO_OPEN:
                        array[i] += "未完成";
					break;
				case STATE_OPEN:
                        array[i] += "已完成";
					break;
				case STATE_HAVE_GET:
					array[i] += "已领取";
					break;
				}
			}
			return array;
		}

		public static void SetGameInfo()
		{
		}
	}
}
