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
        Assert.Equal("8,-50,40,30", attack.x + "," + attack.y + "," + attack.w + "," + attack.h);
        Assert.Null(a.GetActRect(0));
        Assert.Equal(-60, a.GetBodyRect(0).y);
        a.cd = 1;
        Assert.Equal(-48, a.GetActRect(3).x);
        a.cd = 0;
        Event.current = new Event { type = EventType.Repaint };
        GUI.drawn.Clear();
        a.DrawAnimation(new GraphicsJava(), 100, 200, 7, 0, 1);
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
        Assert.Equal(45, role.GetValue(row, 3, 0));
        Assert.Equal(60, role.GetValue(row, 3, 3));
    }
}
