namespace Torlero.Game
{
	public class FrameRect
	{
		internal short moduleID;

		internal short dx;

		internal short dy;

		internal short wPos;

		internal short w;

		internal short h;

		internal short hType;

		internal int express;

		internal int hUiId;

		/// <summary>
		/// express starts at 100 so short-form rects get the default.
		/// </summary>
		public FrameRect(int lc, int wl, int cl, int ll)
		{
			express = 100;
			moduleID = (short)lc;
			dx = (short)wl;
			dy = (short)cl;
			wPos = (short)ll;
		}

		public FrameRect(int lc, int wl, int cl, int ll, int lp, int wp, int cp, int hc, int lw)
		{
			express = 100;
			moduleID = (short)lc;
			dx = (short)wl;
			dy = (short)cl;
			wPos = (short)ll;
			w = (short)lp;
			h = (short)wp;
			hType = (short)cp;
			// Only the low 8 bits of hc are kept, so express is 0..255 here.
			express = (byte)hc;
			hUiId = lw;
		}
	}
}
