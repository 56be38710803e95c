/*
 * Checks Win's shared helpers by their results: text wrapping at bars and width, the half-open
 * range of GetRandom, byte-to-char conversion from an offset, and colour scaling.
 */
using Torlero.Game;
using Xunit;

// Rules of Win's helpers as the game's other classes use them.
[Collection("game")]
public class WinTests
{
    [Fact]
    public void TextBreaksAtBarsAndWrapsAtWidth()
    {
        // At font size 20 the 50-pixel width holds two of these characters, so the text after the
        // bar splits into three pairs.
        MCanvas.fontSize = 20;
        ColorFont text = new ColorFont("abcd|中文中文中文", 50, 0);
        Assert.Equal(new[] { "abcd", "中文", "中文", "中文" }, text.lines);
    }

    [Fact]
    public void RandomStaysInItsRange()
    {
        for (int i = 0; i < 200; i++)
        {
            int r = Win.GetRandom(3, 6);
            // The upper bound is exclusive, so GetRandom(3, 6) yields 3 to 5.
            Assert.InRange(r, 3, 5);
        }
        // Equal bounds give back min.
        Assert.Equal(7, Win.GetRandom(7, 7));
    }

    // Bytes from a start offset: inlen chars, all filled.
    [Fact]
    public void BytesFromAnOffsetBecomeChars()
    {
        Assert.Equal("bcd".ToCharArray(), CSUtils.byteAtoCharA(new byte[] { 97, 98, 99, 100 }, 1, 3));
    }

    // A J2ME colour's 0-255 channels become Unity's 0-1.
    [Fact]
    public void ColourChannelsScaleToOne()
    {
        GraphicsJava g = new GraphicsJava();
        g.SetColor(0x808080);
        Assert.Equal(new[] { 128 / 255f, 128 / 255f, 128 / 255f, 1f }, new[] { GraphicsJava.color.r, GraphicsJava.color.g, GraphicsJava.color.b, GraphicsJava.color.a });
        // Alpha 51 scales to 51 / 255 = 0.2.
        g.SetColor(0xff4000, 51);
        Assert.Equal(new[] { 1f, 64 / 255f, 0f, 0.2f }, new[] { GraphicsJava.color.r, GraphicsJava.color.g, GraphicsJava.color.b, GraphicsJava.color.a });
        // GraphicsJava.color is static, so the colour goes back to white for later tests.
        g.SetColor(0xffffff);
    }
}
