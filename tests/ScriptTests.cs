/*
 * Runs short script texts on a fresh Plays through Win.ScriptRun and checks variables, states,
 * entry points and string buffers.
 */
using Torlero.Game;
using Xunit;

[Collection("game")]
public class ScriptTests
{
    /// <summary>
    /// StartScript picks the entry, then one ScriptRun call runs it as far as it goes in a single
    /// pass.
    /// </summary>
    static Plays Run(int entry, params string[] lines)
    {
        Plays p = new Plays();
        p.scriptText = lines;
        p.StartScript(entry);
        Win.ScriptRun(p);
        return p;
    }

    [Fact]
    public void VariableIfAndJumpReachTheRightLine()
    {
        Plays p = Run(0,
            "004,st_a,5",
            "006,st_a>3&st_a<10,BIG",
            "004,st_r,1",
            "002",
            "008,BIG",
            "004,st_r,st_a*2+1",
            "007,END",
            "004,st_r,99",
            "008,END",
            "005,st_a,#st_a+7",
            "002");
        // With st_a at 5 the condition holds, so control goes to BIG and st_r = 5 * 2 + 1 = 11.
        // The lines setting 1 and 99 are skipped.
        Assert.Equal(11, Win.GetValue("st_r"));
        Assert.Equal(7, Win.GetState("st_a"));
        Assert.Equal(0, p.scriptRunState);
    }

    [Fact]
    public void EntryNumberStartsAtItsEntry()
    {
        string[] lines = { "001,0", "004,st_e,100", "002", "001,3", "004,st_e,3", "009,2", "004,st_e,4", "002" };
        Win.SetValues("st_e", 0);
        Plays p = Run(3, lines);
        Assert.Equal(3, Win.GetValue("st_e"));
        // Started at entry 3, the run sets st_e to 3 and halts at position 6 on 009,2. The next
        // call leaves it there, and the one after sets 4 and ends.
        Assert.Equal(6, p.scriptTextPos);
        Win.ScriptRun(p);
        Assert.Equal(3, Win.GetValue("st_e"));
        Win.ScriptRun(p);
        Assert.Equal(4, Win.GetValue("st_e"));
        Assert.Equal(0, p.scriptRunState);
        // Entry 7 has no 001 line, so st_e stays 4.
        Run(7, lines);
        Assert.Equal(4, Win.GetValue("st_e"));
    }

    [Fact]
    public void ClearStringEmptiesEveryBuffer()
    {
        ScriptTxtBuffer.InitScriptTxtBuffer();
        Run(0, "070,S1,甲", "071,S7,5", "002");
        Assert.Equal("5", ScriptTxtBuffer.GetString(7));
        ScriptTxtBuffer.ClearString();
        Assert.Equal(new[] { "", "" }, new[] { ScriptTxtBuffer.GetString(1), ScriptTxtBuffer.GetString(7) });
    }
}
