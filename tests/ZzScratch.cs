using Torlero.Game;
using Xunit;
using Xunit.Abstractions;
[Collection("game")]
public class ZzScratch
{
	readonly ITestOutputHelper o;
	public ZzScratch(ITestOutputHelper o) { this.o = o; }
	[Fact]
	public void Run()
	{
		TestGame.Start();
		TestGame.Run("frames 60", "press J", "frames 40", "key down D", "frames 30", "key up D", "frames 50");
		for (int i = 0; i < 8; i++) TestGame.Run("press J", "frames 8");
		TestGame.Run("frames 40", "key down D", "frames 125", "key up D", "frames 60");
		Plays h = Win.ࢴ;
		o.WriteLine($"hero {h.cj},{h.ࡗ} h{h.height} st{h.state} act{h.curCycleID} acting{h.isActing} agb{Win.agb} agc{Win.agc} temp{Win.TempScritps.Count} zw{Win.zw} exp{h.ࡄ} lv{h.ru} hp{h.hp}");
		foreach (Script s in Script.scripts) o.WriteLine($"zone {s.type} {s.name} {s.areaX},{s.areaY} trig{s.triggered} wait{s.waitCount}");
		foreach (object t in Win.TempScritps) o.WriteLine("temp " + string.Join("|", ((Plays)t).dc));
	}
}
