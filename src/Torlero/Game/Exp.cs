/*
 * Returns column 1 of the row for a level from a shared table, or 900000000 once the level reaches
 * the table's row count; InitData must run first.
 */
using Torlero.Game;
using System;

namespace Torlero.Game {
	public class Exp {
		internal static FinalData data;

		public Exp() { }

		public static void InitData(String path) {
			Exp.data = new FinalData(path);
		}

		public static int GetNextExp(int level) {
			if (level >= Exp.data.DataLineNum) {
				return 900000000;// MAX_EXO
			}
			return Exp.data.GetValue(level, 1);
		}
	}
}
