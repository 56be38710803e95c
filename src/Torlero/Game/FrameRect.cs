namespace Torlero.Game
{
	public class FrameRect
	{
		internal short moduleID;

		internal short dx;

		internal short dy;

		internal short flip;

		internal short extraWidth;

		internal short extraHeight;

		internal short angle;

		internal int alpha;

		internal int color;

		/// <summary>
		/// alpha starts at 100 so short-form rects get the default.
		/// </summary>
		public FrameRect(int module, int offsetX, int offsetY, int transform)
		{
			alpha = 100;
			moduleID = (short)module;
			dx = (short)offsetX;
			dy = (short)offsetY;
			flip = (short)transform;
		}

		public FrameRect(int module, int offsetX, int offsetY, int transform, int addedWidth, int addedHeight, int rotation, int opacity, int rgb)
		{
			alpha = 100;
			moduleID = (short)module;
			dx = (short)offsetX;
			dy = (short)offsetY;
			flip = (short)transform;
			extraWidth = (short)addedWidth;
			extraHeight = (short)addedHeight;
			angle = (short)rotation;
			// Only the low 8 bits of opacity are kept, so alpha is 0..255 here.
			alpha = (byte)opacity;
			color = rgb;
		}
	}
}
