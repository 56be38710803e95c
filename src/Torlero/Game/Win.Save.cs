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
		public static string mapName;
		public static string SavePath = "/save.dat", SetingPath = "/seting.dat";

		public static void SaveGame()
		{
			DataOutputStream o = new DataOutputStream(new MemoryStream());
			Plays p = ࢴ;
			o.writeUTF(mapName);
			WriteInts(o, new int[] { p.ࡹ, p.cj, p.ࡗ, p.ru, p.ࡄ, p.hp, p.maxHp, p.mp, p.ࢡ, p.attackPower, p.defendPower, p.magicPower, p.rs, p.rt });
			WriteInts(o, Skill.useSkillCD);
			o.writeInt(Skill.SKILL_POINT);
			o.writeInt(ࠑ.Count);
			for (int k = 0; k < ࠑ.Count; k++)
			{
				WriteArm(o, (Arm)ࠑ[k]);
			}
			o.writeInt(Torlero.Game.RoleData.vm);
			Arm[] equip = Torlero.Game.RoleData.GetRoleData(Torlero.Game.RoleData.vm).ࡊ;
			for (int k = 0; k < equip.Length; k++)
			{
				WriteArm(o, equip[k]);
			}
			for (int k = 0; k < SetKey.SET_KEY_LEN; k++)
			{
				SetKey s = SetKey.SetKeyList[k];
				o.writeInt(s == null ? -1 : s.bSort);
				o.writeInt(s == null ? 0 : s.bSort == SetKey.USE_GOODS ? ࠑ.IndexOf(s.arm) : s.skill.indexOfIni);
			}
			WriteInts(o, new int[] { money, achievePoint, Achieve.calcKillMonsterCount, Achieve.calcKillBossCount, Achieve.calcRoleDeadCount, Achieve.calcUseSkillCount, Achieve.calcRecoverCount, Achieve.calcTeammateCount, Achieve.calcUseItemCount });
			for (int k = 0; k < Achieve.achieveList.Count; k++)
			{
				o.writeInt(((Achieve)Achieve.achieveList[k]).state);
			}
			int[] m = new int[Mission.mstSql.Count];
			for (int k = 0; k < m.Length; k++)
			{
				m[k] = ((int[])Mission.mstSql[k])[0];
			}
			WriteInts(o, m);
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
			ArrayList actors = new ArrayList();
			foreach (Animation a in zo)
			{
				if (a != ࢴ && a.playType == 0 && !((Plays)a).isDead)
				{
					actors.Add(a);
				}
			}
			o.writeInt(actors.Count);
			foreach (Plays a in actors)
			{
				WriteInts(o, new int[] { a.ࡹ, a.cj, a.ࡗ, a.hp });
			}
			o.writeLong(playTime);
			GameMain.save(o.toByteArray(), SavePath);
		}

		/// <summary>
		/// Continue: with no save the title stays and says so; else the hero is rebuilt from its
		/// row, the saved map loaded and the hero put back, in play.
		/// </summary>
		public static void LoadGame()
		{
			DataInputStream i = OpenSave(SavePath);
			if (i == null)
			{
				SoftMessage.AddMessage("没有存档");
				return;
			}
			Menu.DelMenuID(-1);
			string map = i.ReadUTF();
			int[] s = ReadInts(i);
			Plays p = ࢴ = new Plays(s[0]);
			p.ru = s[3];
			p.ࡄ = s[4];
			p.hp = s[5];
			p.maxHp = s[6];
			p.mp = s[7];
			p.ࢡ = s[8];
			p.attackPower = s[9];
			p.defendPower = s[10];
			p.magicPower = s[11];
			p.rs = s[12];
			p.rt = s[13];
			Skill.useSkillCD = ReadInts(i);
			Skill.SKILL_POINT = i.ReadInt();
			ࠑ.Clear();
			for (int k = i.ReadInt(); k > 0; k--)
			{
				ࠑ.Add(ReadArm(i));
			}
			Torlero.Game.RoleData.vm = i.ReadInt();
			Torlero.Game.RoleData.InitRoleData(new int[] { Torlero.Game.RoleData.vm });
			Arm[] equip = Torlero.Game.RoleData.GetRoleData(Torlero.Game.RoleData.vm).ࡊ;
			// The saved stats hold the equipment's bonuses; only Arm's static effects are put back.
			Arm.ev = Arm.ࠅ = Arm.ࢱ = Arm.ew = 0;
			for (int k = 0; k < equip.Length; k++)
			{
				equip[k] = ReadArm(i);
				if (equip[k] != null)
				{
					Arm.ArmData(new Plays(), equip[k], 0);
				}
			}
			SetKey.ResetAll();
			for (int k = 0; k < SetKey.SET_KEY_LEN; k++)
			{
				int sort = i.ReadInt(), n = i.ReadInt();
				if (sort == SetKey.USE_GOODS && n >= 0)
				{
					SetKey.SetKeys(k, (Arm)ࠑ[n]);
				}
				else if (sort == SetKey.USE_SKILL)
				{
					SetKey.SetKeys(k, new Skill(n));
				}
			}
			int[] c = ReadInts(i);
			money = c[0];
			achievePoint = c[1];
			Achieve.calcKillMonsterCount = c[2];
			Achieve.calcKillBossCount = c[3];
			Achieve.calcRoleDeadCount = c[4];
			Achieve.calcUseSkillCount = c[5];
			Achieve.calcRecoverCount = c[6];
			Achieve.calcTeammateCount = c[7];
			Achieve.calcUseItemCount = c[8];
			for (int k = 0; k < Achieve.achieveList.Count; k++)
			{
				((Achieve)Achieve.achieveList[k]).state = i.ReadInt();
			}
			Mission.mstSql.Clear();
			foreach (int id in ReadInts(i))
			{
				Mission.mstSql.Add(new int[] { id });
			}
			vars.Clear();
			for (int k = i.ReadInt(); k > 0; k--)
			{
				string name = i.ReadUTF();
				SetValues(name, i.ReadInt());
				SetState(name, i.ReadInt());
			}
			LoadMap(map);
			for (int k = i.ReadInt(); k > 0; k--)
			{
				int[] z = ReadInts(i);
				Script.AddScript(new Script(z[0], z[1], z[2], z[3], z[4], i.ReadUTF()));
			}
			for (int k = i.ReadInt(); k > 0; k--)
			{
				int[] a = ReadInts(i);
				Plays n = new Plays(a[0]);
				n.cj = a[1];
				n.ࡗ = a[2];
				n.hp = a[3];
				SpriteAdd(n);
			}
			playTime = i.ReadLong();
			p.cj = s[1];
			p.ࡗ = s[2];
			abf.Script_SetNpcLocal(p.cj, p.ࡗ);
			ChangeMode(2);
		}

		public static void SaveSeting()
		{
			DataOutputStream o = new DataOutputStream(new MemoryStream());
			o.writeBoolean(soundIsChecked);
			o.writeBoolean(musicSwitch);
			o.writeUTF(strP1);
			o.writeUTF(strLua);
			GameMain.save(o.toByteArray(), SetingPath);
		}

		public static void LoadSeting()
		{
			DataInputStream i = OpenSave(SetingPath);
			if (i == null)
			{
				return;
			}
			soundIsChecked = i.ReadBoolean();
			musicSwitch = i.ReadBoolean();
			strP1 = i.ReadUTF();
			strLua = i.ReadUTF();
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
			o.writeInt(a == null ? -1 : a.Length);
			for (int k = 0; a != null && k < a.Length; k++)
			{
				o.writeInt(a[k]);
			}
		}

		static int[] ReadInts(DataInputStream i)
		{
			int n = i.ReadInt();
			if (n < 0)
			{
				return null;
			}
			int[] a = new int[n];
			for (int k = 0; k < n; k++)
			{
				a[k] = i.ReadInt();
			}
			return a;
		}

		/// <summary>
		/// The row id (-1 = empty) and what was rolled or added to it; stats are rebuilt by Updata.
		/// </summary>
		static void WriteArm(DataOutputStream o, Arm a)
		{
			o.writeInt(a == null ? -1 : a.id);
			if (a != null)
			{
				WriteInts(o, new int[] { a.count, a.quality, a.plusLevel, a.refineCount, a.maxHoles });
				WriteInts(o, a.propIds);
				WriteInts(o, a.propValues);
				WriteInts(o, a.holes);
			}
		}

		static Arm ReadArm(DataInputStream i)
		{
			int id = i.ReadInt();
			if (id < 0)
			{
				return null;
			}
			Arm a = new Arm(id, 1);
			int[] v = ReadInts(i);
			a.count = v[0];
			a.quality = v[1];
			a.plusLevel = v[2];
			a.refineCount = v[3];
			a.maxHoles = v[4];
			a.propIds = ReadInts(i);
			a.propValues = ReadInts(i);
			a.holes = ReadInts(i);
			a.holeCount = a.holes == null ? 0 : a.holes.Length;
			a.Updata();
			return a;
		}
	}
}
