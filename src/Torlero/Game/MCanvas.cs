/*
 * Translates device-specific key codes into one shared set of game key codes. It also holds static
 * input flags, screen size, font-derived text metrics and a store of map grids. TransKey drops the
 * sign of a code and then tries a series of remap tables, chosen by a flag and by device-name
 * tests; a code no table matches is returned as is. TransAndroidKey does the same for Android key
 * codes with a single table. MapData keeps one static list of data/mirror grid pairs; initMapData
 * fills it, and the getters index into it by table number.
 */
using UnityEngine;
using System;
using Torlero.Game;

/// <summary>
/// mGame内核
/// </summary>

namespace Torlero.Game
{
    [System.Serializable()]
	public class MCanvas
	{
		// < Fields

		public static System.Random random = new System.Random();
		/// <summary>
		/// Logical direction and action codes 1 to 7 returned by both translators; they sit apart
		/// from the digit range 48 to 57, so the two groups never share a value.
		/// </summary>
		public const byte KEY_UP = 1; // UP
		public const byte KEY_DOWN = 2; // DOWN
        public const byte KEY_LEFT = 3;   // LEFT
        public const byte KEY_RIGHT = 4;   // RIGHT
        public const byte KEY_FIRE = 5;   // FIRE
        public const byte KEY_SELECT = 6;   // SELECT
        public const byte KEY_ENTER = 7;   // ENTER

		/// <summary>
		/// The digit values equal the ASCII codes of '0' to '9', and KEY_POUND and KEY_STAR equal
		/// the ASCII codes of '#' and '*'.
		/// </summary>
		public const byte KEY_NUM0 = 48;   // ×
		public const byte KEY_NUM1 = 49;   // □
		public const byte KEY_NUM2 = 50;   // △
        public const byte KEY_NUM3 = 51;   // ○
        public const byte KEY_NUM4 = 52;   // 4
        public const byte KEY_NUM5 = 53;   // 5
        public const byte KEY_NUM6 = 54;   // 6
        public const byte KEY_NUM7 = 55;   // 7
        public const byte KEY_NUM8 = 56;   // 8
        public const byte KEY_NUM9 = 57;   // 9
        public const byte KEY_POUND = 35;   // #
        public const byte KEY_STAR = 42;	 // *  

		/// <summary>
		/// Each value is the ASCII code of the lowercase letter in its comment; in the E62 branch
		/// of TransKey they stand for the digit, pound and star keys.
		/// </summary>
		public const byte E62_KEY_M = 109; // m
		public const byte E62_KEY_R = 114; // r
		public const byte E62_KEY_T = 116; // t
        public const byte E62_KEY_Y = 121; // y
        public const byte E62_KEY_F = 102; // f
        public const byte E62_KEY_G = 103; // g
		public const byte E62_KEY_H = 104; // h
        public const byte E62_KEY_V = 118; // v
        public const byte E62_KEY_B = 98;  // b
        public const byte E62_KEY_N = 110; // n
        public const byte E62_KEY_U = 117; // u
        public const byte E62_KEY_J = 106; // j

		/// <summary>
		/// KEY_SPACE is the ASCII space code; in the W958c branch of TransKey it stands for digit
		/// 0.
		/// </summary>
		public const byte KEY_HOME = 11;	// HOME
		public const byte KEY_SPACE = 32;  // SPACE		
		
		/// <summary>
		/// Several of these share values with the E62 set (r, t, y, f, g, h, j, v, b, n, m), so a
		/// letter's meaning depends on which device branch runs. In the W958c table most digits
		/// come from a pair of letters.
		/// </summary>
		public const byte W958C_KEY_E = 101; // e
		public const byte W958C_KEY_R = 114; // r
		public const byte W958C_KEY_T = 116; // t
		public const byte W958C_KEY_Y = 121; // y
		public const byte W958C_KEY_U = 117; // u
        public const byte W958C_KEY_I = 105; // i
        public const byte W958C_KEY_D = 100; // d
        public const byte W958C_KEY_F = 102; // f
        public const byte W958C_KEY_G = 103; // g
		public const byte W958C_KEY_H = 104; // h
		public const byte W958C_KEY_J = 106; // j
		public const byte W958C_KEY_K = 107; // k
		public const byte W958C_KEY_X = 120; // x
        public const byte W958C_KEY_C = 99;  // c
		public const byte W958C_KEY_V = 118; // v
		public const byte W958C_KEY_B = 98;  // b
		public const byte W958C_KEY_N = 110; // n
		public const byte W958C_KEY_M = 109; // m	
		/// <summary>
		/// ↑
		/// </summary>
		public const int RAW_KEY_UP = -3;                     //UP
		/// <summary>
		/// ↓
		/// </summary>
		public const int RAW_KEY_DOWN = -4;							   //DOWN

        /// <summary>
        /// Android key codes read by TransAndroidKey; its switch, unlike TransKey, works on the
        /// code as given, with no sign folding.
        /// </summary>
        public const byte ANDROID_KEY_UP = 19;   //UP
        public const byte ANDROID_KEY_DOWN = 20;   //DOWN
        public const byte ANDROID_KEY_LEFT = 21;   //LEFT
        public const byte ANDROID_KEY_RIGHT = 22;   //RIGHT

        public const byte ANDROID_KEY_CENTER = 23;

        public const byte ANDROID_KEY_OK = 66;   //OK
        public const byte ANDROID_KEY_SELECT = 45;
        public const byte ANDROID_KEY_0 = 7;   //0
        public const byte ANDROID_KEY_AT = 77;
        public const byte ANDROID_KEY_1 = 8;
		public const byte ANDROID_KEY_2 = 9;
		public const byte ANDROID_KEY_3 = 10;
        public const byte ANDROID_KEY_4 = 11;
		public const byte ANDROID_KEY_5 = 12;
		public const byte ANDROID_KEY_6 = 13;
        public const byte ANDROID_KEY_7 = 14;
        public const byte ANDROID_KEY_8 = 15;
        public const byte ANDROID_KEY_9 = 16;
        public const byte ANDROID_KEY_ALT_LEFT = 57;   //#
        public const byte ANDROID_KEY_ALT_RIGHT = 58;   //*

        internal const byte TYPE_NONE = 0;
        internal const byte TYPE_ONE = 1;
        internal const byte TYPE_TWO = 2;
        internal const byte TYPE_THREE = 3;

        /// <summary>
        /// Each colour is a packed 0xRRGGBB integer; for example COLOR_RED is 16711680 = 255 ×
        /// 65536 = 0xFF0000. Some entries with a _2 suffix repeat the value of another entry.
        /// </summary>
        internal const int COLOR_FBEECE = 16510670;
        internal const int COLOR_8BC4F9 = 9159929;
        internal const int COLOR_2376C4 = 2324164;
        internal const int COLOR_1089FD = 1083901;
        internal const int COLOR_063E73 = 409203;
        internal const int COLOR_1A1A39 = 1710649;
        internal const int COLOR_WHITE = 16777215;
        internal const int COLOR_4AEFFF = 4911103;
        internal const int COLOR_WHITE_2 = 16777215;
        internal const int COLOR_BLACK = 0;
        internal const int COLOR_RED = 16711680;
        internal const int COLOR_GREEN = 65280;
        internal const int COLOR_0050FF = 20735;
        internal const int COLOR_YELLOW = 16776960;
        internal const int COLOR_FF6C00 = 16739328;
        internal const int COLOR_0CFF00 = 851712;
        internal const int COLOR_FFF000 = 16773120;
        internal const int COLOR_FFF000_2 = 16773120;
        internal const int COLOR_EAEAE7 = 15395559;
        internal const int COLOR_91BFC9 = 9551817;
        internal const int COLOR_907CBC = 9469116;
        internal const int COLOR_FEB000 = 16691200;
        internal const int COLOR_FF00D2 = 16711890;
        internal const int COLOR_EAEAE7_2 = 15395559;
        internal const int COLOR_91BFC9_2 = 9551817;
        internal const int COLOR_907CBC_2 = 9469116;
        internal const int COLOR_FE00EF = 16646383;
        internal const int COLOR_FEB000_2 = 16691200;
        internal const int COLOR_77FE1E = 7863838;
        internal const int COLOR_B26BFE = 11693054;
        internal const int COLOR_67D5ED = 6804973;
        internal const int COLOR_AE8EAB = 11439787;
        internal const int COLOR_D3B9A1 = 13875617;
        internal const int COLOR_65CFF0 = 6672368;
        internal const int COLOR_F7EC00 = 16247808;
        internal const int COLOR_GRAY = 9803157;

        /// <summary>
        /// Static fields, so the whole process shares one set of these flags and the screen size.
        /// </summary>
        internal static bool upHeld;
        internal static bool downHeld;
        internal static bool leftHeld;
        internal static bool rightHeld;
        internal static bool fireHeld;
        internal static bool stateFlag6;
        internal static bool stateFlag7;
        internal static bool stateFlag8;
        internal static bool stateFlag9;
        internal static bool stateFlag10;
        internal static bool stateFlag11;
        internal static bool isExchangeOperateKey;
        internal static int screenWidth;
        internal static int screenHeight;
        internal static bool isOtherDevice;

        internal static UnityEngine.Font font = new Font();

        //资源
        internal static int fontSize = global::GameMain.fontSize;
        /// <summary>
        /// Static initializers run in the order they are written, so fontSize is set before these
        /// three read it. The value is read once, when the type is first initialized, and later
        /// changes to GameMain.fontSize do not reach these fields. With fontSize 20, integer
        /// division gives lineSpacing 20 + 5 = 25 and paddedSize 22.
        /// </summary>
        internal static int charHeight = MCanvas.fontSize;
        internal static int lineSpacing = MCanvas.fontSize + MCanvas.fontSize / 4;
        internal static int paddedSize = MCanvas.fontSize + 2;

        // < Functions

        public static int TransKey(int keyCode)
        {
            // Negative and positive codes for the same key are folded together here, so everything
            // below sees only values of zero or more. A raw -3 arrives as 3. Only the W958c branch
            // reads the raw code, as its pound and star keys send -3 and -4.
            int code = keyCode;
            keyCode = System.Math.Abs(keyCode);

            // This table is checked first and only when the flag is set: code 1 gives KEY_UP, 6
            // gives KEY_DOWN, 2 gives KEY_LEFT (3) and 5 gives KEY_RIGHT (4). Any other code goes
            // on to the tables below.
            if (isOtherDevice)    // 别的手机
            {
                switch (keyCode)
                {
                    case 1:
                        return KEY_UP;
                    case 6:
                        return KEY_DOWN;
                    case 2:
                        return KEY_LEFT;
                    case 5:
                        return KEY_RIGHT;
                }
            }

            // One of these two soft-key tables runs for every device. E2 and V8 send 22 to
            // KEY_ENTER and 21 to KEY_SELECT, while other devices do the reverse, so codes 10, 11,
            // 20, 21 and 22 never reach the letter tables.
            if (Device.TestDevice("E2") ||
                Device.TestDevice("V8"))
            {
                switch (keyCode)
                {
                    case 10:
                    case 22:
                        return KEY_ENTER;
                    case 11:
                    case 21:
                        return KEY_SELECT;
                    case 20:
                        return KEY_FIRE;
                }
            }
            else
            {
                switch (keyCode)
                {
                    case 10:
                    case 21:
                        return KEY_ENTER;
                    case 11:
                    case 22:
                        return KEY_SELECT;
                    case 20:
                        return KEY_FIRE;
                }
            }

            // Matched against the folded code; for example 'm' (109) returns KEY_NUM0 (48) and 'u'
            // (117) returns KEY_POUND (35).
            if (Device.TestDevice("E62"))
            {
                switch (keyCode)
                {
                    case E62_KEY_M: return KEY_NUM0;
                    case E62_KEY_R: return KEY_NUM1;
                    case E62_KEY_T: return KEY_NUM2;
                    case E62_KEY_Y: return KEY_NUM3;
                    case E62_KEY_F: return KEY_NUM4;
                    case E62_KEY_G: return KEY_NUM5;
                    case E62_KEY_H: return KEY_NUM6;
                    case E62_KEY_V: return KEY_NUM7;
                    case E62_KEY_B: return KEY_NUM8;
                    case E62_KEY_N: return KEY_NUM9;
                    case E62_KEY_U: return KEY_POUND;
                    case E62_KEY_J: return KEY_STAR;
                }
            }
            else if (Device.TestDevice("W958c"))
            {
                // Switches on the unfolded code so that -3 and -4 can reach their own cases; a
                // positive letter code is the same before and after folding. Both 'e' (101) and
                // 'r' (114) return KEY_NUM1 (49).
                switch (code)
                {
                    case W958C_KEY_M: return KEY_NUM9;
                    case W958C_KEY_N: return KEY_NUM9;

                    case W958C_KEY_E: return KEY_NUM1;
                    case W958C_KEY_R: return KEY_NUM1;

                    case W958C_KEY_T: return KEY_NUM2;
                    case W958C_KEY_Y: return KEY_NUM2;

                    case W958C_KEY_U: return KEY_NUM3;
                    case W958C_KEY_I: return KEY_NUM3;

                    case W958C_KEY_D: return KEY_NUM4;
                    case W958C_KEY_F: return KEY_NUM4;

                    case W958C_KEY_G: return KEY_NUM5;
                    case W958C_KEY_H: return KEY_NUM5;

                    case W958C_KEY_J: return KEY_NUM6;
                    case W958C_KEY_K: return KEY_NUM6;

                    case W958C_KEY_X: return KEY_NUM7;
                    case W958C_KEY_C: return KEY_NUM7;

                    case W958C_KEY_V: return KEY_NUM8;
                    case W958C_KEY_B: return KEY_NUM8;

                    case KEY_SPACE: return KEY_NUM0;

                    case -3: return KEY_POUND;
                    case -4: return KEY_STAR;
                }
            }
            // An unmatched code comes back folded. A raw -3 on a device that is not W958c returns
            // 3, the same value as KEY_LEFT.
            return keyCode;
        }

        /// <summary>
        /// Single lookup with no device tests; an unmatched Android code is returned unchanged. For
        /// example 19 becomes KEY_UP (1).
        /// </summary>
        public static int TransAndroidKey(int keyCode)
        {
            switch (keyCode)
            {
                case ANDROID_KEY_UP: return KEY_UP;
                case ANDROID_KEY_DOWN: return KEY_DOWN;
                case ANDROID_KEY_LEFT: return KEY_LEFT;
                case ANDROID_KEY_RIGHT: return KEY_RIGHT;

                case ANDROID_KEY_CENTER: return KEY_FIRE;

                case ANDROID_KEY_ALT_LEFT: return KEY_POUND;
                case ANDROID_KEY_ALT_RIGHT: return KEY_STAR;

                case ANDROID_KEY_OK: return KEY_FIRE;

                case ANDROID_KEY_SELECT: return KEY_SELECT;

                // ANDROID_KEY_0 (7) returns KEY_ENTER, and digit 0 comes from ANDROID_KEY_AT (77)
                // instead.
                case ANDROID_KEY_0: return KEY_ENTER;
                case ANDROID_KEY_1: return KEY_NUM1;
                case ANDROID_KEY_2: return KEY_NUM2;
                case ANDROID_KEY_3: return KEY_NUM3;
                case ANDROID_KEY_4: return KEY_NUM4;
                case ANDROID_KEY_5: return KEY_NUM5;
                case ANDROID_KEY_6: return KEY_NUM6;
                case ANDROID_KEY_7: return KEY_NUM7;
                case ANDROID_KEY_8: return KEY_NUM8;
                case ANDROID_KEY_9: return KEY_NUM9;
                case ANDROID_KEY_AT: return KEY_NUM0;
            }
            return keyCode;
        }
    }

    // 类

    public class MapData
    {
        // < Fields

        public int[][] mirror = null;
        /// <summary>
        /// Pairs with mirror; initMapData makes both grids the same size.
        /// </summary>
        public int[][] data = null;

        /// <summary>
        /// Non-generic list, so each getter casts its entry back to MapData. Entry i belongs to
        /// table i, for i from 0 to tableCount - 1.
        /// </summary>
        public static System.Collections.ArrayList mapList = new System.Collections.ArrayList();    // < 保存关卡数据
        public static int tableCount = 3;                                   // < 地图表格数
        //保存路况数据
        //外层为0-2，对应3张表格,内层为对应表格的数据
        public static int currentTable = 0;                                   // < 当前表格

        public static int levelCount = 0;                                // < 关卡数

        /// <summary>
        /// Stores the array references as given, so the caller and this entry share the same grids.
        /// </summary>
        public MapData(int[][] data, int[][] mirror)
        {
            this.data = data;
            this.mirror = mirror;
        }

        /// <summary>
        /// Reads the table chosen by currentTable; the overload below does the work.
        /// </summary>
        public static int[][] getMapData()
        {
            return MapData.getMapData(currentTable);
        }

        public static int[][] getMapMirr()
        {
            return MapData.getMapMirr(currentTable);
        }

        /// <summary>
        /// Returns null only when the list is empty. Any other index outside 0 to Count - 1 makes
        /// the ArrayList indexer throw ArgumentOutOfRangeException.
        /// </summary>
        public static int[][] getMapMirr(int index)
        {
            if (MapData.mapList.Count == 0)
            {
                return null;
            }

            MapData entry = (MapData)MapData.mapList[index];

            return entry.mirror;
        }

        /// <summary>
        /// Same checks as getMapMirr(int), but returns the data grid.
        /// </summary>
        public static int[][] getMapData(int index)
        {
            if (MapData.mapList.Count == 0)
            {
                return null;
            }

            MapData entry = (MapData)MapData.mapList[index];

            return entry.data;
        }

        /// <summary>
        /// Appends tableCount entries, and each one gets its own pair of zero-filled jagged grids.
        /// With rows 4 and columns 5 that is three entries, each holding two 4×5 grids. A second
        /// call without remove makes six entries, and indexes 0 to 2 still return the first set.
        /// </summary>
        public static void initMapData(int rows, int columns)
        {
            for (int table = 0; table < MapData.tableCount; table++)
            {
                int[][] dataGrid = new int[rows][];
                int[][] mirrorGrid = new int[rows][];
                int row;
                for (row = 0; row < rows; row++)
                {
                    dataGrid[row] = new int[columns];
                    mirrorGrid[row] = new int[columns];
                }
                MapData entry = new MapData(dataGrid, mirrorGrid);
                MapData.mapList.Add(entry);
            }
        }

        /// <summary>
        /// The @ prefix lets the name be used as written. Once the list is cleared, the getters
        /// return null until initMapData runs again.
        /// </summary>
        public static void @remove()
        {
            mapList.Clear();
        }
    }
}
