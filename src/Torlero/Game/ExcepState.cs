/*
 * Loads one status-effect definition from a shared table that InitData must fill first. The
 * constructor copies columns 1 to 23 of the row for the given id into fields, packs the alpha and
 * colour channels into one ARGB int, and fetches the name and description strings.
 */
using Torlero.Game;
using System;

namespace Torlero.Game {
	public class ExcepState {
		internal int id; // id
		internal int accuracy; // do chinh xac
		internal int time; //  remaining time
		internal int spare;
		internal int tickInterval;
		internal int defense;
		internal int speedDown;
		internal int hp; //  hp
		internal int iconAction;
		internal int mp; //  mp
		internal int endIconAction;
		internal int attack; //  Num Of Attack
		internal int endIconTime;
		internal int iconOffsetMode;
		internal int blockMove;
		internal int blockUpdate;
		internal int blockAttack;
		internal int blockAI;
		internal int value17;
		internal int color;
		internal int exp;
		internal int gold;
		internal int duration;
		internal string name;
		internal string info;
		internal int alpha;
		internal int red; // for color
		internal int green;
		internal int blue;

		public ExcepState(int stateId) {
			// column advances after each read, so the order of the assignments fixes which column
			// each field gets; inserting a read shifts every later field by one.
			int column = 1;
			id = stateId;
			accuracy = ExcepState.data.GetValue(stateId, column++);      // ACCURATE
			time = ExcepState.data.GetValue(stateId, column++);      // remaining time
			tickInterval = ExcepState.data.GetValue(stateId, column++);
			defense = ExcepState.data.GetValue(stateId, column++);
			speedDown = ExcepState.data.GetValue(stateId, column++);
			hp = ExcepState.data.GetValue(stateId, column++);      // HP
			iconAction = ExcepState.data.GetValue(stateId, column++);
			mp = ExcepState.data.GetValue(stateId, column++);      // MP
			endIconAction = ExcepState.data.GetValue(stateId, column++);
			attack = ExcepState.data.GetValue(stateId, column++);      // ATACK
			endIconTime = ExcepState.data.GetValue(stateId, column++);
			iconOffsetMode = ExcepState.data.GetValue(stateId, column++);
			blockMove = ExcepState.data.GetValue(stateId, column++);
			blockUpdate = ExcepState.data.GetValue(stateId, column++);
			blockAttack = ExcepState.data.GetValue(stateId, column++);
			blockAI = ExcepState.data.GetValue(stateId, column++);
			value17 = ExcepState.data.GetValue(stateId, column++);
			alpha = ExcepState.data.GetValue(stateId, column++);
			red = ExcepState.data.GetValue(stateId, column++);
			green = ExcepState.data.GetValue(stateId, column++);
			blue = ExcepState.data.GetValue(stateId, column++);
			exp = ExcepState.data.GetValue(stateId, column++);      // EXP
			gold = ExcepState.data.GetValue(stateId, column++);      // GOLD
			color = GetColor(this.red, this.green, this.blue, this.alpha); // Color
			// The starting time is kept as the full duration while time counts down.
			duration = time;
			// Get String
			name = ExcepState.data.GetString(TextName, stateId);
			// GetString takes the text row first and the state id second, the reverse of GetValue.
			info = ExcepState.data.GetString(TextInfo, stateId);
		}

		public static int GetColor(int red, int green, int blue, int alpha) {
			// Each channel is masked to eight bits, so 256 becomes 0. Red 255, green 128, blue 0
			// and alpha 255 give 0xFFFF8000, which is negative as an int because alpha fills the
			// sign bit.
			return ((alpha & 0xff) << 24 | (red & 0xff) << 16 | (green & 0xff) << 8 | blue & 0xff);
		}

		internal const byte Type0 = 0;
		internal const byte Type1 = 1;
		internal const byte Type2 = 2;
		internal const byte Type3 = 3;
		internal const byte Type4 = 4;
		internal const byte Type5 = 5;
		internal const byte Type6 = 6;
		internal const byte Type7 = 7;
		internal const byte Type8 = 8;
		internal const byte Type9 = 9;
		internal const byte Type10 = 10;
		internal const byte Type11 = 11;
		internal const byte Type12 = 12;
		internal const byte Type13 = 13;
		internal const byte Type14 = 14;
		internal const byte Type15 = 15;
		internal const byte Type16 = 16;
		internal const byte Type17 = 17;
		internal const byte Type18 = 18;
		internal const byte Type19 = 19;
		internal const byte TextName = 0;
		internal const byte TextInfo = 1;
		internal static FinalData data;

		public static void InitData(String path) {
			// Replaces the shared table; states already built keep the values they copied.
			data = new FinalData(path);
		}
	}
}
