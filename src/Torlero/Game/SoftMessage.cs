/*
 * Queues on-screen messages in the shared msgBuff, where only the head is drawn, counted down and
 * dismissed. A key-coded message leaves on expiry or that key; a rectangle-based one shows an
 * animated helper there and leaves on expiry or a touch inside it. maxTime -1 never counts down,
 * and a message added with maxTime -2 empties the queue instead of joining it.
 */
using System;

namespace Torlero.Game
{
	/// <summary>
	/// 提示框中可使用的按键效果
	/// </summary>
	public class SoftMessage
	{
		public const int LEFT = 0;
		public const int RIGHT = 1;
		
		internal ColorFont message;
		internal int maxTime;
		internal int code;
		internal Rection btn;
		internal int colorBlue;
		private Plays play;

		/// <summary>
		/// 创建一条消息
		/// </summary>
		/// <param name="str">消息内容</param>
		/// <param name="time">消失时间</param>
		/// <param name="key">结束按键</param>
		public SoftMessage(String str, int time, int key)
		{
			this.message = new ColorFont(str);
			// A time of 0 becomes 20 draw calls; negative values pass through and act as the
			// special cases in Draw and AddMessage.
			if (time == 0)
			{
				this.maxTime = 20;
			}
			else
			{
				maxTime = time;
			}

			// Any value outside 0 to 11, such as the -1 from AddMessage(string), leaves code at
			// its default 0.
			switch (key)
			{
				case 0: 
					this.code = MCanvas.KEY_NUM0;
					break;
				
				case 1: 
					this.code = MCanvas.KEY_NUM1;
					break;
				
				case 2: 
					this.code = MCanvas.KEY_NUM2;
					break;
				
				case 3: 
					this.code = MCanvas.KEY_NUM3;
					break;
				
				
				case 4: 
					this.code = MCanvas.KEY_NUM4;
					break;
				
				case 5: 
					this.code = MCanvas.KEY_NUM5;
					break;
				
				case 6: 
					this.code = MCanvas.KEY_NUM6;
					break;
				
				case 7: 
					this.code = MCanvas.KEY_NUM7;
					break;
				
				case 8: 
					this.code = MCanvas.KEY_NUM8;
					break;
				
				case 9: 
					this.code = MCanvas.KEY_NUM9;
					break;
				
				case 10:
					this.code = MCanvas.KEY_SELECT;
					break;
				
				case 11:
					this.code = MCanvas.KEY_ENTER;
					break;
				}
			}

		public SoftMessage(String str, int time, String atsType, int numIndexOfAtsType, Rection roleView)
		{
			this.message = new ColorFont(str);
			if (time == 0)
			{
				this.maxTime = 20;
			}
			else
			{
				maxTime = time;
			}

			// This form sets no key code; btn both anchors the helper and text and is the touch
			// area.
			play = new Plays();

			this.btn = roleView;

			play.imgState = 2;
			play.bToolTip = 2;
			play.InitAni(System.String.Empty, "/ahelp.act", 1);
			play.SetAction(numIndexOfAtsType);
		}

		/// <summary>
		/// 消息堆栈
		/// </summary>
		public static System.Collections.ArrayList msgBuff = new System.Collections.ArrayList();

		/// <summary>
		/// 添加一条消息
		/// </summary>
		/// <param name="msg"></param>
		public static void AddMessage(String msg)
		{
			SoftMessage msgData = new SoftMessage(msg, 20, -1);
			AddMessage(msgData);
		}

		/// <summary>
		/// 添加一条消息
		/// </summary>
		/// <param name="sm"></param>
		public static void AddMessage(SoftMessage sm)
		{
			if (sm == null){return;}

			// -2 acts as a command: the queue is cleared and this message is dropped.
			if (sm.maxTime == -2)
			{
				msgBuff.Clear();
				return;
			}

			msgBuff.Add(sm);
		}

		/// <summary>
		/// 重绘系统消息
		/// </summary>
		/// <param name="g"></param>
		public static void Draw(GraphicsJava g)
		{
			if (msgBuff.Count > 0)
			{
				SoftMessage sm = (SoftMessage)msgBuff[0];
				if (sm.play != null)
				{
					Point p = sm.btn.getCPoint();

					sm.play.Draw(g, p.x, p.y);

					sm.play.DrawData(g, p.x, p.y, sm.play);

					sm.play.Updata();

					// The box is centred on the anchor and 60 above it, then clamped: anchor x 20
					// with width 50 gives x -5, raised to 10. Right and bottom clamps run last, so
					// they win for an oversized box.
					int w = sm.message.width + 10;
					int h = sm.message.height;
					int x = p.x - (w / 2);
					int y = p.y - 60;

					if (x < 10)
						x = 10;
					if (y < 10)
						y = 10;

					if (x + w > MCanvas.screenWidth)
						x = MCanvas.screenWidth - w;

					if (y + h > MCanvas.screenHeight)
						y = MCanvas.screenHeight - h;

					Win.DrawRect(g, x - 5, y, w, h);

					sm.message.Draw(g, x, y);
				}
				else
				{
					int x = -4;
					int y = Win.GetNumCent(MCanvas.screenHeight, 70);
					Win.DrawRect(g, x, y - 2, MCanvas.screenWidth + 18, MCanvas.charHeight * 2);

					sm.message.Draw(g, (MCanvas.screenWidth - sm.message.width) / 2, y);
				}
				
				if (sm.maxTime != -1)
				{
					sm.maxTime -= 1;
				}
				
				// With maxTime 20 the message is drawn 20 times, then removed.
				if (sm.maxTime == 0)
				{
					msgBuff.RemoveAt(0);
				}
			}
		}
		
		/// <summary>
		/// 输入按键按下，用于处理消息框中的按键事件
		/// </summary>
		/// <param name="key"></param>
		public static void KeyPressed(int key)
		{
			if (msgBuff.Count > 0)
			{
				SoftMessage sm = (SoftMessage)msgBuff[0];

				if (sm.code == key)
				{
					msgBuff.RemoveAt(0);
				}
			}
		}

		/// <summary>
		/// 触屏按下，用于处理消息框中的触屏问题
		/// </summary>
		public static void touch(int px, int py)
		{
			if (msgBuff.Count > 0)
			{
				SoftMessage sm = (SoftMessage)msgBuff[0];

				if (sm.btn != null && Win.Collision(px, py, 1, 1, sm.btn.x, sm.btn.y, sm.btn.w, sm.btn.h))
				{
					// Touch-dismissing a never-expiring message also sets Win.stateType to 0.
					if (sm.maxTime == -1)
						Win.stateType = 0;
					msgBuff.RemoveAt(0);
				}
			}
		}
	}
}
