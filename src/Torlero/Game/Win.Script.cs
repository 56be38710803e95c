/*
 * Interprets line-based scripts held by Plays objects, one line at a time, each script keeping its
 * own position and run state. RunScripts drives the interpreter every frame, for the head of the
 * TempScritps queue and for every character in animations. ScriptRun finds the entry block, steps
 * through lines with RunLine, and yields when a line blocks or a jump goes backwards. Parameters
 * are split by GetParams and evaluated by Eval and EvalValue, which read engine values and named
 * variables in vars; each variable holds a value and a separate state.
 */
using System.Collections;

namespace Torlero.Game
{
	/// <summary>
	/// The .ms interpreter, script loading and variables: a line is a 3-digit code, then
	/// ','-separated parameters (table in the README).
	/// </summary>
	public partial class Win
	{
		/// <summary>
		/// One shared runner for every LoadScript call, so a new zone script replaces the text of
		/// the previous one.
		/// </summary>
		public static Plays zoneRunner;
		/// <summary>
		/// The array index is the precedence level from 0 to 3; Eval reads a plain value once level
		/// reaches OPS.Length.
		/// </summary>
		internal static string[] OPS = { "&", "<>=!", "+-", "*/%" };

		public void NpcScriptRun(Plays p)
		{
			ScriptRun(p);
		}

		/// <summary>
		/// scriptTextPos is the 1-based line to run, 0 = seek the entry count.
		/// </summary>
		public static void ScriptRun(Plays p)
		{
			if (p == null || p.scriptText == null || p.scriptRunState != 1)
			{
				return;
			}
			if (p.scriptTextPos == 0)
			{
				p.scriptTextPos = GetEntryLine(p.scriptText, p.count) + 1;
			}
			while (p.scriptRunState == 1)
			{
				int pos = p.scriptTextPos;
				if (pos < 1 || pos > p.scriptText.Length)
				{
					p.scriptRunState = 0;
					break;
				}
				if (!RunLine(p, p.scriptText[pos - 1]))
				{
					break;
				}
				// An unchanged position means a plain step forward; a forward jump keeps running
				// in this frame, while a backward jump waits for the next frame so a script loop
				// cannot spin within one frame.
				if (p.scriptTextPos == pos)
				{
					p.ScriptPointToNext();
				}
				else if (p.scriptTextPos < pos)
				{
					break;
				}
			}
		}

		/// <summary>
		/// Returns the 1-based line of the matching 001 header. With no match it returns -1, except
		/// when there are no 001 lines at all and n is 0; that case returns 0, so the script runs
		/// from its first line.
		/// </summary>
		public static int GetEntryLine(string[] lines, int n)
		{
			bool entries = false;
			for (int i = 0; i < lines.Length; i++)
			{
				if (lines[i].StartsWith("001"))
				{
					if (GetIntParam(lines[i], 1, null) == n)
					{
						return i + 1;
					}
					entries = true;
				}
			}
			return entries || n != 0 ? -1 : 0;
		}

		/// <summary>
		/// Sets the position to the 008 label line itself, which runs as a no-op before stepping
		/// on; if no label matches, the position is unchanged and ScriptRun simply advances.
		/// </summary>
		public static void GoLabel(Plays p, string label)
		{
			for (int i = 0; i < p.scriptText.Length; i++)
			{
				if (p.scriptText[i].StartsWith("008") && Equals(GetStringParam(p.scriptText[i], 1), label))
				{
					p.scriptTextPos = i + 1;
					return;
				}
			}
		}

		/// <summary>
		/// -1 is the running script's own Plays, 0 is the hero, and any other value is the first
		/// Plays in animations with that roleId, or null if there is none.
		/// </summary>
		public static Plays GetActor(int who, Plays p)
		{
			if (who == -1)
			{
				return p;
			}
			if (who == 0)
			{
				return player;
			}
			for (int i = 0; i < animations.Count; i++)
			{
				Plays a = animations[i] as Plays;
				if (a != null && a.roleId == who)
				{
					return a;
				}
			}
			return null;
		}

		/// <summary>
		/// Runs one line; false = blocked, the same line runs again next frame.
		/// </summary>
		public static bool RunLine(Plays p, string line)
		{
			Plays a;
			// The first three characters are the command code; codes with no case, such as 008
			// labels, do nothing and return true.
			switch (ToInt(line.Substring(0, 3)))
			{
			case 1:
			case 2:
				p.scriptRunState = 0;
				break;
			case 3:
				a = new Plays(GetIntParam(line, 1, p));
				a.worldX = GetIntParam(line, 2, p);
				a.worldY = GetIntParam(line, 3, p);
				a.SetType2(GetIntParam(line, 4, p));
				if (a.type == Plays.TypeRole)
				{
					player = a;
				}
				SpriteAdd(a);
				break;
			case 4:
				SetValues(GetStringParam(line, 1), GetIntParam(line, 2, p));
				break;
			case 5:
				SetState(GetStringParam(line, 1), GetIntParam(line, 2, p));
				break;
			case 6:
				if (GetIF(line, p))
				{
					GoLabel(p, GetStringParam(line, 2));
				}
				break;
			case 7:
				GoLabel(p, GetStringParam(line, 1));
				break;
			case 9:
				// yTranStepTime counts frames here. Example: with a parameter of 3, the line
				// blocks while the counter is 0, 1 and 2, then on the fourth run resets it and
				// continues.
				if (p.yTranStepTime < GetIntParam(line, 1, p))
				{
					p.yTranStepTime++;
					return false;
				}
				p.yTranStepTime = 0;
				break;
			case 10:
				GamePublicPic.AddPublicPic(GetIntParam(line, 1, p), GetStringParam(line, 2));
				break;
			case 11:
				Sound.AddSound(GetStringParam(line, 1), GetStringParam(line, 2), GetIntParam(line, 3, p), GetIntParam(line, 4, p), GetIntParam(line, 5, p));
				break;
			case 12:
				Sound.InitSound();
				break;
			case 13:
				LoadTxt.AddTxt(GetText(line, 1));
				break;
			case 14:
				ChangeMode(GetIntParam(line, 1, p));
				break;
			case 15:
				Menu m = new Menu(GetStringParam(line, 1), GetStringParam(line, 2), GetIntParam(line, 3, p), GetIntParam(line, 4, p));
				Menu.AddMenu(m);
				if (gameMode == 1 && instance != null)
				{
					instance.titleMenu = m;
				}
				break;
			case 16:
				Torlero.Game.RoleData.InitRoleData(GetStringParam(line, 1));
				break;
			case 17:
				Script_LoadScript(GetStringParam(line, 1));
				break;
			case 18:
				NewGame();
				break;
			case 19:
				p.selectedValue = GetIntParam(line, 1, p);
				p.SetAction(p.selectedValue);
				break;
			case 20:
				LoadMap(GetStringParam(line, 1));
				break;
			case 21:
				Script.AddScript(new Script(GetIntParam(line, 1, p), GetIntParam(line, 2, p), GetIntParam(line, 3, p), GetIntParam(line, 4, p), GetIntParam(line, 5, p), GetStringParam(line, 6)));
				break;
			case 22:
				player.worldX = GetIntParam(line, 1, p);
				player.worldY = GetIntParam(line, 2, p);
				instance.Script_SetNpcLocal(player.worldX, player.worldY);
				break;
			case 23:
				Menu.DelMenuID(GetIntParam(line, 1, p));
				break;
			case 24:
				a = GetActor(GetIntParam(line, 1, p), p);
				if (a == null)
				{
					break;
				}
				// The usual blocking pattern: the first pass (counter 0) issues the action and
				// sets the counter to 1, later passes block until it finishes, and the counter is
				// reset so the script's next wait starts fresh.
				if (p.yTranStepTime == 0)
				{
					a.AutoMoveStop();
					a.autoPath.Add(new int[] { GetIntParam(line, 2, p), GetIntParam(line, 3, p) });
					p.yTranStepTime = 1;
				}
				if (a.autoPath.Count > 0)
				{
					return false;
				}
				p.yTranStepTime = 0;
				break;
			case 25:
				a = GetActor(GetIntParam(line, 1, p), p);
				if (a != null)
				{
					a.SetAction(GetIntParam(line, 2, p), GetIntParam(line, 3, p), GetIntParam(line, 4, p));
				}
				break;
			case 30:
				if (p.yTranStepTime == 0)
				{
					says.Add(new Say(GetText(line, 1), GetText(line, 2), GetIntParam(line, 3, p), 0));
					p.yTranStepTime = 1;
				}
				if (says.Count > 0)
				{
					return false;
				}
				p.yTranStepTime = 0;
				break;
			case 31:
				string s = GetText(line, 2);
				// A second parameter starting with '/' is loaded as a text file. The width is
				// parameter 4, or 400 when that is 0 or less, and a non-empty parameter 3 becomes
				// "/name.ms".
				Info inf = new Info(GetText(line, 1), s.StartsWith("/") ? LoadTxtFile(s) : s, GetIntParam(line, 4, p) > 0 ? GetIntParam(line, 4, p) : 400);
				s = GetStringParam(line, 3);
				inf.scritpName = s == null || s.Length == 0 ? "" : "/" + s + ".ms";
				Info.AddInfo(inf);
				break;
			case 32:
				SoftMessage.AddMessage(GetText(line, 1));
				break;
			case 33:
				// The time defaults to 40 only when parameter 2 is absent; an empty parameter
				// evaluates to 0.
				AddMessageBox(GetText(line, 1), GetStringParam(line, 2) == null ? 40 : GetIntParam(line, 2, p));
				break;
			case 34:
				p.Say(GetText(line, 1), GetIntParam(line, 2, p));
				break;
			case 35:
				InfoMessage.AddInfoMessage(GetText(line, 2), GetText(line, 1));
				break;
			case 36:
				AddHelpPointer(GetText(line, 1), GetIntParam(line, 2, p), GetIntParam(line, 3, p), GetIntParam(line, 4, p), GetIntParam(line, 5, p), GetIntParam(line, 6, p));
				break;
			case 37:
				Menu.SetMenuTopTxt(GetIntParam(line, 1, p), GetText(line, 2), 0, 0, true, 0, 0, null);
				break;
			case 40:
				Mission.AddMission(GetIntParam(line, 1, p));
				break;
			case 41:
				Mission.DelMission(GetIntParam(line, 1, p));
				break;
			case 42:
				Mission.GetMissionBound(GetIntParam(line, 1, p));
				break;
			case 43:
				Arm.AddGoods(GetIntParam(line, 1, p), GetIntParam(line, 2, p));
				break;
			case 44:
				money += GetIntParam(line, 1, p);
				break;
			case 45:
				if (p.yTranStepTime == 0)
				{
					OpenShop(GetStringParam(line, 1));
					p.yTranStepTime = 1;
				}
				if (Menu.menus.Count > 0)
				{
					return false;
				}
				p.yTranStepTime = 0;
				break;
			case 46:
				OpenBag();
				break;
			case 47:
				ItemMenu(p, GetIntParam(line, 1, p));
				break;
			case 48:
				SkillMenu(p, GetIntParam(line, 1, p));
				break;
			case 50:
				Sound.PlaySound(GetStringParam(line, 1), GetIntParam(line, 2, p));
				break;
			case 51:
				Sound.StopSound(GetStringParam(line, 1));
				break;
			case 57:
				a = new Plays(GetStringParam(line, 5), GetStringParam(line, 6));
				a.worldX = GetIntParam(line, 1, p);
				a.worldY = GetIntParam(line, 2, p);
				a.SetAction(GetIntParam(line, 3, p), GetIntParam(line, 4, p));
				SpriteAdd(a);
				a.StartScript(0);
				break;
			case 60:
				StartPurchase(GetStringParam(line, 1));
				break;
			case 61:
				SaveGame();
				break;
			case 62:
				LoadGame();
				break;
			case 63:
				QuitGame();
				break;
			case 64:
				GameToMsg(GetIntParam(line, 1, p));
				break;
			case 65:
				SoundSwitch(GetIntParam(line, 1, p));
				break;
			case 70:
				// The digit after the first character picks the buffer slot, so "S3" uses slot 3.
				ScriptTxtBuffer.AddValue(GetStringParam(line, 1)[1] - '0', GetText(line, 2));
				break;
			case 71:
				ScriptTxtBuffer.AddValue(GetStringParam(line, 1)[1] - '0', GetIntParam(line, 2, p));
				break;
			case 72:
				ScriptTxtBuffer.ClearString(GetStringParam(line, 1)[1] - '0');
				break;
			case 117:
				GameUI.AddGameUI("/" + GetStringParam(line, 1) + ".act", GetIntParam(line, 2, p), GetIntParam(line, 3, p), GetIntParam(line, 4, p), GetIntParam(line, 5, p), GetIntParam(line, 6, p), GetStringParam(line, 7), GetIntParam(line, 8, p), GetIntParam(line, 9, p), 0);
				break;
			case 118:
				GameUI.SetGameUI(GetIntParam(line, 1, p), GetIntParam(line, 2, p), GetIntParam(line, 3, p), GetIntParam(line, 4, p), GetIntParam(line, 5, p));
				break;
			}
			return true;
		}

		public static void QuitGame()
		{
			GameMain.instance.exitGame();
		}

		/// <summary>
		/// Queues a scene script; RunScripts runs the head of TempScritps each frame.
		/// </summary>
		public static void Script_LoadScript(string path)
		{
			// A fresh Plays carries the text; a path whose file cannot be loaded queues nothing.
			Plays p = new Plays();
			p.scriptText = LoadStaticScript(path);
			if (p.scriptText != null)
			{
				p.StartScript(0);
				TempScritps.Add(p);
			}
		}

		/// <summary>
		/// A zone script (types 2, 3): runs at once on the one zone runner.
		/// </summary>
		public static void LoadScript(string path)
		{
			if (zoneRunner == null)
			{
				zoneRunner = new Plays();
			}
			zoneRunner.scriptText = LoadStaticScript(path);
			// A count of 0 makes ScriptRun start at the 001 header with parameter 0, or at the
			// first line if there are no headers; the script then runs immediately inside this
			// call.
			zoneRunner.count = 0;
			zoneRunner.StartScript(true);
			ScriptRun(zoneRunner);
		}

		public static string[] LoadStaticScript(string path)
		{
			// Lines are cached per path, so each file is parsed once; a missing file is not cached
			// and is tried again on the next request.
			string[] lines = (string[])scripts[path];
			if (lines == null)
			{
				string text = LoadTxtFile(path);
				if (text == null)
				{
					return null;
				}
				ArrayList list = new ArrayList();
				// Carriage returns are stripped and empty lines dropped, so script positions count
				// only non-empty lines.
				foreach (string s in text.Replace("\r", "").Split('\n'))
				{
					if (s.Length > 0)
					{
						list.Add(s);
					}
				}
				lines = (string[])list.ToArray(typeof(string));
				scripts[path] = lines;
			}
			return lines;
		}

		public static void InitStaticScript(string name)
		{
			LoadStaticScript(scriptPath + "/" + name + ".ms");
		}

		public static void RunScripts()
		{
			if (TempScritps.Count > 0)
			{
				Plays p = (Plays)TempScritps[0];
				ScriptRun(p);
				// Only the head of the queue runs, so queued scripts run one after another; the
				// next one starts once this one's state reaches 0.
				if (p.scriptRunState == 0)
				{
					TempScritps.Remove(p);
				}
			}
			for (int i = 0; i < animations.Count; i++)
			{
				// Entries that are not Plays become null, and ScriptRun returns at once for null.
				ScriptRun(animations[i] as Plays);
			}
		}

		public static string[] GetParams(string line)
		{
			// A comma right after the code is skipped. Example: "030,a,b" gives ["a", "b"], while
			// "030" gives one empty string, so parameter 1 reads as "" rather than null.
			return (line.Length > 3 && line[3] == ',' ? line.Substring(4) : line.Substring(3)).Split(',');
		}

		public static string GetStringParam(string line, int idx)
		{
			string[] s = GetParams(line);
			// Parameters are 1-based; an index out of range gives null.
			return idx >= 1 && idx <= s.Length ? s[idx - 1] : null;
		}

		/// <summary>
		/// A text parameter; a whole "S0".."S9" reads that ScriptTxtBuffer slot.
		/// </summary>
		public static string GetText(string line, int idx)
		{
			string s = GetStringParam(line, idx);
			return ScriptTxtBuffer.IsScriptBuffer(s) ? ScriptTxtBuffer.GetString(s[1] - '0') : s;
		}

		public static int GetIntParam(string line, int idx, Plays ctx)
		{
			string s = GetStringParam(line, idx);
			int i = 0;
			// Empty or missing parameters evaluate to 0.
			return s == null || s.Length == 0 ? 0 : Eval(s, ref i, 0, ctx);
		}

		public static bool GetIF(string s, Plays ctx)
		{
			return GetIntParam(s, 1, ctx) != 0;
		}

		public static int GetOpIndex(string s)
		{
			return s == null ? -1 : s.IndexOfAny("&<>=!+-*/%".ToCharArray());
		}

		public static string PrintScript(Plays ctx, string s)
		{
			return ScriptTxtBuffer.IsScriptBuffer(GetStringParam(s, 1)) ? GetText(s, 1) : GetIntParam(s, 1, ctx).ToString();
		}

		/// <summary>
		/// Precedence climbing over OPS: '&' lowest, then comparisons (1/0), + -, * / %.
		/// </summary>
		public static int Eval(string s, ref int i, int level, Plays ctx)
		{
			if (level == OPS.Length)
			{
				return EvalValue(s, ref i, ctx);
			}
			// Example: for "1+2*3>6", level 3 gives 2*3 = 6, level 2 gives 1+6 = 7 and level 1
			// gives 7>6, so the result is 1.
			int v = Eval(s, ref i, level + 1, ctx);
			while (i < s.Length && OPS[level].IndexOf(s[i]) != -1)
			{
				string op = s[i++].ToString();
				// Comparison operators may take a following '=', so "<=", ">=", "==" and "!=" are
				// read as one operator.
				if (level == 1 && i < s.Length && s[i] == '=')
				{
					op += s[i++];
				}
				int b = Eval(s, ref i, level + 1, ctx);
				switch (op)
				{
				case "&": v = v != 0 && b != 0 ? 1 : 0; break;
				case "<": v = v < b ? 1 : 0; break;
				case ">": v = v > b ? 1 : 0; break;
				case "<=": v = v <= b ? 1 : 0; break;
				case ">=": v = v >= b ? 1 : 0; break;
				case "=":
				case "==": v = v == b ? 1 : 0; break;
				case "!=": v = v != b ? 1 : 0; break;
				case "+": v += b; break;
				case "-": v -= b; break;
				case "*": v *= b; break;
				// Division or remainder by zero yields 0 instead of failing.
				case "/": v = b == 0 ? 0 : v / b; break;
				case "%": v = b == 0 ? 0 : v % b; break;
				}
			}
			return v;
		}

		public static int EvalValue(string s, ref int i, Plays ctx)
		{
			if (i < s.Length && s[i] == '-')
			{
				i++;
				return -EvalValue(s, ref i, ctx);
			}
			if (i < s.Length && s[i] == '(')
			{
				i++;
				int v = Eval(s, ref i, 0, ctx);
				// Steps past the closing parenthesis.
				i++;
				return v;
			}
			int start = i;
			// A name runs until the next operator or parenthesis, and surrounding spaces are
			// trimmed.
			while (i < s.Length && "&<>=!+-*/%()".IndexOf(s[i]) == -1)
			{
				i++;
			}
			string name = s.Substring(start, i - start).Trim();
			if (name.Length == 0)
			{
				return 0;
			}
			if (name[0] >= '0' && name[0] <= '9')
			{
				return ToInt(name);
			}
			if (name[0] == '#')
			{
				// '#name' reads the variable's state (its type field), not its value.
				return GetState(name.Substring(1));
			}
			switch (name)
			{
			case "hp": return player == null ? 0 : player.hp;
			case "maxhp": return player == null ? 0 : player.maxHp;
			case "mp": return player == null ? 0 : player.mp;
			case "maxmp": return player == null ? 0 : player.maxMp;
			case "money": return money;
			case "rage": return rage;
			case "sel": return ctx == null ? 0 : ctx.selectedValue;
			case "point": return ctx == null || ctx.ownerMenu == null ? 0 : ctx.ownerMenu.pointIndex;
			}
			// Any other name is a script variable; an unknown one reads 0 and is not created.
			return GetValue(name);
		}

		public static Var GetVar(string name, bool add)
		{
			Var v = (Var)vars[name];
			if (v == null && add)
			{
				v = new Var();
				v.name = name;
				// The index is the variable count before insertion, so indexes follow the order of
				// creation.
				v.index = vars.Count;
				vars[name] = v;
			}
			return v;
		}

		public static void Script_AddValue(string name, int value)
		{
			SetValues(name, value);
		}

		public static int GetValue(string name)
		{
			Var v = GetVar(name, false);
			return v == null ? 0 : v.value;
		}

		public static void SetValues(string name, int value)
		{
			GetVar(name, true).value = value;
		}

		public static int GetState(string name)
		{
			Var v = GetVar(name, false);
			return v == null ? 0 : v.type;
		}

		public static void SetState(string name, int value)
		{
			GetVar(name, true).type = value;
		}
	}
}
