namespace Torlero.Game
{
	/// <summary>
	/// Integer rectangle stored as shorts; values outside the short range wrap on assignment.
	/// </summary>
	public class Rection
	{
		internal short left;
		internal short top;
		internal short width;
		internal short height;
		internal short kind;
		internal int value;
		internal int data;
		internal int index;
		public Rection()
		{
		}
		public Rection(int x, int y, int w, int h)
		{
			SetRect(x, y, w, h);
		}
		public void  SetRect(int x, int y, int w, int h)
		{
			left = (short) (x);
			top = (short) (y);
			width = (short) (w);
			height = (short) (h);
		}
		/// <summary>
		/// Centre uses integer division, so odd sizes round toward zero: (0,0,5,5) gives (2,2).
		/// </summary>
		public Point getCPoint()
		{
			return new Point(left + width / 2, top + height / 2);
		}
	}
}
