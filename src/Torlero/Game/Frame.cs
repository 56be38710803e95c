using System.Collections;

namespace Torlero.Game
{
	public class Frame
	{
		internal Rection rect_a;

		internal Rection rect_b;

		internal ArrayList rect;

		internal ArrayList ࡾ;

		public Frame()
		{
			rect_a = new Rection();
			rect_b = new Rection();
			rect = new ArrayList();
		}

		/// <summary>
		/// Returns null when k is outside ࡾ or ࡾ is absent.
		/// </summary>
		public Torlero.Game.MenuItem GetMenuItem(int k)
		{
			if (MyUtil.IsVectorOut(k, ࡾ))
			{
				return null;
			}
			return (Torlero.Game.MenuItem)ࡾ[k];
		}

		public Torlero.Game.MenuItem GetMenuItem(string idStr)
		{
			if (idStr == null || ࡾ == null)
			{
				return null;
			}
			for (int i = 0; i < ࡾ.Count; i++)
			{
				Torlero.Game.MenuItem mItem;
				// Returns the first item with a matching name; items without a name are skipped.
				if ((mItem = (Torlero.Game.MenuItem)ࡾ[i]).name != null && mItem.name.Equals((object)idStr))
				{
					return mItem;
				}
			}
			return null;
		}

		/// <summary>
		/// Throws when _Index is outside rect.
		/// </summary>
		public FrameRect GetRect(int _Index)
		{
			return (FrameRect)rect[_Index];
		}
	}
}
