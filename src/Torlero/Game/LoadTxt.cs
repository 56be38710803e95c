/*
 * Collects text strings in VLoadTxt; ResetTxt picks one by Win.GetRandom over the list's count and
 * stores it in txt.
 */
using System.Collections;

namespace Torlero.Game
{
	public class LoadTxt
	{
		internal static string txt;

		internal static ArrayList VLoadTxt = new ArrayList();

		public LoadTxt()
		{
		}

		public static void AddTxt(string _Txt)
		{
			VLoadTxt.Add(_Txt);
		}

		public static void ResetTxt()
		{
			int random = Win.GetRandom(0, VLoadTxt.Count);
			txt = (string)VLoadTxt[random];
		}
	}
}
