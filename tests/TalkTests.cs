/*
 * Checks the talk and text widgets against live game statics: Say dialogue paging, Info boxes,
 * ColorFont markup and MenuItem drawing. Each test starts through TestGame, and assertions read
 * the strings recorded in GUI.drawn. The draw tests set a Repaint event before calling Draw
 * directly.
 */
using System.Linq;
using Torlero.Game;
using UnityEngine;
using Xunit;

[Collection("game")]
public class TalkTests
{
	[Fact]
	public void DialogueAdvancesLineByLineAndEnds()
	{
		TestGame.Start();
		TestGame.Run("frames 30");
		Win.says.Clear();
		// The 90 characters come in runs of 40, 40 and 10, and they give three lines.
		Say s = new Say("村民", new string('一', 40) + new string('二', 40) + new string('三', 10), 0, 0);
		Assert.Equal(3, s.texts.Length);
		Win.says.Add(s);
		TestGame.Run("frames 1");
		Assert.Equal(1, Win.showTalkCount);
		Assert.Contains(GUI.drawn, d => d.StartsWith("label \"村民\""));
		// Paused, a tap only resumes: the line stays as it was.
		TestGame.Run("pause", "touch down 400 240", "touch up 400 240");
		Assert.False(s.texts[0].done);
		TestGame.Run("press J");
		Assert.True(s.texts[0].done);
		Assert.False(s.texts[1].done);
		TestGame.Run("touch down 400 240", "touch up 400 240");
		Assert.True(s.texts[1].done);
		Assert.Equal(0, s.currentLine);
		TestGame.Run("press J");
		Assert.Equal(1, s.currentLine);
		Assert.False(s.IsOver());
		// Once the last page is reached, IsOver is true but the Say stays in Win.says. One more J
		// removes it and brings showTalkCount to 0.
		TestGame.Run("press J");
		Assert.True(s.IsOver());
		Assert.Single(Win.says);
		TestGame.Run("press J");
		Assert.Empty(Win.says);
		Assert.Equal(0, Win.showTalkCount);
	}

	[Fact]
	public void InfoBoxWithoutScriptClosesOnOk()
	{
		TestGame.Start();
		Info.VInfo.Clear();
		Info.AddInfo(new Info("提示", "第一行|第二行", 300));
		TestGame.Run("frames 1");
		Assert.Contains(GUI.drawn, d => d.StartsWith("label \"提示\""));
		// A tap at the bottom-left corner acts as OK, and with no script the box is removed from
		// VInfo.
		TestGame.Run("touch down 10 470", "touch up 10 470");
		Assert.Empty(Info.VInfo);
	}

	[Fact]
	public void ColorFontColoursItsSpans()
	{
		TestGame.Start();
		// Each "{n" colours the text up to "}" with fontColors[n], and "|" breaks lines. The
		// braces are dropped, so "ab{1cd}e" becomes "abcde" with c and d in colour 1.
		ColorFont f = new ColorFont("ab{1cd}e|{4f}g");
		Assert.Equal(new[] { "abcde", "fg" }, f.lines);
		int w = 0xffffff, c1 = ColorFont.fontColors[1], c4 = ColorFont.fontColors[4];
		Assert.Equal(new[] { w, w, c1, c1, w }, f.colors[0]);
		Assert.Equal(new[] { c4, w }, f.colors[1]);
		// A "{" that is never closed colours nothing.
		Assert.True(new ColorFont("a{1b").colors[0].All(c => c == w));
	}

	[Fact]
	public void ColorFontSetStringMeasuresOnlyTheNewText()
	{
		TestGame.Start();
		ColorFont f = new ColorFont("一二三四|b|c");
		// The size is measured from the new text alone: one lineSpacing tall and as wide as "a".
		f.SetString("a", 9999);
		Assert.Equal(MCanvas.lineSpacing, f.height);
		Assert.Equal(Win.StringWidth("a"), f.width);
	}

	[Fact]
	public void InfoBoxWithSwappedKeysShowsTheLabelItHas()
	{
		TestGame.Start();
		Event.current = new Event { type = EventType.Repaint };
		Info inf = new Info("提示", "一行", 300);
		inf.retValue = null;
		MCanvas.isExchangeOperateKey = true;
		try
		{
			GUI.drawn.Clear();
			inf.Draw(new GraphicsJava());
		}
		finally
		{
			// The flag is static, so it is restored even when Draw throws.
			MCanvas.isExchangeOperateKey = false;
		}
		Assert.Contains(GUI.drawn, d => d.StartsWith("label \"确定\""));
	}

	[Fact]
	public void MenuItemsDrawTheirLayerListAndRole()
	{
		TestGame.NewGame();
		Event.current = new Event { type = EventType.Repaint };
		GraphicsJava g = new GraphicsJava();
		GUI.drawn.Clear();
		// With 1 as the last argument, the layer-1 item draws and the layer-0 item does not.
		new MenuItem { type = 12, layer = 1, data = "层一" }.Draw(g, 0, 0, null, 1);
		new MenuItem { type = 12, data = "层零" }.Draw(g, 0, 0, null, 1);
		Assert.Contains(GUI.drawn, d => d.StartsWith("label \"层一\""));
		Assert.DoesNotContain(GUI.drawn, d => d.StartsWith("label \"层零\""));
		// A title list under an ordinary name shows its own lines.
		GUI.drawn.Clear();
		// "+" separates the list's lines, so the second entry is drawn as its own label.
		new MenuItem { type = 10, name = "列表", data = "甲+乙,0,21,-", rect = new Rection(0, 0, 100, 60) }.Draw(g, 100, 100, null);
		Assert.Contains(GUI.drawn, d => d.StartsWith("label \"乙\""));
		// A role picture with a script field draws the hero.
		GUI.drawn.Clear();
		new MenuItem { type = 5, name = "role", data = "hero,0,0,0,npc1", rect = new Rection(0, 0, 48, 64) }.Draw(g, 100, 100, null);
		Assert.Contains(GUI.drawn, d => d.StartsWith("tex hero "));
	}
}
