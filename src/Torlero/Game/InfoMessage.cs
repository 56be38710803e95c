namespace Torlero.Game
{
	public class InfoMessage
	{
		public InfoMessage()
		{
		}

		public static void AddInfoMessage(string str, string title)
		{
			// A fixed 176x204 box, shrunk to the screen if the screen is smaller, centred, and
			// grown in.
			int num = 176;
			int num2 = 204;
			if (num > MCanvas.w)
			{
				num = MCanvas.w;
			}
			if (num2 > MCanvas.h)
			{
				num2 = MCanvas.h;
			}
			int num3 = (MCanvas.w - num) / 2;
			int num4 = (MCanvas.h - num2) / 2;
			Info inf = new Info(title, str, num3, num4, num, num2, 1);
			Info.AddInfo(inf);
		}
	}
}
