/*
 * Plain map position with an optional angle used for trail points.
 */
namespace Torlero.Game
{
	public class Point
	{
		public int x;
		public int y;
		public short Angle;
		public Point()
		{
		}
		public Point(int x, int y)
		{
			this.x = x;
			this.y = y;
		}
	}
}
