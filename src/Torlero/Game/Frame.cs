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
		/// Returns null when index is outside menuItems or menuItems is absent.
		/// </summary>
		public MenuItem GetMenuItem(int index)
		{
			if (MyUtil.IsVectorOut(index, menuItems))
			{
				return null;
			}
			return (MenuItem)menuItems[index];
		}

		public MenuItem GetMenuItem(string name)
		{
			if (name == null || menuItems == null)
			{
				return null;
			}
			for (int i = 0; i < menuItems.Count; i++)
			{
				MenuItem mItem;
				// Returns the first item with a matching name; items without a name are skipped.
				if ((mItem = (MenuItem)menuItems[i]).name != null && mItem.name.Equals(name))
				{
					return mItem;
				}
			}
			return null;
		}

		/// <summary>
		/// Throws when index is outside frameRects.
		/// </summary>
		public FrameRect GetRect(int index)
		{
			return (FrameRect)frameRects[index];
		}
	}
}
