/*
 * Keeps a static list of role stat snapshots, one RoleData per role id. InitRoleData builds each
 * entry by creating a Plays, loading it with InitData and copying its ten stat fields.
 * GetPlaysDataID copies a stored entry into a Plays, and SetPlaysDataID copies a Plays back into
 * its entry. Any index outside the list is treated as 0, so at least one role must be loaded
 * before these are used.
 */
using System;
using System.Collections;

namespace Torlero.Game
{
    public class RoleData
    {
        /// <summary>
        /// Index of the current role in roles; static, like the role list and slot count.
        /// </summary>
        internal static int selectedRole;
        internal static int roleCount;
        internal Arm[] equipment;
        internal int hp;
        internal int maxHp;
        internal int mp;
        internal int maxMp;
        internal int attackPower;
        internal int defendPower;
        internal int powerRate;
        internal int passRate;
        internal int level;
        internal int exp;
        public RoleData()
        {
        }
        internal static int equipmentSlots = 3;
        internal static System.Collections.ArrayList roles = new System.Collections.ArrayList();
        /// <summary>
        /// Loads the default ids 0 to 10 (eleven roles), but only when the list is empty, so
        /// earlier data is kept.
        /// </summary>
        public static void InitRoleData()
        {
            if (roles.Count == 0)
            {
                int[] ids = new int[] { 0, 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
                InitRoleData(ids);
            }
        }
        public static void InitRoleData(System.String list)
        {
            // Ids come from the parts that Win.GetStrings returns for the '+' separator, each
            // turned to an int by Win.ToInt; a list such as 0+3+7 yields three roles.
            System.String[] parts = Win.GetStrings(list, '+');
            int[] ids = new int[parts.Length];
            for (int i = 0; i < parts.Length; i++)
            {
                ids[i] = Win.ToInt(parts[i]);
            }
            InitRoleData(ids);
        }
        public static void InitRoleData(int[] ids)
        {
            // Clearing first makes this replace the whole list. Repeated ids produce separate
            // entries.
            roles.Clear();
            for (int i = 0; i < ids.Length; i++)
            {
                Plays plays = new Plays();
                plays.InitData(ids[i]);
                RoleData data = GetPlaysData(plays);
                // Each role gets equipmentSlots (3) empty slots. GetPlaysData leaves equipment
                // unset, so it is created here.
                data.equipment = new Arm[equipmentSlots];
                AddRoleData(data);
            }
        }
        public static void AddRoleData(RoleData data)
        {
            roles.Add(data);
        }
        public static RoleData GetRoleData(int index)
        {
            // Out-of-range indexes fall back to role 0 instead of failing.
            if (index < 0 || index >= roles.Count)
            {
                index = 0;
            }
            return (RoleData)roles[index];
        }
        public static RoleData GetPlaysData(Plays plays)
        {
            RoleData data = new RoleData();
            data.hp = plays.hp;
            data.maxHp = plays.maxHp;
            data.mp = plays.mp;
            data.maxMp = plays.maxMp;
            data.attackPower = plays.attackPower;
            data.defendPower = plays.defendPower;
            data.powerRate = plays.powerRate;
            data.passRate = plays.passRate;
            data.level = plays.level;
            data.exp = plays.exp;
            return data;
        }
        public static void GetPlaysDataID(Plays plays, int index)
        {
            RoleData data = GetRoleData(index);
            if (data == null || plays == null)
            {
                return;
            }
            plays.hp = data.hp;
            plays.maxHp = data.maxHp;
            plays.mp = data.mp;
            plays.maxMp = data.maxMp;
            plays.attackPower = data.attackPower;
            plays.defendPower = data.defendPower;
            plays.powerRate = data.powerRate;
            plays.passRate = data.passRate;
            plays.level = data.level;
            plays.exp = data.exp;
        }
        /// <summary>
        /// Writes the live stats back into the stored entry; an out-of-range index writes into role
        /// 0.
        /// </summary>
        public static void SetPlaysDataID(Plays plays, int index)
        {
            RoleData data = GetRoleData(index);
            if (data == null || plays == null)
            {
                return;
            }
            data.hp = plays.hp;
            data.maxHp = plays.maxHp;
            data.mp = plays.mp;
            data.maxMp = plays.maxMp;
            data.attackPower = plays.attackPower;
            data.defendPower = plays.defendPower;
            data.powerRate = plays.powerRate;
            data.passRate = plays.passRate;
            data.level = plays.level;
            data.exp = plays.exp;
        }
    }
}
