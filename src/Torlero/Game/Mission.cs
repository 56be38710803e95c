/*
 * Wraps a static mission table that InitData loads and every other member reads, so InitData must
 * run first. Each mission id owns a script slot named "M" plus the id: its value holds the mission
 * state and its state holds the progress count. AddMission sets state 1 and records the id in
 * mstSql, and DelMission removes it and stores 0 or 3. States 2 and 3 are counted as done and can
 * be paid out, and GetNextMissionID picks the first mission of a group not yet in state 3.
 */
using System.Collections;

namespace Torlero.Game
{
	public class Mission
	{
		internal const byte MIS_Pic_WH = 0;

		internal const byte MIS_Pic = 1;

		internal const byte MIS_Kind = 2;

		internal const byte MIS_Dispose = 3;

		internal const byte MIS_Advice = 0;

		internal const byte MIS_Bound = 1;

		internal const byte MIS_Achieve = 2;

		internal const int ID = 0;

		internal const int MIS_PicStand = 1;

		internal const int MIS_AchieveID = 2;

		internal const int MIS_Num = 3;

		/// <summary>
		/// As called here, GetValue gets the row first and the column second, while GetString gets
		/// a string column first and the row second.
		/// </summary>
		internal static FinalData AMSSqlTable;

		internal int id;

		internal int mstPicStand;

		internal int mstAchieveID;

		internal int mstNum;

		internal int mstValue;

		internal int mstBound;

		internal int mstState;

		internal int mstReserved;

		internal int mstMoney;

		internal int mstExperience;

		internal int mstPSkill;

		internal int mstProp;

		internal string mstNameStr;

		internal string mstAdviceStr;

		internal string mstBoundStr;

		/// <summary>
		/// Copies row idx into fields: columns 1 to 3 through the named constants, columns 4 to 10
		/// by number, and string columns 0 to 2 as name, advice and reward text.
		/// </summary>
		public Mission(int idx)
		{
			id = idx;
			mstPicStand = AMSSqlTable.GetValue(idx, MIS_PicStand);
			mstAchieveID = AMSSqlTable.GetValue(idx, MIS_AchieveID);
			mstNum = AMSSqlTable.GetValue(idx, MIS_Num);
			mstValue = AMSSqlTable.GetValue(idx, 4);
			mstBound = AMSSqlTable.GetValue(idx, 5);
			mstState = AMSSqlTable.GetValue(idx, 6);
			mstProp = AMSSqlTable.GetValue(idx, 7);
			mstMoney = AMSSqlTable.GetValue(idx, 8);
			mstExperience = AMSSqlTable.GetValue(idx, 9);
			mstPSkill = AMSSqlTable.GetValue(idx, 10);
			mstNameStr = AMSSqlTable.GetString(0, idx);
			mstAdviceStr = AMSSqlTable.GetString(1, idx);
			mstBoundStr = AMSSqlTable.GetString(2, idx);
		}

		/// <summary>
		/// Active mission ids in the order added, each wrapped in a one-element int[]; AddMission
		/// appends without checking for duplicates.
		/// </summary>
		internal static ArrayList mstSql = new ArrayList();

		public string GetDescription()
		{
			// Joins three '|'-separated parts: the kill goal from mstNum and the target name at
			// row mstAchieveID of Plays.finalData, the advice text, and progress as value over
			// mstNum plus a label chosen by state 2. For example progress 3 with mstNum 5 shows
			// 3/5.
			string text = string.Empty;
			string pointString = Plays.finalData.GetString(0, mstAchieveID);
			text = text + "杀死{0" + mstNum + "}个{" + pointString + "}|";
			text = text + mstAdviceStr + "|";
			int missionValue = GetMissionValue(id);
			text = text + "{2进度:" + missionValue + "/" + mstNum + "}";
			if (GetMissionState(id) == 2)
			{
				text += " {4完成任务}";
			}
			else
			{
				text += " {4未完成}";
			}
			return text;
		}

		public static void InitData(string missionFileName)
		{
			AMSSqlTable = new FinalData(missionFileName);
			for (int i = 0; i < AMSSqlTable.DataLineNum; i++)
			{
				Win.Script_AddValue("M" + i, 0);
			}
		}

		/// <summary>
		/// Counts missions with status 2 or 3 and also overwrites Achieve.finishedMissionCount with that count.
		/// </summary>
		public static int GetMissionOKNum()
		{
			int doneCount = 0;
			for (int i = 0; i < AMSSqlTable.DataLineNum; i++)
			{
				int value = Win.GetValue("M" + i);
				if (value == 2 || value == 3)
				{
					doneCount++;
				}
			}
			Achieve.finishedMissionCount = doneCount;
			return doneCount;
		}

		public static string[] GetMissionName()
		{
			string[] names = new string[mstSql.Count];
			for (int i = 0; i < mstSql.Count; i++)
			{
				int[] entry = (int[])mstSql[i];
				names[i] = AMSSqlTable.GetString(0, entry[0]);
			}
			return names;
		}

		public static void AddMission(int mId)
		{
			AMSSqlTable.GetString(0, mId);
			Win.SetValues("M" + mId, 1);
			mstSql.Add(new int[] { mId });
		}

		public static void DelMission(int mId)
		{
			// Removes every entry with this id; i-- after RemoveAt re-checks the index the next
			// entry moved into. Column 6 of the mission's table row chooses the state left behind:
			// 2 resets the slot to 0, and any other value stores 3, which GetMissionUnOKID passes
			// over.
			for (int i = 0; i < mstSql.Count; i++)
			{
				int[] entry = (int[])mstSql[i];
				if (entry[0] == mId)
				{
					int value = AMSSqlTable.GetValue(mId, 6);
					if (value == 2)
					{
						Win.SetValues("M" + mId, 0);
					}
					else
					{
						Win.SetValues("M" + mId, 3);
					}
					mstSql.RemoveAt(i--);
				}
			}
		}

		public static string GetMissionBoundTxt(int mId)
		{
			// Only positive rewards appear, each after a '|'; the name is written only together
			// with money, so money 0 and experience 50 give text that starts with '|'.
			Mission mission = new Mission(mId);
			string text = string.Empty;
			if (mission.mstMoney > 0)
			{
				text = text + mission.mstNameStr + "|金钱:" + mission.mstMoney;
			}
			if (mission.mstExperience > 0)
			{
				text = text + "|经验值:" + mission.mstExperience;
			}
			if (mission.mstPSkill > 0)
			{
				text = text + "|获得技能点:" + mission.mstPSkill;
			}
			return text;
		}

		public static int GetMissionBound(int mId)
		{
			// Only states 2 and 3 pay out; any other state shows a message and returns -1 before
			// the row is read. Each reward is applied only when positive, and 0 is returned.
			int missionState = GetMissionState(mId);
			if (missionState != 2 && missionState != 3)
			{
				Win.ShowMessage("任务未完成!");
				return -1;
			}
			Mission mission = new Mission(mId);
			if (mission.mstMoney > 0)
			{
				Win.money += mission.mstMoney;
				MinMessage.AddMessage("获得金钱 " + mission.mstMoney, 16776960);
			}
			if (mission.mstExperience > 0)
			{
				Win.player.exp += mission.mstExperience;
				MinMessage.AddMessage("获得公共经验 " + mission.mstExperience, 16773120);
			}
			if (mission.mstPSkill > 0)
			{
				Skill.SKILL_POINT += mission.mstPSkill;
				MinMessage.AddMessage("获得技能点 " + mission.mstPSkill, 4095);
			}
			SoftMessage.AddMessage("得到任务奖励");
			Achieve.finishedMissionCount++;
			return 0;
		}

		public static int GetMissionState(int mId)
		{
			return Win.GetValue("M" + mId);
		}

		public static int GetMissionValue(int mId)
		{
			return Win.GetState("M" + mId);
		}

		public static void SetMissionState(int mId, int value)
		{
			Win.SetValues("M" + mId, value);
		}

		public static void SetMissionValue(int mId, int value)
		{
			Win.SetState("M" + mId, value);
		}

		public static int GetNextMissionID(int lastMissionID)
		{
			int[] missionGroup = GetMissionGroup(lastMissionID);
			return GetMissionUnOKID(missionGroup);
		}

		/// <summary>
		/// Collects, in row order, the ids whose column 1 equals downMissionID; no match gives an
		/// empty array, for which GetMissionUnOKID returns -1.
		/// </summary>
		public static int[] GetMissionGroup(int downMissionID)
		{
			ArrayList arrayList = new ArrayList();
			for (int i = 0; i < AMSSqlTable.DataLineNum; i++)
			{
				if (AMSSqlTable.GetValue(i, 1) == downMissionID)
				{
					arrayList.Add(new int[] { i });
				}
			}
			int[] ids = new int[arrayList.Count];
			for (int j = 0; j < ids.Length; j++)
			{
				int[] entry = (int[])arrayList[j];
				ids[j] = entry[0];
			}
			return ids;
		}

		/// <summary>
		/// States 0, 1 and 2 all count as open here; null input, an empty array, or every id in
		/// state 3 gives -1.
		/// </summary>
		public static int GetMissionUnOKID(int[] ids)
		{
			if (ids == null)
			{
				return -1;
			}
			for (int i = 0; i < ids.Length; i++)
			{
				int missionId = ids[i];
				if (GetMissionState(missionId) != 3)
				{
					return missionId;
				}
			}
			return -1;
		}
	}
}
