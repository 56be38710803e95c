/*
 * Reveals one line of coloured text a character at a time. Each Draw shows the first shownCount
 * characters with their own colours, 2 px apart, then adds one, so the first call shows nothing.
 * done is set once all characters show, and an empty line is done after one Draw. SetMax reveals
 * everything at once.
 */
using System;

namespace Torlero.Game
{
    public class SayTxt
    {
        internal int shownCount;
        internal System.String text;
        internal char[] chars;
        internal bool done = false;
        internal int[] colors;
        public SayTxt()
        {
        }
        public SayTxt(System.String text, int[] colors)
        {
            this.text = text;
            chars = this.text.ToCharArray();
            this.colors = colors;
        }
        public void Draw(GraphicsJava g, int x, int y)
        {
            int offset = 0;
            for (int i = 0; i < shownCount; i++)
            {
                g.SetColor(colors[i]);
                Win.DrawChar(g, chars[i], x + offset, y, 0);
                offset += Win.CharWidth(chars[i]) + 2;
            }
            shownCount++;
            if (shownCount >= chars.Length)
            {
                shownCount = chars.Length;
                done = true;
            }
        }
        public void  SetMax()
        {
            shownCount = chars.Length;
            done = true;
        }
    }
}
