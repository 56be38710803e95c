/*
 * Parses a binary animation file into image paths, source rectangles, frames built from pieces,
 * actions that list frame numbers, and per-frame menu items, read strictly in that order from one
 * stream. The fourth byte carries an ASCII version digit: version 2 and up adds a header, the
 * image path table, an image index per rectangle and the menu block; above 2 each piece also
 * carries move, opacity and colour fields. Any exception during reading is logged and leaves
 * imagePath, rects, frames and actions null.
 */
using System.IO;

namespace Torlero.Game
{
	public class ActData
	{
		public string[] imagePath;

		public Rection[] rects;

		public Frame[] frames;

		public Action[] actions;

		public MenuItem[] menuList;

		public int useTime;

		public ActData()
		{
		}

		public ActData(byte[] data, string aName)
		{
			SetAction(data, aName);
		}

		public static readonly string VERSION_STYLE = "LXA2";

		public void SetAction(byte[] data, string aName)
		{
			try
			{
				MemoryStream stream = new MemoryStream(data);
				DataInputStream dataInputStream = new DataInputStream(stream);
				byte[] header = new byte[4]
				{
					data[0],
					data[1],
					data[2],
					data[3]
				};
				// ASCII digit to number: the byte for '2' (48 + 2 = 50) gives 2.
				int version = data[3] - 48;
				// Below version 2 there is no header, so reading starts at byte 0 with the
				// rectangle count.
				if (version >= 2)
				{
					// Re-reads the four header bytes already copied above to move the stream past
					// them, then skips one UTF string.
					dataInputStream.Read(header, 0, header.Length);
					dataInputStream.ReadUTF();
					int imageCount = dataInputStream.ReadShort();
					imagePath = new string[imageCount];
					for (int i = 0; i < imageCount; i++)
					{
						imagePath[i] = dataInputStream.ReadUTF();
					}
				}
				// Every count and coordinate here is read with ReadShort; only the rectangle image
				// index and piece opacity are single bytes, and rgb is an int.
				int rectCount = dataInputStream.ReadShort();
				rects = new Rection[rectCount];
				for (int j = 0; j < rectCount; j++)
				{
					rects[j] = new Rection();
					rects[j].x = dataInputStream.ReadShort();
					rects[j].y = dataInputStream.ReadShort();
					rects[j].w = dataInputStream.ReadShort();
					rects[j].h = dataInputStream.ReadShort();
					if (version >= 2)
					{
						rects[j].img = dataInputStream.ReadByte();
					}
				}
				int frameCount = dataInputStream.ReadShort();
				frames = new Frame[frameCount];
				for (int k = 0; k < frameCount; k++)
				{
					// The piece count comes first, but the pieces follow the attack and body
					// rectangles.
					int pieceCount = dataInputStream.ReadShort();
					frames[k] = new Frame();
					frames[k].attackRect.x = dataInputStream.ReadShort();
					frames[k].attackRect.y = dataInputStream.ReadShort();
					frames[k].attackRect.w = dataInputStream.ReadShort();
					frames[k].attackRect.h = dataInputStream.ReadShort();
					frames[k].bodyRect.x = dataInputStream.ReadShort();
					frames[k].bodyRect.y = dataInputStream.ReadShort();
					frames[k].bodyRect.w = dataInputStream.ReadShort();
					frames[k].bodyRect.h = dataInputStream.ReadShort();
					for (int l = 0; l < pieceCount; l++)
					{
						int rectIndex = dataInputStream.ReadShort();
						int offsetX = dataInputStream.ReadShort();
						int offsetY = dataInputStream.ReadShort();
						int pieceFlip = dataInputStream.ReadShort();
						int moveX = 0;
						int moveY = 0;
						int opCentreX = 0;
						// Defaults for version 2 and below: no move, opacity 100 and rgb 0, the
						// same values GraphicsJava's shorter DrawRegion passes.
						int opacity = 100;
						int rgb = 0;
						if (version > 2)
						{
							moveX = dataInputStream.ReadShort();
							moveY = dataInputStream.ReadShort();
							opCentreX = dataInputStream.ReadShort();
							opacity = dataInputStream.ReadByte();
							rgb = dataInputStream.ReadInt();
						}
						FrameRect item = new FrameRect(rectIndex, offsetX, offsetY, pieceFlip, moveX, moveY, opCentreX, opacity, rgb);
						frames[k].frameRects.Add(item);
					}
				}
				int actionCount = dataInputStream.ReadShort();
				actions = new Action[actionCount];
				for (int m = 0; m < actionCount; m++)
				{
					actions[m] = new Action();
					// The length is a short read just before the list.
					actions[m].frames = new int[dataInputStream.ReadShort()];
					for (int n = 0; n < actions[m].frames.Length; n++)
					{
						actions[m].frames[n] = dataInputStream.ReadShort();
					}
				}
				if (version >= 2)
				{
					// The menu block follows the actions and holds one count per frame, in frame
					// order.
					for (int frameIndex = 0; frameIndex < frames.Length; frameIndex++)
					{
						int menuItemCount = dataInputStream.ReadShort();
						if (menuItemCount > 0)
						{
							// Frames with no menu items keep a null menuItems.
							frames[frameIndex].menuItems = new System.Collections.ArrayList();
						}
						for (int itemIndex = 0; itemIndex < menuItemCount; itemIndex++)
						{
							MenuItem menuItem = new MenuItem();
							menuItem.name = dataInputStream.ReadUTF();
							menuItem.data = dataInputStream.ReadUTF();
							menuItem.type = dataInputStream.ReadShort();
							menuItem.rect = new Rection();
							menuItem.rect.x = dataInputStream.ReadShort();
							menuItem.rect.y = dataInputStream.ReadShort();
							menuItem.rect.w = dataInputStream.ReadShort();
							menuItem.rect.h = dataInputStream.ReadShort();
							menuItem.adaptation[0] = dataInputStream.ReadShort();
							menuItem.adaptation[1] = dataInputStream.ReadShort();
							menuItem.adaptation[2] = dataInputStream.ReadShort();
							menuItem.adaptation[3] = dataInputStream.ReadShort();
							// All-zero adaptation values are stored as four -1s, so a parsed item
							// never keeps 0,0,0,0.
							if (menuItem.adaptation[0] == 0 && menuItem.adaptation[1] == 0 && menuItem.adaptation[2] == 0 && menuItem.adaptation[3] == 0)
							{
								menuItem.adaptation[0] = -1;
								menuItem.adaptation[1] = -1;
								menuItem.adaptation[2] = -1;
								menuItem.adaptation[3] = -1;
							}
							// A name of "-1" marks an item with layer -1.
							if (menuItem.name.Equals("-1"))
							{
								menuItem.layer = -1;
							}
							frames[frameIndex].menuItems.Add(menuItem);
						}
					}
				}
				dataInputStream.Close();
			}
			catch (System.Exception ex)
			{
				GameMain.DebugPrint(ex.ToString());
				// A read that fails partway keeps no partly filled arrays; the data reads as empty.
				imagePath = null;
				rects = null;
				frames = null;
				actions = null;
			}
		}
	}
}
