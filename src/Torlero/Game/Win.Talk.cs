using System;
using System.Collections;

namespace Torlero.Game
{
	/// <summary>
	/// Dialogue (says, head drawn by PaintSay), the GameToMsg prompts, centred messages, the
	/// tutorial pointer and purchases.
	/// </summary>
	public partial class Win
	{
		public static ArrayList says = new ArrayList();
		public static int msgId;
		public static string buyInfo;

		public static int menuMode
		{
			get { return Menu.menus.Count + Info.VInfo.Count; }
		}

		/// <summary>
		/// Open dialogues freeze the world; a purchase ends when the answer has come.
		/// </summary>
		public static void RunTalk()
		{
			showTalkCount = says.Count;
			if (buyInfo != null && !SMS.progress)
			{
				if (SMS.GetSendOK())
				{
					SetValues(buyInfo, 1);
					ShowMessage("购买成功");
				}
				else
				{
					ShowMessage("购买失败");
				}
				buyInfo = null;
			}
		}

		partial void PaintSay(GraphicsJava g)
		{
			if (says.Count > 0)
			{
				Say s = (Say)says[0];
				s.Draw(g);
				int n = Math.Min(s.currentLine + 1, s.texts.Length - 1);
				if (n < 0 || s.texts[n].done)
				{
					Say.DrawPoint(g);
				}
			}
			if (buyInfo != null)
			{
				DrawRect(g, 300, 10, 200, 30);
				DrawString(g, "正在发送…", 310, 14, 0);
			}
			if (msgId == 5)
			{
				DrawRect(g, 200, 180, 400, 100);
				g.SetColor(0xffffff);
				DrawString(g, "是否退出游戏？", 400 - StringWidth("是否退出游戏？") / 2, 215, 0);
				DrawString(g, "确定", 10, MCanvas.screenHeight - 30, 0);
				DrawString(g, "返回", MCanvas.screenWidth - 50, MCanvas.screenHeight - 30, 0);
			}
		}

		/// <summary>
		/// 5, 6 and 53 confirm or go on, 7 cancels; true when the key was used here.
		/// </summary>
		public bool TalkKeyPressed(int key)
		{
			bool ok = key == MCanvas.KEY_FIRE || key == MCanvas.KEY_SELECT || key == MCanvas.KEY_NUM5;
			if (msgId != 0)
			{
				if (ok)
				{
					GameMain.instance.exitGame();
				}
				if (ok || key == MCanvas.KEY_ENTER)
				{
					GameToMsg(msgId);
				}
				return true;
			}
			if (says.Count > 0)
			{
				Say s = (Say)says[0];
				if (ok && s.IsOver())
				{
					says.RemoveAt(0);
				}
				else if (ok)
				{
					s.KeyPressed(key);
				}
				return true;
			}
			if (Message.messages.Count > 0 && ((Message)Message.messages[0]).time == -1 && (ok || key == MCanvas.KEY_ENTER))
			{
				((Message)Message.messages[0]).HideDialog();
				return true;
			}
			return false;
		}

		/// <summary>
		/// A press while a dialogue or prompt is open: the dialogue goes on, the prompt takes the
		/// corner soft keys.
		/// </summary>
		public bool TalkPointer(int x, int y)
		{
			if (msgId != 0)
			{
				TouchGame.TouchGameState(x, y);
				return true;
			}
			return says.Count > 0 && TalkKeyPressed(MCanvas.KEY_FIRE);
		}

		/// <summary>
		/// 5 opens (or closes) the exit prompt; 6 spends the full rage gauge on effect 19, which
		/// drains it.
		/// </summary>
		public static void GameToMsg(int id)
		{
			if (id == 6)
			{
				player.AddException(19, 100 * rageFramesPerPoint);
				return;
			}
			msgId = msgId == id ? 0 : id;
			isSleep = msgId != 0;
		}

		public static void AddMessageBox(string text, int time)
		{
			Message m = new Message();
			m.text = text;
			m.lines = text.Split('|');
			m.time = time;
			m.speed = 2;
			Message.messages.Add(m);
		}

		public static void AddHelpPointer(string text, int action, int x, int y, int w, int h)
		{
			stateType = 1;
			SoftMessage.AddMessage(new SoftMessage(text, -1, "", action, new Rection(x, y, w, h)) { code = MCanvas.KEY_NUM5 });
		}

		/// <summary>
		/// info names the variable that the purchase sets to 1 once paid.
		/// </summary>
		public static void StartPurchase(string info)
		{
			buyInfo = info;
			SMS.SetSendInfo(info);
			SMS.SetScreen(0);
		}

		/// <summary>
		/// The bubble's tail under its bottom edge (y + h + 15), leaning left for style 2.
		/// </summary>
		public static void DrawGameRectEx(GraphicsJava g, int x, int y, int w, int h, int style)
		{
			g.DrawRect(style == 2 ? x - 10 : x, y + h + 15, 10, 8);
		}

		public static Plays GetSprite(int index)
		{
			for (int i = 0; i < animations.Count; i++)
			{
				Plays p = animations[i] as Plays;
				if (p != null && p.roleId == index)
				{
					if (p.faceImage == null)
					{
						p.faceImage = LoadImageRes("face" + index);
					}
					return p;
				}
			}
			return null;
		}
	}
}
