/*
 * Serializes the game into one byte buffer and restores it, and also handles a small settings
 * file. SaveGame writes fields in a fixed sequence through DataOutputStream and hands the bytes to
 * GameMain.save. LoadGame reads the same sequence back, so the two methods must change together,
 * field for field. Integer groups go through WriteInts and ReadInts, which put a length first, and
 * items go through WriteArm and ReadArm, which put the row id first. OpenSave turns a missing file
 * into null so both loaders can return without changing anything.
 */
using System;
using System.Collections;
using System.IO;

namespace Torlero.Game
{
	/// <summary>
	/// The save (/save.dat: map, hero, bag, equipment, quick slots, money, achievements, quests,
	/// variables, map zones, the scene's characters, play time) and the settings (/seting.dat),
	/// big-endian through GameMain.save/load.
	/// </summary>
	public partial class Win
	{
		/// <summary>
		/// Written first in the save and read back first; LoadGame passes the stored name to
		/// LoadMap.
		/// </summary>
		public static string mapName;
		public static string SavePath = "/save.dat", SetingPath = "/seting.dat";

		public static void SaveGame()
		{
			DataOutputStream o = new DataOutputStream(new MemoryStream());
			Plays p = player;
			o.writeUTF(mapName);
			// Fourteen stats in fixed slots: LoadGame uses index 0 as the role id for the
			// constructor, 1 and 2 as the position and 3 to 13 as the other stats, so this order
			// is part of the format.
			WriteInts(o, new int[] { p.roleId, p.worldX, p.worldY, p.level, p.exp, p.hp, p.maxHp, p.mp, p.maxMp, p.attackPower, p.defendPower, p.magicPower, p.powerRate, p.passRate });
			WriteInts(o, Skill.useSkillCD);
			o.writeInt(Skill.SKILL_POINT);
			// The count comes first so LoadGame knows how many ReadArm calls follow; each item's
			// position in this list is the index that the quick slots store.
			o.writeInt(MENU_ARM.Count);
			for (int k = 0; k < MENU_ARM.Count; k++)
			{
				WriteArm(o, (Arm)MENU_ARM[k]);
			}
			// Only the selected role's equipment is stored, one WriteArm per slot; LoadGame reads
			// back as many slots as the rebuilt role's array has.
			o.writeInt(Torlero.Game.RoleData.selectedRole);
			Arm[] equip = Torlero.Game.RoleData.GetRoleData(Torlero.Game.RoleData.selectedRole).equipment;
			for (int k = 0; k < equip.Length; k++)
			{
				WriteArm(o, equip[k]);
			}
			for (int k = 0; k < SetKey.SET_KEY_LEN; k++)
			{
				SetKey s = SetKey.SetKeyList[k];
				// Each slot takes two ints: the slot kind (-1 when empty, followed by 0) and a
				// reference, which is the bag index for goods and the skill's indexOfIni
				// otherwise. A goods slot whose item is no longer in the bag gets -1 from IndexOf,
				// and LoadGame skips it.
				o.writeInt(s == null ? -1 : s.bSort);
				o.writeInt(s == null ? 0 : s.bSort == SetKey.USE_GOODS ? MENU_ARM.IndexOf(s.arm) : s.skill.indexOfIni);
			}
			WriteInts(o, new int[] { money, achievePoint, Achieve.calcKillMonsterCount, Achieve.calcKillBossCount, Achieve.calcRoleDeadCount, Achieve.calcUseSkillCount, Achieve.calcRecoverCount, Achieve.calcTeammateCount, Achieve.calcUseItemCount });
			for (int k = 0; k < Achieve.achieveList.Count; k++)
			{
				o.writeInt(((Achieve)Achieve.achieveList[k]).state);
			}
			// Only element 0 of each mission row is kept; LoadGame rebuilds every row as a
			// one-element array holding that id.
			int[] m = new int[Mission.mstSql.Count];
			for (int k = 0; k < m.Length; k++)
			{
				m[k] = ((int[])Mission.mstSql[k])[0];
			}
			WriteInts(o, m);
			// Each variable is written as name, value, then type; the order in which vars
			// enumerates them is the order in the file.
			o.writeInt(vars.Count);
			foreach (Var v in vars.Values)
			{
				o.writeUTF(v.name);
				o.writeInt(v.value);
				o.writeInt(v.type);
			}
			o.writeInt(Script.scripts.Count);
			foreach (Script z in Script.scripts)
			{
				WriteInts(o, new int[] { z.type, z.areaX, z.areaY, z.areaWidth, z.areaHeight });
				o.writeUTF(z.name);
			}
			// Other living characters with playType 0 keep only their role id, position and hp;
			// the hero is left out because its data is stored above.
			ArrayList actors = new ArrayList();
			foreach (Animation a in animations)
			{
				if (a != player && a.playType == 0 && !((Plays)a).isDead)
				{
					actors.Add(a);
				}
			}
			o.writeInt(actors.Count);
			foreach (Plays a in actors)
			{
				WriteInts(o, new int[] { a.roleId, a.worldX, a.worldY, a.hp });
			}
			// Milliseconds accumulated by Run, written as a long and read back with ReadLong.
			o.writeLong(playTime);
			GameMain.save(o.toByteArray(), SavePath);
		}

		/// <summary>
		/// Continue: with no save the title stays and says so; else the hero is rebuilt from its
		/// row, the saved map loaded and the hero put back, in play.
		/// </summary>
		public static void LoadGame()
		{
			DataInputStream input = OpenSave(SavePath);
			if (input == null)
			{
				SoftMessage.AddMessage("没有存档");
				return;
			}
			Menu.DelMenuID(-1);
			// Every field is read in exactly the order SaveGame wrote it; a field added or moved
			// on one side shifts every later read.
			string map = input.ReadUTF();
			int[] stats = ReadInts(input);
			// The hero is rebuilt from its role id and then overwritten with the saved values; its
			// position is set only at the end, after the map and the other characters are loaded.
			Plays p = player = new Plays(stats[0]);
			p.level = stats[3];
			p.exp = stats[4];
			p.hp = stats[5];
			p.maxHp = stats[6];
			p.mp = stats[7];
			p.maxMp = stats[8];
			p.attackPower = stats[9];
			p.defendPower = stats[10];
			p.magicPower = stats[11];
			p.powerRate = stats[12];
			p.passRate = stats[13];
			Skill.useSkillCD = ReadInts(input);
			Skill.SKILL_POINT = input.ReadInt();
			// The bag is filled before the quick slots because slot entries are indexes into it.
			MENU_ARM.Clear();
			for (int k = input.ReadInt(); k > 0; k--)
			{
				MENU_ARM.Add(ReadArm(input));
			}
			Torlero.Game.RoleData.selectedRole = input.ReadInt();
			Torlero.Game.RoleData.InitRoleData(new int[] { Torlero.Game.RoleData.selectedRole });
			// InitRoleData rebuilds the selected role so that its equipment array exists; the
			// saved items are written into that array in place.
			Arm[] equip = Torlero.Game.RoleData.GetRoleData(Torlero.Game.RoleData.selectedRole).equipment;
			// The saved stats hold the equipment's bonuses; only Arm's static effects are put back.
			Arm.moneyBonus = Arm.specialBTotal = Arm.equipEffectRate = Arm.equipEffectState = 0;
			for (int k = 0; k < equip.Length; k++)
			{
				equip[k] = ReadArm(input);
				if (equip[k] != null)
				{
					// A throwaway Plays receives ArmData's effect on a character, so the hero's
					// saved stats are not raised a second time.
					Arm.ArmData(new Plays(), equip[k], 0);
				}
			}
			// Slots start cleared; a goods entry of -1, or a kind that is neither goods nor skill,
			// leaves its slot empty.
			SetKey.ResetAll();
			for (int k = 0; k < SetKey.SET_KEY_LEN; k++)
			{
				int sort = input.ReadInt(), n = input.ReadInt();
				if (sort == SetKey.USE_GOODS && n >= 0)
				{
					SetKey.SetKeys(k, (Arm)MENU_ARM[n]);
				}
				else if (sort == SetKey.USE_SKILL)
				{
					SetKey.SetKeys(k, new Skill(n));
				}
			}
			int[] counters = ReadInts(input);
			money = counters[0];
			achievePoint = counters[1];
			Achieve.calcKillMonsterCount = counters[2];
			Achieve.calcKillBossCount = counters[3];
			Achieve.calcRoleDeadCount = counters[4];
			Achieve.calcUseSkillCount = counters[5];
			Achieve.calcRecoverCount = counters[6];
			Achieve.calcTeammateCount = counters[7];
			Achieve.calcUseItemCount = counters[8];
			for (int k = 0; k < Achieve.achieveList.Count; k++)
			{
				((Achieve)Achieve.achieveList[k]).state = input.ReadInt();
			}
			Mission.mstSql.Clear();
			foreach (int id in ReadInts(input))
			{
				Mission.mstSql.Add(new int[] { id });
			}
			// Clearing first drops variables that are not in the save; SetValues and SetState
			// recreate each one, value first and type second, in file order.
			vars.Clear();
			for (int k = input.ReadInt(); k > 0; k--)
			{
				string name = input.ReadUTF();
				SetValues(name, input.ReadInt());
				SetState(name, input.ReadInt());
			}
			// The zones and characters stored after the variables are added only once the saved
			// map has been loaded.
			LoadMap(map);
			for (int k = input.ReadInt(); k > 0; k--)
			{
				int[] z = ReadInts(input);
				Script.AddScript(new Script(z[0], z[1], z[2], z[3], z[4], input.ReadUTF()));
			}
			for (int k = input.ReadInt(); k > 0; k--)
			{
				int[] a = ReadInts(input);
				Plays n = new Plays(a[0]);
				n.worldX = a[1];
				n.worldY = a[2];
				n.hp = a[3];
				SpriteAdd(n);
			}
			playTime = input.ReadLong();
			// The saved position is applied last and passed to Script_SetNpcLocal before the
			// switch to play mode 2.
			p.worldX = stats[1];
			p.worldY = stats[2];
			instance.Script_SetNpcLocal(p.worldX, p.worldY);
			ChangeMode(2);
		}

		public static void SaveSeting()
		{
			DataOutputStream o = new DataOutputStream(new MemoryStream());
			// LoadSeting reads these fields back in the same order.
			o.writeBoolean(soundIsChecked);
			o.writeBoolean(musicSwitch);
			o.writeUTF(strP1);
			o.writeUTF(strLua);
			GameMain.save(o.toByteArray(), SetingPath);
		}

		public static void LoadSeting()
		{
			// With no settings file, the current sound and text values stay as they are.
			DataInputStream input = OpenSave(SetingPath);
			if (input == null)
			{
				return;
			}
			soundIsChecked = input.ReadBoolean();
			musicSwitch = input.ReadBoolean();
			strP1 = input.ReadUTF();
			strLua = input.ReadUTF();
		}

		/// <summary>
		/// Null when the file is not there (GameMain.load throws).
		/// </summary>
		static DataInputStream OpenSave(string path)
		{
			try
			{
				return new DataInputStream(new MemoryStream(GameMain.load(path)));
			}
			catch (IOException)
			{
				return null;
			}
		}

		/// <summary>
		/// Length first, -1 for null.
		/// </summary>
		static void WriteInts(DataOutputStream o, int[] a)
		{
			// Example: {3, 7} writes 2, 3, 7 and null writes only -1; ReadInts turns -1 back into
			// null, and a length of 0 gives an empty array.
			o.writeInt(a == null ? -1 : a.Length);
			for (int k = 0; a != null && k < a.Length; k++)
			{
				o.writeInt(a[k]);
			}
		}

		static int[] ReadInts(DataInputStream input)
		{
			int n = input.ReadInt();
			if (n < 0)
			{
				return null;
			}
			int[] a = new int[n];
			for (int k = 0; k < n; k++)
			{
				a[k] = input.ReadInt();
			}
			return a;
		}

		/// <summary>
		/// The row id (-1 = empty) and what was rolled or added to it; stats are rebuilt by Updata.
		/// </summary>
		static void WriteArm(DataOutputStream o, Arm a)
		{
			// Nothing follows a -1, so ReadArm stops after the id for an empty slot.
			o.writeInt(a == null ? -1 : a.id);
			if (a != null)
			{
				WriteInts(o, new int[] { a.count, a.quality, a.plusLevel, a.refineCount, a.maxHoles });
				WriteInts(o, a.propIds);
				WriteInts(o, a.propValues);
				WriteInts(o, a.holes);
			}
		}

		static Arm ReadArm(DataInputStream input)
		{
			int id = input.ReadInt();
			if (id < 0)
			{
				return null;
			}
			// Built with count 1, then the saved count replaces it; holeCount comes from the holes
			// array (0 when it is null), and Updata runs only after every field is set.
			Arm a = new Arm(id, 1);
			int[] v = ReadInts(input);
			a.count = v[0];
			a.quality = v[1];
			a.plusLevel = v[2];
			a.refineCount = v[3];
			a.maxHoles = v[4];
			a.propIds = ReadInts(input);
			a.propValues = ReadInts(input);
			a.holes = ReadInts(input);
			a.holeCount = a.holes == null ? 0 : a.holes.Length;
			a.Updata();
			return a;
		}
	}
}
