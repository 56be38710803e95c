/*
 * Turns text with colour tags of the form {N...} and '|' or backslash line breaks into wrapped
 * lines with one colour per visible character, then draws it a character at a time. SetString
 * computes colours from the tagged text, strips the markup and wraps the result. It then deals the
 * colours out line by line in order, so stripping and colouring must agree on which characters
 * survive. Draw can scroll the text upward inside a clip once SetScroll finds that it overflows
 * its area.
 */
using Torlero.Game;
using System;
using System.Collections;

namespace Torlero.Game {
	public class ColorFont {
		private bool scrolling; // isScrool
		private Rection clip; // set Clip
		private int scrollSpeed; // Speed	
		private int scrollOffset; // PosY run
		private int scrollTimer; // speed Timer

		internal String[] lines; // Data text
		internal int[][] colors; // Color

		internal int width;
		internal int height;
		internal int scrollWidth;
		internal int scrollHeight;
		private int defaultColor = 0xffffff; // Color Defaults
		internal static char[] zeroChars;
		internal static string emptyText = String.Empty;
		/// <summary>
		/// '{' opens a tag and '}' closes it, while a tab replaces the colour digit so that it is
		/// stripped along with the braces.
		/// </summary>
		internal static char[] colorMarks = {
			'{',
			'}',
			'\t'
		};

		public ColorFont(String text) {
			scrollSpeed = 2;
			zeroChars = "0".ToCharArray();
			SetString(text, 9999, this.defaultColor);
		}

		public ColorFont(String text, int maxWidth)  {
			scrollSpeed = 2;
			zeroChars = "0".ToCharArray();
			SetString(text, maxWidth, this.defaultColor);
		}

		public ColorFont(String text, int maxWidth, int color)  {
			scrollSpeed = 2;
			zeroChars = "0".ToCharArray();
			SetString(text, maxWidth, color);
		}

		public void SetString(String text, int maxWidth)  {
			SetString(text, maxWidth, defaultColor);
		}

		// Format: aaa{4bbb}
		// Output: [aaabbb,{color,color,color,fontColors[4],fontColors[4],fontColors[4]}]
		public void SetString(String text, int maxWidth, int color) {
			if (text != null && text.IndexOf("\\") != -1) {
				text = text.Replace('\\', '|');
			}
			int[] colorData = GetStringColor(text, color);
			text = GetStringColorTxt(text);
			this.lines = Win.GetStrings(text, maxWidth, '|');
			colors = new int[this.lines.Length][];
			int pos = 0;
			int emptyLines = 0;
			bool trailing = true;
			width = height = 0;
			// Each line takes the next colours in sequence, so pos walks colorData straight across
			// line ends.
			for (int i = 0; i < lines.Length; i++) {
				colors[i] = new int[lines[i].Length];
				for (int j = 0; j < lines[i].Length; j++) {
					colors[i][j] = colorData[pos];
					pos++;
				}
				if (this.width < Win.StringWidth(lines[i]))
					this.width = Win.StringWidth(lines[i]);
				// Counts empty lines from the end until the first non-empty one, so height leaves
				// out trailing blanks. Three lines with an empty last one give two lineSpacing,
				// and the minimum is one.
				if (lines[lines.Length - 1 - i].Length == 0 && trailing != false) {
					emptyLines++;
				} else {
					trailing = false;
				}
				height += MCanvas.lineSpacing;
			}
			height -= MCanvas.lineSpacing * emptyLines;
			if (height <= 0) {
				height = MCanvas.lineSpacing;
			}
			this.scrollOffset = 0;
			this.scrollTimer = 0;
		}

		public void Draw(GraphicsJava g, int x, int y) {
			if (scrolling) {
				// Once clipped, the text is drawn from 0,0 instead of the passed position.
				g.clipGroup(x, y, scrollWidth + MCanvas.paddedSize * 2, scrollHeight);
				x = (y = 0);
			}
			for (int line = 0; line < lines.Length; line++)  {
				if (line < lines.Length)  {
					int offset = 0;
					for (int i = 0; i < lines[line].Length; i++) {
						char ch = lines[line][i];
						if (colors != null) {
							g.SetColor(colors[line][i]);
						}
						Win.DrawChar(g, ch, x + offset, y + line * MCanvas.lineSpacing + scrollOffset + 4, 0);
						offset += Win.CharWidth(ch);
					}
				}
			}
			if (this.scrolling) {
				this.scrollTimer++;
				// After a ten-call pause the text rises scrollSpeed pixels per call, then
				// restarts, pause included, once it has moved height plus a character height. With
				// height 60, charHeight 12 and speed 2 that takes 37 steps.
				if (this.scrollTimer > 10) {
					scrollOffset -= scrollSpeed;
					if (scrollOffset < -(height + MCanvas.charHeight)) {
						scrollOffset = 0;
						scrollTimer = 0;
					}
				}
				g.clipGroupEnd();
			}
		}

		public bool IsScroll(int areaHeight) {
			if (lines == null) {
				return false;
			}
			int count = 0;
			// The loop stops before index 0, so the first line always counts. Five lines with two
			// empty at the end and lineSpacing 14 need 42 pixels, and any area of 42 or less
			// scrolls.
			for (int i = lines.Length - 1; i > 0; i--) {
				if (lines[i].Length == 0) {
					count++;
				} else {
					break;
				}
			}
			count = lines.Length - count;
			if (areaHeight <= count * MCanvas.lineSpacing) {
				return true;
			}
			return false;
		}

		public void SetScroll(bool scroll, int areaWidth, int areaHeight) {
			// When the text fits, nothing changes and any earlier scroll setting stays.
			if (IsScroll(areaHeight)) {
				scrolling = scroll;
				scrollWidth = areaWidth;
				scrollHeight = areaHeight;
			}
		}

		public void SetScrollSpeed(int speed) {
			scrollSpeed = speed;
		}

		public static string ResetString(string text) {
			char[] chars = text.ToCharArray();
			for (int i = 0; i < chars.Length; i++) {
				if (chars[i] == colorMarks[0] || chars[i] == colorMarks[1]) {
					if (chars[i] == colorMarks[0]) {
						// The character after '{' is a colour index when its code minus '0' falls
						// within fontColors.
						int value = chars[i + 1] - 48;
						if (value >= 0 && value < fontColors.Length) {
							chars[i + 1] = colorMarks[2];
						}
					}
				}
			}
			return new string(chars);
		}

		public static string[] GetStringColorTxt(string text, int maxWidth) {
			return Win.GetStrings(GetStringColorTxt(text), maxWidth);
		}

		public static string GetStringColorTxt(string text) {
			text = ResetString(text);
			for (int i = 0; i < colorMarks.Length; i++) {
				text = Win.SayReset(text, colorMarks[i]);
			}
			return text;
		}

		// Format: aaa{4bbb}ccc
		// Out: [c,c,c,f4,f4,f4,c,c,c,c,c,c], with c = color (white here) and f4 = fontColors[4]
		// The array is as long as the tagged text, so it ends with spare entries of c.
		public static int[] GetStringColor(string text) {
			return GetStringColor(text, 0xffffff);
		}

		public static int[] GetStringColor(string text, int color) {
			ArrayList marks = new ArrayList();
			int[] result = new int[text.Length];
			int i;
			for (i = 0; i < result.Length; i++) {
				result[i] = color;
			}
			int lineBreaks = 0;
			for (int pos = 0; pos < text.Length; pos++) {
				if (text[pos] == '|') {
					lineBreaks++;
				}
				if (text[pos] == colorMarks[0] || text[pos] == colorMarks[1]) {
					int colorIndex = -1;
					int value;
					if (text[pos] == colorMarks[0]) {
						value = text[pos + 1] - 48;
						if (value >= 0 && value < fontColors.Length) {
							colorIndex = value;
						}
					}
					// Positions leave out earlier '|' characters so that they match the text once
					// breaks become line splits.
					int markPos = pos - lineBreaks;
					int[] mark = new int[] {
						markPos,
						colorIndex
				};
					marks.Add(mark);
				}
			}
			// An odd number of braces leaves every character in the default colour; otherwise
			// marks pair up in order as opening and closing.
			if (marks.Count % 2 == 0) {
				int colorTags = 0;
				for (int k = 0; k < marks.Count; k += 2) {
					int[] open = (int[]) marks[k];
					int[] close = (int[]) marks[k + 1];
					int tagLength = 0;
					if (open[1] >= 0 && open[1] < fontColors.Length) {
						tagLength = 1;
						colorTags++;
					}
					// from skips the k braces and colorTags digits stripped up to and including
					// this tag. For aaa{4bbb}ccc, open 3 and close 8 give from 3 and to 6,
					// colouring bbb. A tag without a valid digit uses fontColors[0].
					int from = open[0] - k - colorTags + tagLength;
					for (int to = from + close[0] - open[0] - 1 - tagLength, p = from; p < to; p++) {
						if (open[1] >= 0) {
							if (open[1] >= fontColors.Length) {
								open[1] = 0;
							}
							result[p] = fontColors[open[1]];
						} else {
							result[p] = fontColors[0];
						}
					}
				}
			}
			return result;
		}

		internal static int[] fontColors = { // Color Font
			0xff6600, 0x0cff00, 0xfff000, 0xfff000, 0xff0000, 0xeaeae7, 0x91bfc9,
			0x907cbc, 0xfe00ef, 0xfeb000, 0x77fe1e, 0xb26bfe, 0x67d5ed, 0xae8eab, 0xd3b9a1,
			0x65cff0, 0xf7ec00, 0x959595, 0xeaeae7, 0x91bfc9, 0x907cbc, 0xfeb000, 0xff00d2
		};
	}
}
