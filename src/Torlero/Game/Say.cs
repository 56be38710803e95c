/*
 * Shows one dialogue box with a sliding speaker portrait, a name tab and typewriter text two lines
 * at a time. InitSay wraps the text with ColorFont, drops empty lines and builds one SayTxt per
 * kept line with its own colours. Draw renders the current line and, once it is fully shown, the
 * next one. KeyPressed first completes the shown lines and then moves on by one line. IsOver
 * reports true only when every kept line has been fully revealed, which is also true for text that
 * yields no lines.
 */
using System;

namespace Torlero.Game
{
    public class Say
    {
        internal System.String speaker;
        internal System.String[] lines;
        internal SayTxt[] texts;
        internal int side;
        internal int style;
        internal int boxX;
        internal int boxY;
        internal int boxWidth;
        internal int boxHeight;
        internal int titleColor = 16510670;
        internal int textColor = 16777215;
        internal int borderColor = 4911103;
        internal int visibleLines = 2;
        internal int scroll;
        internal int currentLine;
        internal int padding = 8;
        internal int margin = 8;
        internal int[] colors;
        internal bool complete = true;
        internal int portraitX = MCanvas.screenWidth;
        internal int portraitStep = - 1;
        internal int frame;
        internal static Image background;
        internal int speed = 1;
        internal int state;
        public Say()
        {
        }
        public Say(System.String text)
        {
            InitSay(null, text, 0, 0);
        }
        public Say(System.String speaker, System.String text, int side, int style)
        {
            InitSay(speaker, text, side, style);
        }
        public static int pointModule = 7;
        public void  InitSay(System.String speaker, System.String text, int side, int style)
        {
            this.speaker = speaker;
            // Wrap width leaves room for padding and one padded character, then removes 2 px per
            // character to match the gap SayTxt.Draw adds. With screenWidth 240 and paddedSize 12,
            // 212 px holds 17 characters and the wrap width becomes 178.
            int width = MCanvas.screenWidth - MCanvas.paddedSize - padding * 2;
            int charCount = width / MCanvas.paddedSize;
            width -= charCount * 2;
            colors = ColorFont.GetStringColor(text);
            lines = ColorFont.GetStringColorTxt(text, width);
            int count = 0;
            int i;
            for (i = 0; i < lines.Length; i++)
            {
                lines[i] = Win.SayReset(lines[i], '|');
                if (lines[i].Length > 0)
                {
                    count++;
                }
            }
            // Only the non-empty lines are kept; source skips the empty ones.
            texts = new SayTxt[count];
            int colorIndex = 0;
            int source = 0;
            for (int line = 0; line < texts.Length; line++, source++)
            {
                while (lines[source].Length == 0)
                {
                    source++;
                }
                int[] lineColors = new int[lines[source].Length];
                for (int c = 0; c < lineColors.Length; c++)
                {
                    // Colours are taken in order across the kept lines only. colors must therefore
                    // hold at least one entry per character of every non-empty line.
                    lineColors[c] = colors[colorIndex];
                    colorIndex++;
                }
                texts[line] = new SayTxt(lines[source], lineColors);
            }
            this.side = side;
            this.style = style;
            boxWidth = MCanvas.screenWidth - 20;
            // The box sits 10 px in from each side and 5 px above the bottom, tall enough for
            // visibleLines lines plus padding.
            boxHeight = visibleLines * MCanvas.lineSpacing + padding * 2;
            boxX = 10;
            boxY = MCanvas.screenHeight - boxHeight - 5;
        }
        /// <summary>
        /// Slides the speaker portrait in from the right edge, halving its step each frame; it
        /// returns -1 when the speaker's name is not in the actor table.
        /// </summary>
        public int DrawHane(GraphicsJava g)
        {
            int index = Plays.finalData.GetIndex(speaker);
            if (index == - 1)
            {
                return - 1;
            }
            Plays sprite = Win.GetSprite(index);
            if (sprite != null && sprite.faceImage != null)
            {
                if (portraitStep == - 1)
                {
                    // The first step is half the portrait width. A width of 80 moves it 40, 20,
                    // 10, 5, 2, 1 px and then it stays put, 78 px in from the right edge.
                    portraitStep = sprite.faceImage.GetWidth() / 2;
                }
                int drawY = boxY - sprite.faceImage.GetHeight();
                g.DrawImage(sprite.faceImage, portraitX, drawY, 0);
                portraitX -= portraitStep;
                if (portraitStep > 0)
                {
                    portraitStep /= 2;
                }
            }
            return index;
        }
        public void  Draw(GraphicsJava g)
        {
            DrawHane(g);
            Win.DrawImageRect(g, boxX, boxY, boxWidth, boxHeight, 0);
            if (speaker != null)
            {
                // The name tab is two character heights tall and sits just above the box. side 0
                // puts it at the right edge and any other side at the left.
                int titleY = boxY - MCanvas.charHeight * 2;
                int titleWidth = Win.StringWidth(speaker) + MCanvas.paddedSize * 2;
                int titleHeight = MCanvas.charHeight * 2;
                if (side == 0)
                {
                    Win.DrawImageRect(g, boxX + boxWidth - titleWidth, titleY, titleWidth, titleHeight, 0);
                    Win.DrawStringRect(g, speaker, boxWidth - titleWidth + boxX + MCanvas.paddedSize, boxY - MCanvas.charHeight - MCanvas.charHeight / 2, 168640, 11789055);
                }
                else
                {
                    Win.DrawImageRect(g, boxX, titleY, titleWidth, titleHeight, 0);
                    Win.DrawStringRect(g, speaker, boxX + MCanvas.paddedSize, boxY - MCanvas.charHeight - MCanvas.charHeight / 2, 168640, 11789055);
                }
            }
            // SayTxt.Draw reveals one more character per call. Because the next line is drawn only
            // after the current one is done, it starts typing only then.
            if (currentLine < texts.Length - 1)
            {
                texts[currentLine].Draw(g, boxX + padding, boxY + padding);
                if (texts[currentLine].done)
                {
                    texts[currentLine + 1].Draw(g, boxX + padding, boxY + padding + MCanvas.charHeight);
                }
                if (texts[currentLine].done && texts[currentLine + 1].done)
                {
                }
                else
                {
                    complete = false;
                }
            }
            else if (texts.Length == 1)
            {
                texts[currentLine].Draw(g, boxX + padding, boxY + padding);
                if (!texts[currentLine].done)
                {
                    complete = false;
                }
            }
        }
        public static void  DrawPoint(GraphicsJava g, int x, int y)
        {
            if (Win.uiAni != null)
            {
                Win.uiAni.DrawModule(g, x, y, pointModule, 5);
            }
        }
        public static void  DrawPoint(GraphicsJava g)
        {
            if (Win.uiAni != null)
            {
                // Places the marker at the bottom-right corner and lifts it 0 to 2 px with
                // Win.frameCount to make it bob.
                DrawPoint(g, MCanvas.screenWidth - Win.uiAni.GetModule(pointModule).h, MCanvas.screenHeight - Win.uiAni.GetModule(pointModule).w - Win.frameCount % 3);
            }
        }
        public bool IsOver()
        {
            for (int i = 0; i < texts.Length; i++)
            {
                if (!texts[i].done)
                {
                    return false;
                }
            }
            return true;
        }
        public void  KeyPressed(int key)
        {
            // The first press completes the current line, the next press completes the line below
            // it, and a further press moves the window down by one line.
            if (currentLine < texts.Length - 1)
            {
                if (!texts[currentLine].done)
                {
                    texts[currentLine].SetMax();
                }
                else if (!texts[currentLine + 1].done)
                {
                    texts[currentLine + 1].SetMax();
                }
                else
                {
                    currentLine++;
                }
            }
            else if (texts.Length == 1)
            {
                texts[currentLine].SetMax();
            }
        }
    }
}
