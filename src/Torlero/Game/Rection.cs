/*
 * Rectangle stored in short fields, so larger ints are narrowed by the casts. getCPoint rounds the
 * centre down, so (10, 20, 5, 7) gives (12, 23).
 */
namespace Torlero.Game
{
	public class Rection
	{
		internal short x;
		internal short y;
		internal short w;
		internal short h;
		internal short count;
		internal int offset;
		internal int speed;
		internal int img;
		public Rection()
		{
		}
		public Rection(int x, int y, int w, int h)
		{
			SetRect(x, y, w, h);
		}
		public void  SetRect(int x, int y, int w, int h)
		{
			this.x = (short) (x);
			this.y = (short) (y);
			this.w = (short) (w);
			this.h = (short) (h);
		}
		public Point getCPoint()
		{
			return new Point(x + w / 2, y + h / 2);
		}
	}
}
