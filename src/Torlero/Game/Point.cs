namespace Torlero.Game
{
	/// <summary>
	/// Plain mutable coordinate pair; Angle is only filled in for trail points.
	/// </summary>
	public class Point
	{
		public int X;
		public int Y;
		public short Angle;
		public Point()
		{
		}
		public Point(int x, int y)
		{
			X = x;
			Y = y;
		}
	}
}
