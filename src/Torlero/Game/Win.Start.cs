using System;

namespace Torlero.Game
{
	/// <summary>
	/// Start and the mode loop: boot (mode 5 loading screen), title (mode 1), and what Run, Paint
	/// and the input handlers do in each mode. Play mode (2) is RunPlay, PaintPlay, KeyPlay and
	/// PointerPlay (Win.Map.cs); PaintSay (Win.Talk.cs) draws the dialogue box.
	/// </summary>
	public partial class Win
	{
		public static Plays loadUI;
		public static int loadCount;

		partial void PaintSay(GraphicsJava g);

		public void Init()
		{
			LoadSeting();
			Device.Init();
			ScriptTxtBuffer.InitScriptTxtBuffer();
			TouchGame.Init();
			hpBarAni = uiAni = new Animation("/ui.act", 1);
			ani = iconAni = new Animation("/icon.act", 1);
			shadowAni = new Animation("/shadow.act", 1);
			loadUI = new Plays("load", null);
			bShowTestUI = UnityEngine.Debug.isDebugBuild;
			ChangeMode(5);
			Script_LoadScript("/boot.ms");
		}

		/// <summary>
		/// Mode 5 starts a new loading screen: progress from 0 and a new tip; mode 1 (the title) drops
		/// the soft messages left from play, such as the help pointer.
		/// </summary>
		public static void ChangeMode(int mode)
		{
			if (mode == 5)
			{
				loadCount = 0;
				loadProgress = "0%";
				LoadTxt.txt = null;
			}
			if (mode == 1)
			{
				SoftMessage.msgBuff.Clear();
			}
			gameMode = mode;
		}

		/// <summary>
		/// Script 018 (the title's 新游戏, after 016 rebuilt the roles): nothing of the last game stays.
		/// </summary>
		public static void NewGame()
		{
			money = achievePoint = rage = 0;
			playTime = 0;
			MENU_ARM.Clear();
			attackNums.Clear();
			Arm.moneyBonus = Arm.specialBTotal = Arm.equipEffectRate = Arm.equipEffectState = 0;
			SetKey.ResetAll();
			Skill.InitData("/skill.dat");
			Skill.SKILL_POINT = 0;
			Achieve.ResetAllData();
			Mission.mstSql.Clear();
			vars.Clear();
			Mission.InitData("/mission.dat");
		}

		public static void SoundSwitch(int n)
		{
			soundIsChecked = musicSwitch = n == -1 ? !soundIsChecked : n == 1;
			SetValues("sound", soundIsChecked ? 1 : 0);
			if (!soundIsChecked)
			{
				Sound.bgSound.Stop();
				for (int i = 0; i < Sound.buffVector.Count; i++)
				{
					Sound.StopSound(((Sound)Sound.buffVector[i]).nameSound);
				}
			}
			else
			{
				Sound.bgSound.Start(-1);
			}
			SaveSeting();
			SoftMessage.AddMessage(soundIsChecked ? "声音：开" : "声音：关");
		}

		public void Run()
		{
			long now = DateTime.Now.Ticks / TimeSpan.TicksPerMillisecond;
			if (lastTick != 0 && gameMode != 29)
			{
				playTime += now - lastTick;
			}
			lastTick = now;
			frameCount++;
			if (gameMode == 29)
			{
				return;
			}
			RunScripts();
			RunTalk();
			switch (gameMode)
			{
			case 5:
				if (LoadTxt.txt == null && LoadTxt.VLoadTxt.Count > 0)
				{
					LoadTxt.ResetTxt();
				}
				if (loadCount < 100)
				{
					loadCount += 5;
				}
				loadProgress = loadCount + "%";
				break;
			case 2:
				GameUI.RunScript();
				RunPlay();
				AchieveRun();
				break;
			}
		}

		/// <summary>
		/// Paused (mode 29), the screen of the mode it left (modeBeforePause) stays drawn.
		/// </summary>
		public void Paint(GraphicsJava g)
		{
			int mode = gameMode == 29 ? modeBeforePause : gameMode;
			switch (mode)
			{
			case 5:
				loadUI.DrawAnimation(g, 0, 0, 0, 0);
				loadUI.DrawData(g, 0, 0, loadUI);
				break;
			case 2:
				PaintPlay(g);
				GameUI.Draw(g);
				GameUI.DrawMainUI(g);
				TouchGame.Draw(g);
				break;
			}
			if (mode != 5)
			{
				Menu.DrawMenuList(g);
			}
			Info.DrawInfoList(g);
			PaintSay(g);
			if (Message.messages.Count > 0)
			{
				((Message)Message.messages[0]).DrawMessage(g);
			}
			SoftMessage.Draw(g);
			MinMessage.Draw(g);
		}

		/// <summary>
		/// Keys arrive as GameMain's codes and are translated as a J2ME canvas does; a dialogue or
		/// prompt takes them first, then an Info box, then the open menu (the title in mode 1), then play.
		/// Paused (mode 29), a key only resumes, as a tap does.
		/// </summary>
		public void KeyPressed(int key)
		{
			key = MCanvas.TransKey(key);
			if (gameMode == 29)
			{
				TouchGame.PointerPressed(clickX, clickY);
				return;
			}
			SoftMessage.KeyPressed(key);
			if (TalkKeyPressed(key))
			{
				return;
			}
			if (Info.VInfo.Count > 0)
			{
				Info.KeyPressedInfo(key);
				return;
			}
			if (Menu.menus.Count > 0 && gameMode != 5)
			{
				Menu.KeyPressedCmd(key);
				return;
			}
			if (gameMode == 2)
			{
				KeyPlay(key, true);
			}
		}

		public void KeyReleased(int key)
		{
			key = MCanvas.TransKey(key);
			if (gameMode == 2)
			{
				KeyPlay(key, false);
			}
		}

		public void PointerPressed(int x, int y, int group, int pointerId)
		{
			clickX = x;
			clickY = y;
			if (gameMode == 29)
			{
				TouchGame.PointerPressed(x, y);
				return;
			}
			SoftMessage.touch(x, y);
			if (TalkPointer(x, y))
			{
				return;
			}
			if (Info.VInfo.Count > 0)
			{
				TouchGame.TouchGameState(x, y);
				return;
			}
			Pointer(x, y, 0, pointerId);
		}

		public void PointerReleased(int x, int y, int group, int pointerId)
		{
			Pointer(x, y, 1, pointerId);
		}

		public void PointerDragged(int x, int y, int group, int pointerId)
		{
			Pointer(x, y, 2, pointerId);
		}

		/// <summary>
		/// group 0 press, 1 release, 2 drag (Menu and GameUI count 1 press, 2 release, 3 drag).
		/// On the title, TouchGame.TruchMain picks entries by touch.
		/// </summary>
		void Pointer(int x, int y, int group, int pointerId)
		{
			if (gameMode == 5 || gameMode == 29 || Info.VInfo.Count > 0)
			{
				return;
			}
			if (gameMode == 1 && Menu.menus.Count <= 1)
			{
				if (group == 0)
				{
					TouchGame.TruchMain(x, y);
				}
				return;
			}
			if (Menu.menus.Count > 0)
			{
				Menu.PointMenuList(x, y, group + 1);
				return;
			}
			if (gameMode != 2)
			{
				if (group == 0)
				{
					TouchGame.TouchGameState(x, y);
				}
				return;
			}
			GameUI.PointMenuUI(x, y, group + 1);
			PointerPlay(x, y, group, pointerId);
			TouchGame.touch(x, y, group, pointerId);
		}
	}
}
