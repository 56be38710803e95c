using System.IO;

namespace Torlero.Game
{
	/// <summary>
	/// Parses a binary sprite animation file: rectangles, frames built from those rectangles,
	/// actions as frame sequences, and per-frame menus.
	/// </summary>
	public class ActData
	{
		public string[] imagePath;

		public Rection[] rects;

		public Frame[] bk;

		public Action[] actData;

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
				byte[] array = new byte[4]
				{
					data[0],
					data[1],
					data[2],
					data[3]
				};
				// The fourth header byte is an ASCII digit giving the format version; '3' becomes
				// 3.
				int num = data[3] - 48;
				string text = GameMain.byteToString(array);
				// The header is consumed only for version 2 and up; older files are read from byte
				// 0, so their header must be absent.
				if (num >= 2)
				{
					dataInputStream.Read(array, 0, array.Length);
					// Read only to advance the stream; the value is not kept.
					string text2 = dataInputStream.ReadUTF();
					int num3 = dataInputStream.ReadShort();
					imagePath = new string[num3];
					for (int i = 0; i < num3; i++)
					{
						imagePath[i] = dataInputStream.ReadUTF();
					}
				}
				int num4 = dataInputStream.ReadShort();
				rects = new Rection[num4];
				for (int j = 0; j < num4; j++)
				{
					rects[j] = new Rection();
					rects[j].x = dataInputStream.ReadShort();
					rects[j].y = dataInputStream.ReadShort();
					rects[j].w = dataInputStream.ReadShort();
					rects[j].h = dataInputStream.ReadShort();
					if (num >= 2)
					{
						// Version 2 adds a byte index to each rectangle.
						rects[j].img = dataInputStream.ReadByte();
					}
				}
				int num5 = dataInputStream.ReadShort();
				bk = new Frame[num5];
				for (int k = 0; k < num5; k++)
				{
					int num6 = dataInputStream.ReadShort();
					bk[k] = new Frame();
					bk[k].rect_a.x = dataInputStream.ReadShort();
					bk[k].rect_a.y = dataInputStream.ReadShort();
					bk[k].rect_a.w = dataInputStream.ReadShort();
					bk[k].rect_a.h = dataInputStream.ReadShort();
					bk[k].rect_b.x = dataInputStream.ReadShort();
					bk[k].rect_b.y = dataInputStream.ReadShort();
					bk[k].rect_b.w = dataInputStream.ReadShort();
					bk[k].rect_b.h = dataInputStream.ReadShort();
					for (int l = 0; l < num6; l++)
					{
						int rectIndex = dataInputStream.ReadShort();
						int num7 = dataInputStream.ReadShort();
						int num8 = dataInputStream.ReadShort();
						int num9 = dataInputStream.ReadShort();
						int moveX = 0;
						int moveY = 0;
						int opCentreX = 0;
						int opacity = 100;
						int rgb = 0;
						// Version 3 and up add movement, centre, opacity and tint per placed
						// rectangle; older data gets opacity 100 and no tint.
						if (num > 2)
						{
							moveX = dataInputStream.ReadShort();
							moveY = dataInputStream.ReadShort();
							opCentreX = dataInputStream.ReadShort();
							opacity = dataInputStream.ReadByte();
							rgb = dataInputStream.ReadInt();
						}
						FrameRect item = new FrameRect(rectIndex, num7, num8, num9, moveX, moveY, opCentreX, opacity, rgb);
						bk[k].rect.Add(item);
					}
				}
				int num10 = dataInputStream.ReadShort();
				actData = new Action[num10];
				for (int m = 0; m < num10; m++)
				{
					actData[m] = new Action();
					actData[m].frames = new int[dataInputStream.ReadShort()];
					for (int n = 0; n < actData[m].frames.Length; n++)
					{
						actData[m].frames[n] = dataInputStream.ReadShort();
					}
				}
				// Menu lists follow the actions in version 2 and up, one count per frame, in frame
				// order.
				if (num >= 2)
				{
					for (int num11 = 0; num11 < bk.Length; num11++)
					{
						int num12 = dataInputStream.ReadShort();
						if (num12 > 0)
						{
							// Frames with no menu items keep a null ࡾ.
							bk[num11].ࡾ = new System.Collections.ArrayList();
						}
						for (int num13 = 0; num13 < num12; num13++)
						{
							MenuItem menuItem = new MenuItem();
							menuItem.name = dataInputStream.ReadUTF();
							menuItem.data = dataInputStream.ReadUTF();
							menuItem.ࡲ = dataInputStream.ReadShort();
							menuItem.rect = new Rection();
							menuItem.rect.x = dataInputStream.ReadShort();
							menuItem.rect.y = dataInputStream.ReadShort();
							menuItem.rect.w = dataInputStream.ReadShort();
							menuItem.rect.h = dataInputStream.ReadShort();
							menuItem.adaptation[0] = dataInputStream.ReadShort();
							menuItem.adaptation[1] = dataInputStream.ReadShort();
							menuItem.adaptation[2] = dataInputStream.ReadShort();
							menuItem.adaptation[3] = dataInputStream.ReadShort();
							// All-zero adaptation values are stored as -1 on every side.
							if (menuItem.adaptation[0] == 0 && menuItem.adaptation[1] == 0 && menuItem.adaptation[2] == 0 && menuItem.adaptation[3] == 0)
							{
								menuItem.adaptation[0] = -1;
								menuItem.adaptation[1] = -1;
								menuItem.adaptation[2] = -1;
								menuItem.adaptation[3] = -1;
							}
							// A name of "-1" marks an item with type -1.
							if (menuItem.name.Equals("-1"))
							{
								menuItem.layer = -1;
							}
							bk[num11].ࡾ.Add(menuItem);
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
				bk = null;
				actData = null;
			}
		}
	}
}
