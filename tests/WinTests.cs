using Torlero.Game;
using Xunit;

// Rules of Win's helpers as the first commit's classes use them.
[Collection("game")]
public class WinTests
{
    [Fact]
    public void TextBreaksAtBarsAndWrapsAtWidth()
    {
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
            Assert.InRange(r, 3, 5);
        }
        Assert.Equal(7, Win.GetRandom(7, 7));
    }
}
