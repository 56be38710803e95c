using System.Collections;

namespace Torlero.Game
{
	public class Frame
	{
		internal Rection attackRect;

		internal Rection bodyRect;

		internal ArrayList frameRects;

		internal ArrayList menuItems;

		public Frame()
		{
			attackRect = new Rection();
			bodyRect = new Rection();
			frameRects = new ArrayList();
		}

		/// <summary>
		/// Returns null when k is outside menuItems or menuItems is absent.
		/// </summary>
		public Torlero.Game.MenuItem GetMenuItem(int index)
		{
			if (MyUtil.IsVectorOut(index, menuItems))
			{
				return null;
			}
			return (Torlero.Game.MenuItem)menuItems[index];
		}

		public Torlero.Game.MenuItem GetMenuItem(string name)
		{
			if (name == null || menuItems == null)
			{
				return null;
			}
			for (int i = 0; i < menuItems.Count; i++)
			{
				Torlero.Game.MenuItem mItem;
				// Returns the first item with a matching name; items without a name are skipped.
				if ((mItem = (Torlero.Game.MenuItem)menuItems[i]).name != null && mItem.name.Equals((object)name))
				{
					return mItem;
				}
			}
			return null;
		}

		/// <summary>
		/// Throws when _Index is outside rect.
		/// </summary>
		public FrameRect GetRect(int index)
		{
			return (FrameRect)frameRects[index];
		}
	}
}
