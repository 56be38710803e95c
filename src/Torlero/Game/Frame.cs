using System.Collections;

namespace Torlero.Game
{
	public class Frame
	{
		internal Rection VHitRection;

		internal Rection HHitRection;

		internal ArrayList FRECT;

		internal ArrayList MenuItem;

		public Frame()
		{
			VHitRection = new Rection();
			HHitRection = new Rection();
			FRECT = new ArrayList();
		}

		/// <summary>
		/// Returns null when k is outside MenuItem or MenuItem is absent.
		/// </summary>
		public Torlero.Game.MenuItem GetMenuItem(int k)
		{
			if (MyUtil.IsVectorOut(k, MenuItem))
			{
				return null;
			}
			return (Torlero.Game.MenuItem)MenuItem[k];
		}

		public Torlero.Game.MenuItem GetMenuItem(string idStr)
		{
			if (idStr == null || MenuItem == null)
			{
				return null;
			}
			for (int i = 0; i < MenuItem.Count; i++)
			{
				Torlero.Game.MenuItem mItem;
				// Returns the first item with a matching id; items without an id are skipped.
				if ((mItem = (Torlero.Game.MenuItem)MenuItem[i]).name != null && mItem.name.Equals((object)idStr))
				{
					return mItem;
				}
			}
			return null;
		}

		/// <summary>
		/// Throws when _Index is outside FRECT.
		/// </summary>
		public FrameRect GetRect(int _Index)
		{
			return (FrameRect)FRECT[_Index];
		}
	}
}
