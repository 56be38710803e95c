using System;
using System.Collections;

namespace Torlero.Game
{
    public class RoleData
    {
        /// <summary>
        /// Shared across all instances: the role list and slot count are static.
        /// </summary>
        internal static int vm;
        internal static int roleCount;
        internal Arm[] ࡊ;
        internal int level;
        internal int exp;
        internal int hp;
        internal int maxHp;
        internal int mp;
        internal int maxMp;
        internal int attack;
        internal int defense;
        internal int agility;
        internal int luck;
        public RoleData()
        {
        }
        internal static int equipmentSlots = 3;
        internal static System.Collections.ArrayList roles = new System.Collections.ArrayList();
        /// <summary>
        /// Builds the default roles 0 to 10, but only when the list is empty, so existing data is
        /// kept.
        /// </summary>
        public static void InitRoleData()
        {
            if (roles.Count == 0)
            {
                int[] ids = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
                InitRoleData(ids);
            }
        }
        /// <summary>
        /// Takes a '+'-separated list of role ids, for example "0+3+7".
        /// </summary>
        public static void InitRoleData(System.String list)
        {
            System.String[] parts = Win.GetStrings(list, '+');
            int[] ids = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                ids[i] = Win.ToInt(parts[i]);
            }
            InitRoleData(ids);
        }
        /// <summary>
        /// Clears the list first, so the stored stats, and the equipment array of equipmentSlots
        /// empty slots per role, are rebuilt from scratch.
        /// </summary>
        public static void InitRoleData(int[] ids)
        {
            roles.Clear();
            for (int i = 0; i < ids.Length; i++)
            {
                Plays plays = new Plays();
                plays.InitData(ids[i]);
                RoleData data = GetPlaysData(plays);
                data.ࡊ = new Arm[equipmentSlots];
                AddRoleData(data);
            }
        }
        public static void AddRoleData(RoleData data)
        {
            roles.Add(data);
        }
        /// <summary>
        /// Any out-of-range index silently returns role 0; with an empty list this throws.
        /// </summary>
        public static RoleData GetRoleData(int index)
        {
            if (index < 0 || index >= roles.Count)
            {
                index = 0;
            }
            return (RoleData)roles[index];
        }
        public static RoleData GetPlaysData(Plays plays)
        {
            RoleData data = new RoleData();
            data.level = plays.hp;
            data.exp = plays.maxHp;
            data.hp = plays.mp;
            data.maxHp = plays.ࢡ;
            data.mp = plays.attackPower;
            data.maxMp = plays.defendPower;
            data.attack = plays.rs;
            data.defense = plays.rt;
            data.agility = plays.ru;
            data.luck = plays.ࡄ;
            return data;
        }
        /// <summary>
        /// Copies stored stats into plays; SetPlaysDataID performs the reverse copy, and the two
        /// must list the same fields.
        /// </summary>
        public static void GetPlaysDataID(Plays plays, int index)
        {
            RoleData data = GetRoleData(index);
            if (data == null || plays == null)
            {
                return;
            }
            plays.hp = data.level;
            plays.maxHp = data.exp;
            plays.mp = data.hp;
            plays.ࢡ = data.maxHp;
            plays.attackPower = data.mp;
            plays.defendPower = data.maxMp;
            plays.rs = data.attack;
            plays.rt = data.defense;
            plays.ru = data.agility;
            plays.ࡄ = data.luck;
        }
        public static void SetPlaysDataID(Plays plays, int index)
        {
            RoleData data = GetRoleData(index);
            if (data == null || plays == null)
            {
                return;
            }
            data.level = plays.hp;
            data.exp = plays.maxHp;
            data.hp = plays.mp;
            data.maxHp = plays.ࢡ;
            data.mp = plays.attackPower;
            data.maxMp = plays.defendPower;
            data.attack = plays.rs;
            data.defense = plays.rt;
            data.agility = plays.ru;
            data.luck = plays.ࡄ;
        }
    }
}
