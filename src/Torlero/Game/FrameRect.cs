namespace Torlero.Game
{
	public class FrameRect
	{
		internal short locationX;

		internal short locationY;

		internal short attack;

		internal short wPos;

		internal short lPos;

		internal short lType;

		internal short hType;

		internal int express;

		internal int hUiId;

		/// <summary>
		/// express starts at 100 so short-form rects get the default.
		/// </summary>
		public FrameRect(int lc, int wl, int cl, int ll)
		{
			express = 100;
			locationX = (short)lc;
			locationY = (short)wl;
			attack = (short)cl;
			wPos = (short)ll;
		}

		public FrameRect(int lc, int wl, int cl, int ll, int lp, int wp, int cp, int hc, int lw)
		{
			express = 100;
			locationX = (short)lc;
			locationY = (short)wl;
			attack = (short)cl;
			wPos = (short)ll;
			lPos = (short)lp;
			lType = (short)wp;
			hType = (short)cp;
			// Only the low 8 bits of hc are kept, so express is 0..255 here.
			express = (byte)hc;
			hUiId = lw;
		}
	}
}
