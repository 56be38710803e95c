/*
 * Covers the SMS purchase of item sms6 and the in-play exit prompt, both driven through static
 * game state. Buy starts a fresh game, clears the send flag and the item count, then opens the
 * purchase. Each purchase test either feeds an "OK" reply through messgae or sends nothing, and
 * then lets one frame settle the result. The exit test toggles exitGameMsg against gameMode and
 * the open menus, and answers the prompt with keys.
 */
using Torlero.Game;
using UnityEngine;
using Xunit;

[Collection("game")]
public class SmsTests
{
	// 060,sms6 (the forest merchant): the stand-in activity answers the send "ERR" at once.
	static void Buy()
	{
		TestGame.Start();
		// The flag is cleared so the assertions only reflect this purchase.
		SMS.SendOK = false;
		// The count is zeroed so a later 1 proves exactly one item was granted.
		Win.SetValues("sms6", 0);
		Win.StartPurchase("sms6");
		// Nothing is settled during StartPurchase itself; the outcome only arrives on a later
		// frame.
		Assert.False(SMS.progress);
		Assert.False(SMS.GetSendOK());
	}

	[Fact]
	public void OkPaysAndGivesWhatItBuys()
	{
		Buy();
		GameMain.instance.messgae("OK");
		TestGame.Run("frames 1");
		Assert.True(SMS.GetSendOK());
		Assert.Equal(1, Win.GetValue("sms6"));
		Assert.Null(Win.buyInfo);
	}

	[Fact]
	public void SendEndsUnpaidWithItsMessage()
	{
		Buy();
		// With no reply fed in, one frame ends the purchase unpaid and queues the failure soft
		// message.
		TestGame.Run("frames 1");
		Assert.False(SMS.GetSendOK());
		Assert.Null(Win.buyInfo);
		Assert.Equal(0, Win.GetValue("sms6"));
		Assert.Contains(SoftMessage.msgBuff.ToArray(), m => ((SoftMessage)m).message.lines[0] == "购买失败");
	}

	[Fact]
	public void ExitPromptOnlyInPlayWithNoMenu()
	{
		TestGame.Start();
		// The mode is saved and restored at the end, because the game statics outlive this test.
		int mode = Win.gameMode;
		Menu.menus.Clear();
		GameMain.instance.exitGameMsg();
		Assert.Equal(0, Win.msgId);
		Win.gameMode = 2;
		Menu.menus.Add(new Menu());
		GameMain.instance.exitGameMsg();
		Assert.Equal(0, Win.msgId);
		Menu.menus.Clear();
		GameMain.instance.exitGameMsg();
		Assert.Equal(5, Win.msgId);
		Assert.True(Win.isSleep);
		Win.instance.KeyPressed(7);
		Assert.Equal(0, Win.msgId);
		Assert.False(Win.isSleep);
		// A second call while the prompt is up closes it, so two calls leave no prompt and no quit
		// request.
		GameMain.instance.exitGameMsg();
		GameMain.instance.exitGameMsg();
		Assert.Equal(0, Win.msgId);
		Assert.False(Application.quitRequested);
		GameMain.instance.exitGameMsg();
		// Key 53 confirms the prompt and requests quit.
		Win.instance.KeyPressed(53);
		Assert.True(Application.quitRequested);
		Assert.Equal(0, Win.msgId);
		Win.gameMode = mode;
		Application.quitRequested = false;
	}
}
