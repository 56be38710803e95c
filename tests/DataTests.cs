/*
 * Reads hero.act through Animation and role.dat through FinalData and checks what they give, then
 * checks the PicLoad cache release, MyUtil's angle and integer root, and the W958c key mapping.
 * Any static a test changes (flip, platform, Device.model) is put back before it ends.
 */
using Torlero.Game;
using UnityEngine;
using Xunit;

// The data readers as the loading joins them: a .act file through ActData and Animation, a .dat
// table through FinalData with its index text.
[Collection("game")]
public class DataTests
{
    [Fact]
    public void ActFileGivesBoxesAndDrawsItsModule()
    {
        TestGame.Root();
        Animation a = new Animation();
        a.InitAni("/hero.act", 0);
        Rection attack = a.GetActRect(3);
        // At flip 0, frame 3's attack box is x 8, y -50, w 40, h 30. Frame 0 has no attack box, so
        // GetActRect returns null.
        Assert.Equal("8,-50,40,30", attack.x + "," + attack.y + "," + attack.w + "," + attack.h);
        Assert.Null(a.GetActRect(0));
        Assert.Equal(-60, a.GetBodyRect(0).y);
        a.flip = 1;
        // Flipped, the box is mirrored about the anchor: x becomes -(8 + 40) = -48.
        Assert.Equal(-48, a.GetActRect(3).x);
        a.flip = 0;
        // The draw is recorded into GUI.drawn under a Repaint event, and clearing the list first
        // lets Assert.Single see only this draw.
        Event.current = new Event { type = EventType.Repaint };
        GUI.drawn.Clear();
        a.DrawAnimation(new GraphicsJava(), 100, 200, 7, 0, 1);
        // The 48x64 quad is the anchor 100,200 moved by -24,-64, and it takes the last quarter of
        // the hero texture.
        Assert.Equal("tex hero uv 0.75,0,0.25,1 76,136,48,64", Assert.Single(GUI.drawn));
    }

    [Fact]
    public void DatTableReadsRowsAndIndexText()
    {
        TestGame.Root();
        FinalData role = new FinalData("/role.dat");
        int row = role.GetIndex("村民");
        Assert.Equal(1, row);
        Assert.Equal("npc1", role.GetString(1, row));
        Assert.Equal(50, role.GetValue(row, 3));
        // The three-argument read gives other numbers from the same row and column: 45 for 0 and
        // 60 for 3, against 50 from the plain read.
        Assert.Equal(45, role.GetValue(row, 3, 0));
        Assert.Equal(60, role.GetValue(row, 3, 3));
    }

    [Fact]
    public void FlipArgumentMirrorsTheFrameAsTheActionFlipDoes()
    {
        TestGame.Root();
        Animation a = new Animation();
        a.InitAni("/hero.act", 0);
        Event.current = new Event { type = EventType.Repaint };
        GUI.drawn.Clear();
        a.DrawAnimation(new GraphicsJava(), 100, 200, 7, 1, 1);
        a.SetAction(7, 1);
        a.DrawAnimation(new GraphicsJava(), 100, 200, 7, 0, 1);
        Assert.Equal(2, GUI.drawn.Count);
        Assert.Equal(GUI.drawn[1], GUI.drawn[0]);
    }

    [Fact]
    public void ReleaseDropsCachedActionDataAndFailedImages()
    {
        TestGame.Root();
        PicLoad cache = new PicLoad();
        Assert.NotNull(cache.LoadActDataPic("/hero.act"));
        // On PC a picture that is not there loads as null.
        int platform = GameMain.platform;
        GameMain.platform = GameMain.Platform_PC;
        Assert.Null(cache.LoadImagePic("/missing.png"));
        GameMain.platform = platform;
        Image hero = cache.LoadImagePic("/hero.png");
        cache.ReleasedPic(0);
        Assert.Empty(cache.loadArraylist);
        Assert.Null(hero.texture);
    }

    [Fact]
    public void AngleAndSquareRoot()
    {
        Assert.Equal(315, MyUtil.getAngle(1, -1, 2, -2), 6);
        Assert.Equal(0, MyUtil.getAngle(5, 5, 5, 5));
        Assert.Equal(4, MyUtil.Sqrt(16));
        // Sqrt rounds down, so 24 gives 4 and not 4.9.
        Assert.Equal(4, MyUtil.Sqrt(24));
    }

    [Fact]
    public void W958cPoundAndStarKeys()
    {
        string model = Device.model;
        Device.model = "W958c";
        try
        {
            Assert.Equal(MCanvas.KEY_POUND, MCanvas.TransKey(-3));
            Assert.Equal(MCanvas.KEY_STAR, MCanvas.TransKey(-4));
            Assert.Equal(MCanvas.KEY_LEFT, MCanvas.TransKey(3));
        }
        finally
        {
            Device.model = model;
        }
    }
}
