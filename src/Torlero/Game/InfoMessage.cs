/*
 * Opens a message box 176 wide and 204 high, shrunk to the screen if larger, centred and pushed
 * onto the Info stack with the grow-in effect.
 */
namespace Torlero.Game
{
	public class InfoMessage
	{
		public InfoMessage()
		{
		}

		public static void AddInfoMessage(string str, string title)
		{
			int num = 176;
			int num2 = 204;
			if (num > MCanvas.screenWidth)
			{
				num = MCanvas.screenWidth;
			}
			if (num2 > MCanvas.screenHeight)
			{
				num2 = MCanvas.screenHeight;
			}
			int num3 = (MCanvas.screenWidth - num) / 2;
			int num4 = (MCanvas.screenHeight - num2) / 2;
			Info inf = new Info(title, str, num3, num4, num, num2, 1);
			Info.AddInfo(inf);
		}
	}
}
