/*
 * Shows scrollable, word-wrapped text boxes stacked in the static VInfo list, where only the last
 * added box is drawn and receives keys. A box wraps its text into coloured lines once in SetInfo;
 * Draw optionally grows it in over four frames, clamps the scroll position, and paints the lines,
 * the confirm and return labels and a lazily created scroll bar. KeyPressedInfo scrolls or closes
 * the top box, or loads its script when one is attached.
 */
using System.Collections;

namespace Torlero.Game
{
	public class Info
	{
		internal static ArrayList VInfo = new ArrayList();

		internal int dragAnchorX;

		internal int dragAnchorY;

		internal bool drawBackGround;

		internal bool drawRect;

		internal int index;

		internal int infoX;

		internal int infoY;

		internal int infoWidth;

		internal int infoHeight;

		internal int startX;

		internal int startY;

		internal int realInfoWidth;

		internal int realInfoHeight;

		internal int movedIndex;

		internal string[] VInfoString;

		internal int[][] colorCode;

		internal string title;

		internal bool moveAble;

		internal bool isOpen;

		internal int startIndex;

		internal MyScrollBar myScrollBar;

		internal string scritpName;

		internal int conditionIndex;

		internal int showIndex;

		internal string okValue;

		internal string retValue;

		public Info(string _title, string _str, int _infoWidth)
		{
			drawBackGround = true;
			drawRect = true;
			isOpen = true;
			startIndex = 4;
			okValue = "确定";
			retValue = "返回";
			// Height comes from Win.GetNumCent(width, 120) and the box is centred without the
			// grow-in effect.
			int infoHeight = Win.GetNumCent(_infoWidth, 120);
			int _px = (MCanvas.screenWidth - _infoWidth) / 2;
			int _py = (MCanvas.screenHeight - infoHeight) / 2;
			SetInfo(_title, _str, _px, _py, _infoWidth, infoHeight, 0);
		}

		public Info(string _title, string _str, int _px, int _py, int _infoWidth, int _infoHeight, int _isOpen)
		{
			drawBackGround = true;
			drawRect = true;
			isOpen = true;
			startIndex = 4;
			okValue = "确定";
			retValue = "返回";
			SetInfo(_title, _str, _px, _py, _infoWidth, _infoHeight, _isOpen);
		}

		public void SetInfo(string _title, string _str, int _px, int _py, int _infoWidth, int _infoHeight, int _isOpen)
		{
			title = _title;
			startX = _px;
			startY = _py;
			realInfoWidth = _infoWidth;
			realInfoHeight = _infoHeight;
			// Only 1 enables the grow-in effect; other values leave moveAble as it was.
			if (_isOpen == 1)
			{
				moveAble = true;
			}
			// Lines are wrapped to the width minus a margin of lineSpacing on each side.
			ColorFont colorFont = new ColorFont(_str, _infoWidth - MCanvas.lineSpacing * 2);
			VInfoString = colorFont.lines;
			colorCode = colorFont.colors;
			infoX = _px;
			infoY = _py;
			infoWidth = _infoWidth;
			infoHeight = _infoHeight;
			// -1 for either coordinate centres the box on that axis; startX and startY keep the
			// raw -1.
			if (infoX == -1)
			{
				infoX = (MCanvas.screenWidth - infoWidth) / 2;
			}
			if (infoY == -1)
			{
				infoY = (MCanvas.screenHeight - infoHeight) / 2;
			}
		}

		public static void AddInfo(Info inf)
		{
			VInfo.Add(inf);
		}

		public static void KeyPressedInfo(int key)
		{
			if (VInfo.Count <= 0)
			{
				return;
			}
			Info inf;
			if ((inf = (Info)VInfo[VInfo.Count - 1]).scritpName == null)
			{
				if (!inf.KeyPressed(key))
				{
					VInfo.RemoveAt(VInfo.Count - 1);
				}
				return;
			}
			inf.KeyPressed(key);
			switch (key)
			{
			case MCanvas.KEY_SELECT:
				// The script loads only when the box has a non-empty script name, no temporary
				// scripts are queued, and either the text has been scrolled to its end or
				// conditionIndex is 0; the box stays open until ENTER.
				if (inf.scritpName.Length > 0 && Win.TempScritps.Count == 0 && (inf.IsInfoOk(inf.showIndex) || inf.conditionIndex == 0))
				{
					Win.Script_LoadScript(inf.scritpName);
				}
				break;
			case MCanvas.KEY_ENTER:
				VInfo.RemoveAt(VInfo.Count - 1);
				break;
			}
		}

		public static void DrawInfoList(GraphicsJava g)
		{
			if (VInfo.Count > 0)
			{
				Info info = (Info)VInfo[VInfo.Count - 1];
				info.Draw(g);
			}
		}

		public void Draw(GraphicsJava g)
		{
			if (moveAble)
			{
				// Grow-in: startIndex goes 4, 3, 2, 1, so a real width of 200 draws as 50, 66, 100
				// and then 200 on the fourth frame, re-centred each time.
				infoWidth = realInfoWidth / startIndex;
				infoHeight = realInfoHeight / startIndex;
				startIndex--;
				if (startIndex < 1)
				{
					startIndex = 1;
					infoWidth = realInfoWidth;
					infoHeight = realInfoHeight;
					moveAble = false;
				}
				infoX = (MCanvas.screenWidth - infoWidth) / 2;
				infoY = (MCanvas.screenHeight - infoHeight) / 2;
			}
			int visibleLines = 0;
			int textX;
			int textY;
			if (title != null)
			{
				textX = infoX + MCanvas.lineSpacing / 2;
				textY = infoY + MCanvas.charHeight;
			}
			else
			{
				textX = infoX + MCanvas.lineSpacing / 2;
				textY = infoY;
			}
			if (drawBackGround)
			{
				Win.DrawRect(g, infoX, infoY, infoWidth, infoHeight);
			}
			if (title != null)
			{
				g.SetColor(2730751);
				Win.DrawString(g, title, infoX + (infoWidth - Win.StringWidth(title)) / 2, infoY + 2, 0);
			}
			// Smallest line count whose height reaches the box height less three lines, e.g.
			// height 204 with charHeight 16 gives 10.
			while (visibleLines * MCanvas.charHeight < infoHeight - MCanvas.charHeight * 3)
			{
				visibleLines++;
			}
			showIndex = visibleLines;
			// Upper clamp first, then lower, so text shorter than the box rests at index 0.
			if (index >= VInfoString.Length - visibleLines)
			{
				index = VInfoString.Length - visibleLines;
			}
			if (index <= 0)
			{
				index = 0;
			}
			for (int i = index; i < index + visibleLines; i++)
			{
				if (i >= VInfoString.Length)
				{
					break;
				}
				g.SetColor(0);
				int charX = 0;
				for (int j = 0; j < VInfoString[i].Length; j++)
				{
					char ch = VInfoString[i].ToCharArray()[j];
					if (colorCode != null)
					{
						g.SetColor(colorCode[i][j]);
					}
					// Row i is drawn (i - index) lines below textY, so the first visible line sits
					// at the top.
					Win.DrawChar(g, ch, textX + charX, textY + i * MCanvas.charHeight - index * MCanvas.charHeight, 0);
					charX += Win.CharWidth(ch);
				}
			}
			g.SetColor(2730751);
			// The label sides swap with MCanvas.isExchangeOperateKey; the confirm label appears
			// only once IsInfoOk allows it or conditionIndex is 0.
			if (MCanvas.isExchangeOperateKey)
			{
				if (retValue != null)
				{
					Win.DrawString(g, retValue, infoX + 2, infoY + infoHeight - MCanvas.paddedSize - 3, 0);
				}
				if (okValue != null && (IsInfoOk(visibleLines) || conditionIndex == 0))
				{
					Win.DrawString(g, okValue, infoX + infoWidth - Win.StringWidth(okValue) - 2, infoY + infoHeight - MCanvas.paddedSize - 3, 0);
				}
			}
			else
			{
				if (okValue != null && (IsInfoOk(visibleLines) || conditionIndex == 0))
				{
					Win.DrawString(g, okValue, infoX + 2, infoY + infoHeight - MCanvas.paddedSize - 3, 0);
				}
				if (retValue != null)
				{
					Win.DrawString(g, retValue, infoX + infoWidth - Win.StringWidth(retValue) - 2, infoY + infoHeight - MCanvas.paddedSize - 3, 0);
				}
			}
			if (!moveAble && VInfoString.Length > visibleLines)
			{
				// Created once after the grow-in, with its geometry fixed from the first full-size
				// frame.
				if (myScrollBar == null)
				{
					myScrollBar = new MyScrollBar(infoX + infoWidth - 5, infoY + 16, visibleLines * MCanvas.charHeight, VInfoString.Length - visibleLines);
				}
				if (myScrollBar != null)
				{
					myScrollBar.Draw(g, index);
				}
			}
		}

		public bool IsInfoOk(int endPos)
		{
			// With 25 lines and endPos 10, true only for conditionIndex 1 and index 15 or more.
			if (conditionIndex == 1 && VInfoString != null && index >= VInfoString.Length - endPos)
			{
				return true;
			}
			return false;
		}

		public bool KeyPressed(int keyType)
		{
			// Scroll keys only change index, which the next Draw clamps; false tells the caller to
			// close the box.
			switch (keyType)
			{
			case MCanvas.KEY_UP:
			case MCanvas.KEY_NUM2:
				index--;
				break;
			case MCanvas.KEY_DOWN:
			case MCanvas.KEY_NUM8:
				index++;
				break;
			case MCanvas.KEY_SELECT:
			case MCanvas.KEY_ENTER:
				return false;
			}
			return true;
		}
	}
}
