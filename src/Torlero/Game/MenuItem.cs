/*
 * Draws menu elements that are laid out inside animation frames, and plays two kinds of queued
 * text notices. A MenuItem's type picks one of fifteen branches of Draw (0 to 14). Each branch
 * reads the item's data string, usually comma-separated, and on its first draw caches what it
 * parses in fields such as parts, ids, picParams, loadParams, pic, menu, colorFont and info. Later
 * draws reuse those caches, so changing data after the first draw does not re-parse them. Message
 * shows the front entry of a static queue as a box that opens and, unless its time is -1, closes,
 * and then removes that entry. MinMessage moves each MinMsg upward and drops it once its countdown
 * runs out.
 */
using System;
using System.Collections;
using System.Text;

namespace Torlero.Game
{
    public class MenuItem
    {
        /// <summary>
        /// Type codes that Draw's switch matches by value. M_OTHER has no branch there, so such an
        /// item draws nothing.
        /// </summary>
        public const int M_NONE = 0;

        public const int M_DRAW = 1;

        public const int M_TEXT = 2;

        public const int M_NUM = 3;

        public const int M_MODULE = 4;

        public const int M_ANIMAL = 5;

        public const int M_MENU = 6;

        public const int M_ROLENAME = 7;

        public const int M_SKILLNAME = 8;

        public const int M_KEY = 9;

        public const int M_MENUITEM = 10;

        public const int M_SCROLLTEXT = 11;

        public const int M_RAND = 12;

        public const int M_LOAD = 13;

        public const int M_KEYINPUT = 14;

        public const int M_OTHER = 15;

        public const int L_NONE = -1;

        public const int L_LEFT = 0;

        public const int L_MID = 1;

        public const int L_RIGHT = 2;

        public const int L_TITLE = 3;

        /// <summary>
        /// Built from data by the type 3 branch on its first draw and reused afterwards. The type
        /// 14 branch draws it but never creates it.
        /// </summary>
        internal ColorFont colorFont = null;

        /// <summary>
        /// Text panel for "Z" data in type 0. It is built once for a path containing "/", and
        /// rebuilt on every draw for a name containing "ach".
        /// </summary>
        internal Info info = null;

        /// <summary>
        /// Only type 14 reads this flag. While it is false that branch draws nothing.
        /// </summary>
        internal bool isShow = false;

        internal int type = 0;

        /// <summary>
        /// Draw returns at once unless this equals the fid it is given.
        /// </summary>
        internal int layer = 0;

        internal int align = 0;

        /// <summary>
        /// Offset and size relative to the x and y passed to Draw. Types 6 and 13 also hand it on
        /// as a menu view rect or as gauge bounds.
        /// </summary>
        internal Rection rect = new Rection();

        internal int index = 0;

        internal string[] picParams = null;

        /// <summary>
        /// Animation loaded once by InitPic. Types 4 and 5 draw it.
        /// </summary>
        internal Plays pic = null;

        /// <summary>
        /// Sub-menu built once by the type 6 or type 10 branch, then repositioned and redrawn on
        /// every draw.
        /// </summary>
        internal Menu menu = null;

        /// <summary>
        /// Goods data. Type 6 rebuilds its menu icons from it on every draw, and type 5 copies it
        /// into the items of its pic's current frame.
        /// </summary>
        internal string itemData = null;

        internal int extra1 = 0;

        internal int extra2 = 0;

        internal int extra3 = 0;

        internal int extra4 = 0;

        /// <summary>
        /// Added to the anchor point of a type 5 pic.
        /// </summary>
        public int offsetX = 0;

        public int offsetY = 0;

        public int pressOffsetX = 0;

        public int pressOffsetY = 0;

        /// <summary>
        /// Read by sibling "B" items in type 0, which draw their animation only while this is 1 or
        /// 3.
        /// </summary>
        internal int state = 0;

        /// <summary>
        /// Fields split from data at the first comma pass, cached for types 2 and 4.
        /// </summary>
        internal string[] parts = null;

        internal string[] idStrings = null;

        internal int[] ids = null;

        /// <summary>
        /// One-shot flag consumed by IsInits. Types 2, 5 and 13 do their parsing only on the call
        /// that flips it.
        /// </summary>
        internal bool isInited = false;

        internal string[] loadParams = null;

        /// <summary>
        /// Digit spacing for type 2, taken from parts[2] when present.
        /// </summary>
        internal int numSpace = 0;

        /// <summary>
        /// Action and draw mode for type 5, parsed once from picParams[1] and picParams[2].
        /// </summary>
        internal int action = 0;

        internal int drawMode = 0;

        /// <summary>
        /// Horizontal scroll position of the type 11 marquee. It advances by one pixel each draw.
        /// </summary>
        internal int scrollOffset = 0;

        internal string name = string.Empty;

        internal string data = string.Empty;

        internal int[] adaptation = new int[] { -1, -1, -1, -1 };

        internal int touchId = -1;

        internal bool pressReady = true;

        /// <summary>
        /// Digit style passed to Win.DrawImageNum by type 2. It stays 2 unless parts[1] is given.
        /// </summary>
        internal int numStyle = 2;

        public MenuItem()
        {
        }

        /// <summary>
        /// Evaluates this item's own data as a script value.
        /// </summary>
        public int GetScriptValue(Plays ani)
        {
            return GetScriptValue(data, ani);
        }

        /// <summary>
        /// Returns 0 for null. Otherwise "000" is put in front of the script and the result goes to
        /// Win.GetIntParam with index 1, so "hp" is evaluated as "000hp".
        /// </summary>
        public static int GetScriptValue(string scr, Plays ani)
        {
            if (scr == null)
            {
                return 0;
            }
            StringBuilder sb = new StringBuilder();
            sb.Append("000");
            sb.Append(scr);
            string ss = sb.ToString();
            return Win.GetIntParam(ss, 1, ani);
        }

        /// <summary>
        /// Draws on layer 0 with no clip.
        /// </summary>
        public void Draw(GraphicsJava g, int x, int y, Plays ani)
        {
            Draw(g, x, y, ani, 0);
        }

        /// <summary>
        /// Draws on layer fid with no clip.
        /// </summary>
        public void Draw(GraphicsJava g, int x, int y, Plays ani, int fid)
        {
            Draw(g, x, y, ani, fid, (Rection)null);
        }

        /// <summary>
        /// An item draws only when its layer matches fid. The 4-argument overload passes 0.
        /// </summary>
        public void Draw(GraphicsJava g, int x, int y, Plays ani, int fid, Rection clip)
        {
            // Items on other layers are skipped, so a caller draws each layer by calling Draw once
            // per fid.
            if (layer != fid)
            {
                return;
            }
            bool isDraw = true;
            // A name in which Win.GetOpIndex finds something acts as a hide condition. When
            // Win.GetIF on "000" plus the name is true, the item draws nothing but the clip is
            // still reset.
            if (Win.GetOpIndex(name) != -1)
            {
                StringBuilder sb = new StringBuilder();
                sb.Append("000");
                sb.Append(name);
                if (Win.GetIF(sb.ToString(), ani))
                {
                    isDraw = false;
                }
            }
            if (isDraw)
            {
                // rt and rtb are the item's offsets, and rtw and rth are absolute. For example
                // x=100 and rect.x=20 give rtw=120.
                int rt = rect.x;
                int rtb = rect.y;
                int w = rect.w;
                int h = rect.h;
                int rtw = x + rt;
                int rth = y + rtb;
                // White is the default color for every branch. Type 1 may replace it with the
                // color from data.
                g.SetColor(0xFFFFFF);
                // A clip is applied only when one is given. Win.ResetClip at the end of Draw
                // restores it.
                if (clip != null)
                {
                    g.SetClip(clip.x, clip.y, clip.w, clip.h);
                }
                switch (type)
                {
                    // Data longer than 3 characters is read by its first letter ("B" or "Z") or by
                    // the exact value "PPP1". Shorter data draws nothing.
                    case 0:
                        if (data.Length > 3)
                        {
                            string st = data.Substring(0, 1);
                            if (st.Equals("B"))
                            {
                                // Format "B<name>-<action>". For "Bok-5", index is 3, sOpr is "ok"
                                // and the action value is 5. The first item in the current frame
                                // named "ok" supplies the state that is tested.
                                int index = data.IndexOf("-");
                                string sOpr = data.Substring(1, index - 1);
                                if (ani == null || ani.frames == null)
                                {
                                    return;
                                }
                                int frame = ani.curFrameID;
                                if (ani.frames[frame].menuItems == null)
                                {
                                    return;
                                }
                                // Stays -1 when no sibling has that name, so nothing is drawn.
                                int tid = -1;
                                for (int i = 0; i < ani.frames[frame].menuItems.Count; i++)
                                {
                                    MenuItem mmi = (MenuItem)ani.frames[frame].menuItems[i];
                                    if (mmi.name.Equals(sOpr))
                                    {
                                        tid = mmi.state;
                                        break;
                                    }
                                }
                                if (tid == 1 || tid == 3)
                                {
                                    int value = MyUtil.ToInt(data.Substring(index + 1, data.Length - (index + 1)));
                                    ani.DrawAnimation(g, x + rt, y + rtb, value, 0, Win.frameCount);
                                }
                            }
                            if (st.Equals("Z"))
                            {
                                int commaIndex = data.IndexOf(",");
                                string ttString = data.Substring(1, commaIndex - 1);
                                string fileName = data.Substring(commaIndex + 1, data.Length - (commaIndex + 1));
                                if (this.info == null && fileName.IndexOf("/") >= 0)
                                {
                                    string ss = Win.LoadTxtFile(fileName);
                                    ss = ss.Replace('+', '|');
                                    this.info = new Info(ttString, ss, x + rt, y + rtb, w, h, 0);
                                }
                                if (fileName.IndexOf("ach") >= 0)
                                {
                                    string achs = Achieve.GetAchieveAll();
                                    achs = achs.Replace('+', '|');
                                    this.info = new Info(ttString, achs, x + rt, y + rtb, w, h, 0);
                                }
                                // The display flags are set again on every draw, because the "ach"
                                // case replaces info each time.
                                if (this.info != null)
                                {
                                    this.info.drawBackGround = false;
                                    this.info.drawRect = false;
                                    this.info.okValue = null;
                                    this.info.retValue = null;
                                    this.info.Draw(g);
                                }
                            }
                            // Draws one card per partner: Plays entries in Win.animations with
                            // playType 0 and type TypePartner.
                            if (data.Equals("PPP1"))
                            {
                                int tr = 0;
                                for (int i = 0; i < Win.animations.Count; i++)
                                {
                                    Animation mani = (Animation)Win.animations[i];
                                    if (mani.playType != 0)
                                    {
                                        continue;
                                    }
                                    Plays play = (Plays)mani;
                                    if (play.type == Plays.TypePartner)
                                    {
                                        // Each partner gets a 50-pixel-wide slot,
                                        // laid out left to right in the order of Win.animations.
                                        int tx = x + rt + tr * 50;
                                        int ty = y + rtb;
                                        // The portrait module depends on roleId: 123, 124 and 125
                                        // give 27, 28 and 29. Any other roleId keeps 27.
                                        int tt = 27;
                                        int tid = 30;
                                        int tfi = 22;
                                        int tmx = 21;
                                        switch (mani.roleId)
                                        {
                                            case 123:
                                                tt = 27;
                                                break;
                                            case 124:
                                                tt = 28;
                                                break;
                                            case 125:
                                                tt = 29;
                                                break;
                                        }
                                        // Module 30 is drawn at (-5,+5) behind the portrait.
                                        // Module 22 is drawn at (5,38) under it, and the hp gauge
                                        // goes one pixel inside that.
                                        ani.DrawModule(g, tx - 5, ty + 5, tid, 0);
                                        ani.DrawModule(g, tx, ty, tt, 0);
                                        int ttx = 5, tty = 38;
                                        ani.DrawModule(g, tx + ttx, ty + tty, tfi, 0);
                                        // Passing a null rect makes drawLoads use ani.rects[21].
                                        // Size 0 fills horizontally, and second 0 adds no marker.
                                        drawLoads(g, tx + ttx + 1, ty + tty + 1, play.hp, play.maxHp, ani, tmx, 0, null, 0);
                                        tr++;
                                    }
                                }
                            }
                        }
                        break;
                    // Fills the item rect with the hex color parsed from data.
                    case 1:
                        SetMenuColor(g);
                        g.FillRect(x + rt, y + rtb, w, h);
                        break;

                    case 2:
                        // When characters 1 to 6 are "SaveN4", the packed value is shown as bits
                        // 16-23 ":" bits 8-15. For example 0x0A1E00 draws "10:30".
                        if (data.Length >= 8 && data.Substring(1, 6).Equals("SaveN4"))
                        {
                            int packed = GetScriptValue(ani);
                            int high = (packed & 16711680) >> 16;
                            int middle = (packed & 65280) >> 8;
                            Win.DrawString(g, high + ":" + middle, rtw, rth, 0);
                        }
                        else
                        {
                            // Style and spacing are read only on the first draw. The number itself
                            // always comes from evaluating the whole data string.
                            if (IsInits())
                            {
                                if (parts == null)
                                {
                                    parts = Win.GetStrings(data, ',');
                                }
                                if (parts != null)
                                {
                                    if (parts.Length > 1)
                                    {
                                        numStyle = Win.ToInt(parts[1]);
                                    }
                                    if (parts.Length > 2)
                                    {
                                        numSpace = Win.ToInt(parts[2]);
                                    }
                                }
                            }
                            StringBuilder strb = new StringBuilder();
                            strb.Append(GetScriptValue(ani));
                            Win.DrawImageNum(g, strb.ToString(), rtw, rth, numStyle, numSpace);
                        }
                        break;

                    case 3:
                        string text = data;
                        // Built from the initial data text even for the special keys, which draw
                        // their own live text instead.
                        if (colorFont == null)
                        {
                            colorFont = new ColorFont(text);
                        }
                        if (colorFont != null)
                        {
                            if (data.Equals("npcname"))
                            {
                                if (Win.npc != null)
                                {
                                    text = Win.npc.roleName;
                                }
                                else
                                {
                                    text = string.Empty;
                                }
                                // The live text is centred horizontally and placed a line height
                                // above the rect bottom. For rect.w=100 and a text width of 40 it
                                // starts at rtw+30.
                                Win.DrawString(g, text, rtw + (rect.w - Win.StringWidth(text)) / 2, rth + (rect.h - MCanvas.charHeight), 0);
                            }
                            else if (data.Equals("bossname"))
                            {
                                if (Win.boss != null)
                                {
                                    text = Win.boss.roleName;
                                }
                                else
                                {
                                    text = string.Empty;
                                }
                                Win.DrawString(g, text, rtw + (rect.w - Win.StringWidth(text)) / 2, rth + (rect.h - MCanvas.charHeight), 0);
                            }
                            else if (data.Equals("load"))
                            {
                                // Draws the item name followed by Win.loadProgress. Nothing is
                                // drawn while the progress is null.
                                if (Win.loadProgress != null)
                                {
                                    text = name + Win.loadProgress;
                                    Win.DrawString(g, text, rtw + (rect.w - Win.StringWidth(text)) / 2, rth + (rect.h - MCanvas.charHeight), 0);
                                }
                            }
                            else if (data.Equals("loadtxt"))
                            {
                                if (LoadTxt.txt != null)
                                {
                                    text = LoadTxt.txt;
                                    Win.DrawString(g, text, rtw + (rect.w - Win.StringWidth(text)) / 2, rth + (rect.h - MCanvas.charHeight), 0);
                                }
                            }
                            else
                            {
                                // Ordinary text is centred both ways using the font's measured
                                // width.
                                colorFont.Draw(g, rtw + (rect.w - colorFont.width) / 2, rth + (rect.h - MCanvas.charHeight) / 2);
                            }
                        }
                        break;

                    // Format "mode,id+id+...,script,actName". The script value picks an entry from
                    // ids. For "0,5+7+9,v,ui" with v=1, module 7 of "/ui.act" is drawn.
                    case 4:
                        if (parts == null)
                        {
                            parts = Win.GetStrings(data, ',');
                        }
                        if (parts != null && 4 <= parts.Length)
                        {
                            int picMode = Win.ToInt(parts[0]);
                            // The id list is parsed once. The script selecting from it is
                            // evaluated on every draw.
                            if (idStrings == null)
                            {
                                idStrings = Win.GetStrings(parts[1], '+');
                                ids = new int[idStrings.Length];
                                for (int i = 0; i < idStrings.Length; i++)
                                {
                                    ids[i] = Win.ToInt(idStrings[i]);
                                }
                            }
                            string ttString = parts[2];
                            string dest = parts[3];
                            int tid = GetScriptValue(ttString, ani);
                            // An index outside ids is used as the raw id.
                            if (!MyUtil.IsArrayOut(tid, ids))
                            {
                                tid = ids[tid];
                            }
                            InitPic(dest);
                            if (pic != null && pic.imgs != null)
                            {
                                // Mode 0 draws a module, 1 a frame, and 2 an action that advances
                                // each draw. Any other mode draws nothing.
                                switch (picMode)
                                {
                                    case 0:
                                        pic.DrawModule(g, x + rt, y + rtb, tid, 0);
                                        break;

                                    case 1:
                                        pic.Draw(g, x + rt, y + rtb, tid, pic.imgs, 0);
                                        break;

                                    case 2:
                                        pic.SetAction(tid);
                                        pic.Draw(g, x + rt, y + rtb);
                                        pic.Update();
                                        break;
                                }
                            }
                        }
                        break;

                    case 5:
                        // Format "actName,action,drawMode[,status[,script]]". IsInits is checked
                        // first, so parsing is attempted only on the first draw. If the split
                        // fails then, it is not retried.
                        if (IsInits() && (picParams = Win.GetStrings(data, ',')) != null && 3 <= picParams.Length)
                        {
                            string picName = picParams[0];
                            action = Win.ToInt(picParams[1]);
                            drawMode = Win.ToInt(picParams[2]);
                            // A "role" item loads no pic. It shows Win.player below instead.
                            if (!name.Equals("role"))
                            {
                                InitPic(picName);
                                if (picParams.Length >= 4)
                                {
                                    pic.status = Win.ToInt(picParams[3]);
                                }
                            }
                            // A fifth field is a script name that loads from Win.scriptPath with
                            // the .ms extension. A "role" item has no pic to take it.
                            if (picParams.Length >= 5 && pic != null)
                            {
                                string scriptName = picParams[4];
                                StringBuilder sb = new StringBuilder();
                                sb.Append(Win.scriptPath + "/");
                                sb.Append(scriptName);
                                sb.Append(".ms");
                                pic.scriptText = Win.LoadStaticScript(sb.ToString());
                                pic.StartScript(0);
                                pic.scriptState = 0;
                            }
                        }
                        if (name != null && name.Equals("role") && Win.player != null)
                        {
                            // The player is anchored at the horizontal centre and the bottom of
                            // the rect.
                            Win.player.DrawAnimation(g, x + rt + rect.w / 2, y + rtb + rect.h, action, 0);
                        }
                        else if (pic != null && pic.imgs != null)
                        {
                            // The pic's world and last positions both go to the anchor: rect
                            // centre x and bottom y plus offsetX and offsetY.
                            pic.curCycleID = action;
                            pic.SetAction(action);
                            pic.drawFlag = (byte)drawMode;
                            int xx = x + rt + rect.w / 2 + offsetX;
                            int yy = y + rtb + rect.h + offsetY;
                            pic.worldX = xx;
                            pic.lastX = xx;
                            pic.worldY = yy;
                            pic.lastY = yy;
                            // Uses the first frame of the current action. Its child items receive
                            // this item's itemData, so type 6 children there can build icons from
                            // it.
                            int fid_temp = pic.GetActionFrameID(pic.curCycleID, 0);
                            pic.GetFrameRect(fid_temp);
                            if (pic.frames[fid_temp].menuItems != null)
                            {
                                for (int j = 0; j < pic.frames[fid_temp].menuItems.Count; j++)
                                {
                                    MenuItem itemtemp = (MenuItem)pic.frames[fid_temp].menuItems[j];
                                    itemtemp.itemData = itemData;
                                }
                            }
                            if (pic.isVisible)
                            {
                                // Draw mode 0 uses the normal draw. Any other value draws the
                                // current frame with flag 2.
                                if (drawMode == 0)
                                {
                                    pic.Draw(g, xx, yy);
                                }
                                else
                                {
                                    pic.Draw(g, xx, yy, pic.curFrameID, pic.imgs, 2);
                                }
                            }
                            // The pic's data is drawn clipped to the item rect. Then the pic
                            // advances and Win runs its script once per draw.
                            Rection MyClip = new Rection(x + rt, y + rtb, w, h);
                            pic.DrawData(g, xx, yy, pic, 0, MyClip);
                            pic.Update();
                            Win.instance.NpcScriptRun(pic);
                        }
                        break;

                    case 6:
                        // The sub-menu is built once from
                        // "x,y,w,h,kind,visibleCount[,cellModule,skin,marginX,marginY[,lockAnimation,lockVariable[,pointerAction]]]".
                        // An unknown kind leaves menu null, and the item draws nothing.
                        if (menu == null)
                        {
                            string[] args = Win.GetStrings(data, ',');
                            if (args != null && 6 <= args.Length)
                            {
                                int nx = Win.ToInt(args[0]);
                                int ny = Win.ToInt(args[1]);
                                int rw = Win.ToInt(args[2]);
                                int rh = Win.ToInt(args[3]);
                                string kind = args[4];
                                int shownCount = Win.ToInt(args[5]);
                                int cellModule = -1;
                                int marginX = 0;
                                int marginY = 0;
                                string skinName = string.Empty;
                                // Fewer than 10 fields leave cellModule at -1, the margins at 0
                                // and the skin name empty.
                                if (10 <= args.Length)
                                {
                                    cellModule = Win.ToInt(args[6]);
                                    skinName = args[7];
                                    marginX = Win.ToInt(args[8]);
                                    marginY = Win.ToInt(args[9]);
                                }
                                // "arm" and "arms" build the same MENU_ARM menu, and "buy" and
                                // "set" build MENU_BUY. Only "set" goes on to choose an icon kind
                                // by the item name.
                                if (kind.Equals("arm"))
                                {
                                    menu = new Menu(nx, ny, Win.MENU_ARM, rw, rh, cellModule);
                                    menu.marginX = marginX;
                                    menu.marginY = marginY;
                                    menu.script = new Plays();
                                    menu.script.InitAni("/" + skinName + ".act", 1);
                                }
                                else if (kind.Equals("buy"))
                                {
                                    menu = new Menu(nx, ny, Win.MENU_BUY, rw, rh, cellModule);
                                    menu.marginX = marginX;
                                    menu.marginY = marginY;
                                    menu.script = new Plays();
                                    menu.script.InitAni("/" + skinName + ".act", 1);
                                }
                                else if (kind.Equals("arms"))
                                {
                                    menu = new Menu(nx, ny, Win.MENU_ARM, rw, rh, cellModule);
                                    menu.marginX = marginX;
                                    menu.marginY = marginY;
                                    menu.script = new Plays();
                                    menu.script.InitAni("/" + skinName + ".act", 1);
                                }
                                else if (kind.Equals("set"))
                                {
                                    menu = new Menu(nx, ny, Win.MENU_BUY, rw, rh, cellModule);
                                    menu.marginX = marginX;
                                    menu.marginY = marginY;
                                    menu.script = new Plays();
                                    menu.script.InitAni("/" + skinName + ".act", 1);
                                    menu.iconKind = Menu.IconGoods;
                                    // One name switches to the achievement list and its count, and
                                    // another to skill icons. Other "set" menus keep goods icons.
                                    if (name.Equals("成就菜单"))
                                    {
                                        menu.icons = Achieve.achieveList;
                                        menu.iconKind = Menu.IconAchieve;
                                        menu.itemTotal = Achieve.achieveList.Count;
                                    }
                                    else if (name.Equals("技能菜单"))
                                    {
                                        menu.iconKind = Menu.IconSkill;
                                    }
                                }
                                if (menu == null)
                                {
                                    break;
                                }
                                // Lock settings need at least 12 fields and a pointer needs 13.
                                // The pointer reuses the skin animation.
                                if (12 <= args.Length)
                                {
                                    menu.lockAnimation = Win.ToInt(args[10]);
                                    menu.lockVariable = args[11];
                                }
                                if (13 <= args.Length)
                                {
                                    menu.pointerAnimation = menu.script;
                                    menu.pointerAction = Win.ToInt(args[12]);
                                }
                                menu.visibleCount = shownCount;
                            }
                        }
                        if (menu != null)
                        {
                            // Updated on every draw so the menu follows the item's current
                            // position. Non-empty itemData replaces menu.icons each time.
                            menu.viewRect = rect;
                            menu.posX = x + rt;
                            menu.posY = y + rtb;
                            if (itemData != null && itemData.Length > 0)
                            {
                                menu.icons = Win.CreateGoodsInArray(itemData);
                            }
                            menu.Draw(g);
                        }
                        break;

                    case 7:
                        // Data is the equipment slot index of the selected role.
                        RoleData mainRole = RoleData.GetRoleData(RoleData.selectedRole);
                        int rtid = Win.ToInt(data);
                        // An equipment slot that is out of range or empty draws nothing.
                        if (MyUtil.IsArrayOut(rtid, mainRole.equipment) || mainRole.equipment[rtid] == null)
                        {
                            break;
                        }
                        Win.DrawIcon(g, 0, mainRole.equipment[rtid].iconId, x + rt, y + rtb);
                        break;

                    case 8:
                        // Data is a skill index. Its icon id comes from the skill table, and its
                        // key label is drawn over the icon.
                        int rvid = Win.ToInt(data);
                        int rfid = Skill.skillData.GetValue(rvid, M_SCROLLTEXT);
                        Win.DrawIcon(g, 1, rfid, x + rt, y + rtb);
                        StringBuilder rsb = new StringBuilder();
                        rsb.Append(Skill.SKILL_KEY[rvid]);
                        Win.DrawImageNum(g, rsb.ToString(), x + rt, y + rtb, 0);
                        // The skill under the cursor becomes Menu.skillId, read from the
                        // data of the item the cursor points to in the current frame.
                        if (MyUtil.IsVectorOut(ani.ownerMenu.pointIndex, ani.frames[ani.curFrameID].menuItems))
                        {
                            return;
                        }
                        MenuItem item = (MenuItem)ani.frames[ani.curFrameID].menuItems[ani.ownerMenu.pointIndex];
                        // Only an item with a rect updates Menu.skillId.
                        if (item != null && item.rect != null)
                        {
                            Menu.skillId = Win.ToInt(item.data);
                        }
                        break;

                    case 9:
                        // Data is the key code handed to SetKey.Draw.
                        int key = Win.ToInt(data);
                        SetKey.Draw(g, key, x + rt, y + rtb);
                        break;

                    case 10:
                        // Format "title+title+...,show,rowHeight,script". The menu is built only
                        // once, and only while it is still null.
                        string[] parms = Win.GetStrings(data, ',');
                        if (parms != null && 4 <= parms.Length)
                        {
                            if (this.menu == null)
                            {
                                string[] titles = Win.GetStrings(parms[0], '+');
                                int show = Win.ToInt(parms[1]);
                                int rowHeight = Win.ToInt(parms[2]);
                                string ScriptStr = parms[3];
                                // Show 0, or a count at or above the number of titles, means all
                                // titles when there is more than one. For "A+B+C,0,0,s", show
                                // becomes 3 and rowHeight becomes 21.
                                if (show == 0 || titles.Length <= show)
                                {
                                    if (1 < titles.Length)
                                    {
                                        show = titles.Length;
                                    }
                                }
                                // Two names replace the titles with mission or achievement names.
                                // An empty list returns before building, so the build is tried
                                // again next draw.
                                if (name.Equals("任务菜单"))
                                {
                                    titles = Mission.GetMissionName();
                                    if (titles == null || titles.Length == 0)
                                    {
                                        return;
                                    }
                                }
                                else if (name.Equals("成就菜单"))
                                {
                                    titles = Achieve.GetAchieveName();
                                    if (titles == null || titles.Length == 0)
                                    {
                                        return;
                                    }
                                }
                                this.menu = new Menu(x + rt, y + rtb, (string)null, titles, show);
                                this.menu.InitScript(ScriptStr);
                                if (rowHeight <= 0)
                                {
                                    rowHeight = 21;
                                }
                                this.menu.lineHeight = (byte)rowHeight;
                                this.menu.width = w;
                                this.menu.height = h;
                                this.menu.posX = x + rt;
                                this.menu.posY = y + rtb;
                                this.menu.showBack = false;
                                this.menu.showScroll = true;
                            }
                            if (this.menu != null)
                            {
                                string[] titles = this.menu.items;
                                // Those same names refresh the lines through Updata on every draw.
                                if (name.Equals("任务菜单"))
                                {
                                    titles = Mission.GetMissionName();
                                    this.menu.Updata(titles);
                                }
                                else if (name.Equals("成就菜单"))
                                {
                                    titles = Achieve.GetAchieveName();
                                    this.menu.Updata(titles);
                                }
                                // Other names keep the menu's own lines. The visible rows are capped
                                // at 4.
                                this.menu.visibleCount = (byte)titles.Length;
                                if (this.menu.visibleCount > 4)
                                {
                                    this.menu.visibleCount = 4;
                                }
                                this.menu.Draw(g);
                            }
                        }
                        break;

                    case 11:
                        // Marquee: the text starts centred and moves one pixel left per draw. With
                        // rect.w=100 and a width of 40, the offset wraps after 70 to -70, which
                        // puts the text just past the right edge.
                        int thewidth = Win.StringWidth(data);
                        // The item rect always replaces any clip given to Draw.
                        g.SetClip(x + rt, y + rtb, w, h);
                        Win.DrawString(g, data, rtw + (rect.w - thewidth) / 2 - scrollOffset, rth + rect.h / 2, 0);
                        scrollOffset++;
                        if (scrollOffset > thewidth + (rect.w - thewidth) / 2)
                        {
                            scrollOffset = -rect.w + (rect.w - thewidth) / 2;
                        }
                        break;

                    case 12:
                        // Text centred on the rect's midpoint.
                        int stringWidth = Win.StringWidth(data);
                        Win.DrawString(g, data, rtw + rect.w / 2 - stringWidth / 2, rth + rect.h / 2, 0);
                        break;

                    case 13:
                        // Format "module,value,max[,size[,second]]". It is split once, but every
                        // field after the module is evaluated as a script on each draw.
                        if (IsInits())
                        {
                            loadParams = Win.GetStrings(data, ',');
                        }
                        if (loadParams != null && 3 <= loadParams.Length)
                        {
                            int module;
                            int value;
                            int vmax;
                            int size = 0;
                            int second = -1;
                            module = Win.ToInt(loadParams[0]);
                            value = GetScriptValue(loadParams[1], ani);
                            vmax = GetScriptValue(loadParams[2], ani);
                            if (loadParams.Length > 3)
                            {
                                size = GetScriptValue(loadParams[3], ani);
                            }
                            if (loadParams.Length > 4)
                            {
                                second = GetScriptValue(loadParams[4], ani);
                            }

                            // Passing the item rect makes the gauge use its size instead of the
                            // module rect.
                            drawLoads(g, x + rt, y + rtb, value, vmax, ani, module, size, rect, second);
                        }
                        break;

                    case 14:
                        if (this.isShow)
                        {
                            int lx = x + rt;
                            int ly = y + rtb;
                            int lw = w;
                            int lh = h;
                            // The box is kept 8 pixels inside the screen. A negative position
                            // becomes 8. With screenWidth 480, lx 400 and lw 100, lx becomes 372.
                            int size = 8;
                            if (lx < 0)
                            {
                                lx = size;
                            }
                            if (ly < 0)
                            {
                                ly = size;
                            }
                            if (lw + lx > MCanvas.screenWidth - size)
                            {
                                lx = MCanvas.screenWidth - lw - size;
                            }
                            if (lh + ly > MCanvas.screenHeight - size)
                            {
                                ly = MCanvas.screenHeight - lh - size;
                            }
                            // The name "1" adds a frame 8 pixels larger on every side.
                            if (name != null && name.Equals("1"))
                            {
                                Win.DrawRect(g, lx - size, ly - size, lw + size * 2, lh + size * 2);
                            }
                            if (colorFont != null)
                            {
                                colorFont.Draw(g, lx, ly);
                            }
                        }
                        break;
                }
            }
            Win.ResetClip(g);
        }

        /// <summary>
        /// Draws a gauge by clipping a module to the filled part. size ≤1 fills horizontally and
        /// larger values fill vertically. A vmax of 0 draws nothing.
        /// </summary>
        public static void drawLoads(GraphicsJava g, int x, int y, int value, int vmax, Animation ani,
            int module, int size, Rection rect, int second)
        {
            // With no rect given, the gauge uses the module's own rect from ani.rects.
            if (rect == null && ani != null)
            {
                rect = ani.rects[module];
            }
            if (ani != null && ani.imgs != null && vmax != 0)
            {
                Rection newClip = new Rection();
                int w;
                int h;
                if (size <= 1)
                {
                    // For value 30, vmax 120 and rect.w 84, the filled width is 21. Values above
                    // vmax are capped at the full width.
                    w = (value * rect.w) / vmax;
                    if (w > rect.w)
                    {
                        w = rect.w;
                    }
                    newClip = new Rection(x, y, w, rect.h);
                }
                else
                {
                    h = (value * rect.h) / vmax;
                    if (h > rect.h)
                    {
                        h = rect.h;
                    }
                    newClip = new Rection(x, y, rect.w, h);
                }
                // second == -2 adds a trailing back bar. Its width, rect.w minus rect.offset,
                // shrinks as offset grows by speed. Speed rises by one every fifth call, and
                // offset stops at the unfilled width, which resets speed and count. This state
                // lives on the rect, so every caller sharing that rect advances it.
                if (second == -2)
                {
                    int rest = rect.w - newClip.w;
                    rect.offset += rect.speed;
                    if (rect.count > 0 && rect.count % 5 == 0)
                    {
                        rect.speed++;
                    }
                    rect.count++;
                    if (rect.offset > rest)
                    {
                        rect.offset = rest;
                        rect.speed = 0;
                        rect.count = 0;
                    }
                    Rection backClip = new Rection(x, y, rect.w - rect.offset, rect.h);
                    ani.DrawModule(g, x, y, module, 0, backClip, size, 0, 30, 0);
                }
                ani.DrawModule(g, x, y, module, 0, newClip, size);
                int ax = x;
                int ay = y;
                // Marker anchor: size 0 uses the right end of the fill at mid height. Size 2 uses
                // the centre x at the top of the fill. Other sizes use x and y.
                switch (size)
                {
                    case 0:
                        ax = x + newClip.w;
                        ay = y + rect.h / 2;
                        break;
                    case 2:
                        ax = x + rect.w / 2;
                        ay = y + rect.h - newClip.h;
                        break;
                }
                // A positive second draws its animation only while the gauge is partly filled.
                if (second > 0 && value != vmax && value != 0)
                {
                    ani.DrawAnimation(g, ax, ay, second, 0, Win.frameCount);
                }
            }
        }

        /// <summary>
        /// Data is read as hex, so "FF0000" sets 0xFF0000. Empty or unparsable data gives white.
        /// </summary>
        public void SetMenuColor(GraphicsJava g)
        {
            if (0 < data.Length)
            {
                int rc = -1;
                try
                {
                    rc = Convert.ToInt32(data, 16);
                }
                catch (Exception)
                {
                }
                if (rc != -1)
                {
                    g.SetColor(rc);
                }
                else
                {
                    g.SetColor(0xFFFFFF);
                }
            }

            else
            {
                g.SetColor(0xFFFFFF);
            }
        }

        /// <summary>
        /// Every type except key input reacts to touch.
        /// </summary>
        public bool IsTouch()
        {
            if (type == M_KEYINPUT)
                return false;
            return true;
        }

        /// <summary>
        /// Returns true only on the first call for the item, and false after that.
        /// </summary>
        public bool IsInits()
        {
            if (!isInited)
            {
                isInited = true;
                return true;
            }
            return false;
        }

        public bool IsPoint()
        {
            // Data of more than two characters that starts with "B", or the name "-1" or "x",
            // counts as a pointer item.
            if (data != null && data.Length > 2)
            {
                string st = data.Substring(0, 1);
                if (st.Equals("B"))
                {
                    return true;
                }
            }

            if (name != null)
            {
                if (name.Equals("-1") || name.Equals("x"))
                {
                    return true;
                }
            }

            return false;
        }

        public bool IsAutoIndex()
        {
            // Only menu and menu-item types take automatic indexing.
            if (type == M_MENU || type == M_MENUITEM)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Loads "/&lt;picName&gt;.act" only while pic is null. Later names are ignored.
        /// </summary>
        public void InitPic(string picName)
        {
            if (pic == null)
            {
                string actPath = "/" + picName + ".act";
                pic = new Plays();
                pic.InitAni(actPath, 0);
            }
        }
    }

    public class Message
    {
        /// <summary>
        /// Per-box animation state. The pending entries sit in the static messages list.
        /// </summary>
        internal int posX;

        internal int posY;

        internal int boxWidth = 0;

        internal int boxHeight = 0;

        internal int curHeight = 0;

        internal int delay = 0;

        internal int tick = 0;

        internal int speed = 0;

        internal int time = 0;

        internal string[] lines;

        internal string text = null;

        public Message()
        {
        }

        internal static ArrayList messages = new ArrayList();

        public void DrawMessage(GraphicsJava g)
        {
            if (0 < messages.Count)
            {
                // A time of -1 opens over 40 frames and has no closing branch, so the box stays
                // open.
                int openFrames = time;
                if (openFrames == -1)
                {
                    openFrames = 40;
                }

                boxWidth = MCanvas.screenWidth + MCanvas.paddedSize * 3;
                // Height is one row more than the lines, capped at the screen. Width is capped at
                // the screen width.
                boxHeight = (lines.Length + 1) * MCanvas.lineSpacing;
                if (boxWidth > MCanvas.screenWidth)
                {
                    boxWidth = MCanvas.screenWidth;
                }
                if (boxHeight > MCanvas.screenHeight)
                {
                    boxHeight = MCanvas.screenHeight;
                }
                posX = (MCanvas.screenWidth - boxWidth) / 2;
                // The box is centred on the screen's middle line, so it grows up and down evenly.
                posY = MCanvas.screenHeight / 2;
                // While tick is below openFrames the box is opening. curHeight is multiplied, not
                // increased, so it grows only after the clamp below has raised it to 1.
                if (tick < openFrames)
                {
                    curHeight *= boxHeight / speed;
                }
                else if (time != -1)
                {
                    // Closing starts at speed 2, and speed doubles each draw up to 32. For
                    // boxHeight 100 the height goes 100, 50, 25, 13, 7. At 7, which is ≤10 after
                    // the opening tick, the entry is hidden.
                    if (tick == openFrames)
                    {
                        speed = 2;
                    }
                    curHeight -= boxHeight / speed;
                    if (tick > openFrames && curHeight <= 10)
                    {
                        HideDialog();
                        return;
                    }
                }
                speed *= 2;
                if (speed >= 32)
                {
                    speed = 32;
                }
                if (curHeight >= boxHeight)
                {
                    curHeight = boxHeight;
                }
                if (curHeight <= 1)
                {
                    curHeight = 1;
                }
                int x = posX;
                int y = posY - curHeight / 2;
                int w = boxWidth;
                // Height is rounded down to an even number, and y is half of it above posY.
                int h = curHeight / 2 * 2;
                Win.DrawRect(g, x, y, w, h);
                // The first line's width sets the x used by every line.
                int stringWidth = Win.StringWidth(lines[0]);
                int textHeight = lines.Length * MCanvas.lineSpacing;
                int tx = x + (w - stringWidth) / 2;
                int ty = y + (h - textHeight) / 2 - MCanvas.charHeight / 4;
                g.SetColor(0xFFFFFF);
                // The clip is inset 7 pixels at the top and bottom, so text stays hidden while the
                // box is thin.
                g.SetClip(x, y + 7, w, h - 14);
                for (int i = 0; i < lines.Length; i++)
                {
                    Win.DrawString(g, lines[i], tx, ty + 5 + i * MCanvas.lineSpacing, 0);
                }
                tick++;
                g.SetClip(0, 0, MCanvas.screenWidth, MCanvas.screenHeight);
            }
        }

        public void HideDialog()
        {
            // Resets the animation fields for the next entry and removes the front one. Emptying
            // the queue sets Win.messageTimer to 0 and Win.state to 3.
            tick = 0;
            speed = 2;
            curHeight = 0;
            lines = null;
            text = null;
            messages.RemoveAt(0);
            if (messages.Count == 0)
            {
                Win.messageTimer = 0;
                Win.state = 3;
            }
        }
    }

    public class MinMessage
    {
        public static int widthSize;

        public static int heightSize;

        public MinMessage()
        {
        }

        internal static ArrayList messages = new ArrayList();

        public static void Draw(GraphicsJava g)
        {
            for (int i = 0; i < messages.Count; i++)
            {
                MinMsg mi = (MinMsg)messages[i];
                g.SetColor(mi.color);
                // Positions are world coordinates shifted by the camera.
                GameMain.DrawString(mi.text, Win.cameraX + mi.x, Win.cameraY + mi.y + mi.up, MinMsg.fontSize);
                g.SetColor(0xFFFFFF);
                // Rise speed drops by one each draw, to a minimum of 1. From 10 the offsets run
                // -10, -19, -27 and so on, and the offset is held at -60.
                mi.up = mi.up - mi.speed;
                if (mi.speed > 1)
                {
                    mi.speed--;
                }
                if (mi.up <= -60)
                {
                    mi.up = -60;
                }
                mi.time--;
                if (mi.time <= 0)
                {
                    // i is decremented so the entry that shifts into slot i is not skipped.
                    messages.RemoveAt(i--);
                }
            }
        }

        public static void AddMessage(string msg, int color)
        {
            // Each notice lasts 60 draws.
            MinMsg mi = new MinMsg(msg, 60, color);
            messages.Add(mi);
        }

        public static void AddMessage(string msg)
        {
            // Default color for notices.
            AddMessage(msg, 0x6AB7FE);
        }
    }

    public class MinMsg
    {
        internal string text;

        internal int color;

        internal int x;

        internal int y;

        internal int up;

        /// <summary>
        /// The constructor with arguments overwrites this default with its atime.
        /// </summary>
        internal int time = 40;

        internal int speed = 10;

        public MinMsg()
        {
        }

        public MinMsg(string msg, int atime, int color)
        {
            int xx = 0;
            int yy = 0;
            if (Win.player != null)
            {
                // Width is estimated as the character count times fontSize. The text is centred on
                // the player and placed 120 above the player. With no player it starts at 0,0.
                int strWidth = msg.Length * fontSize;
                xx = Win.player.worldX - strWidth / 2;
                yy = Win.player.worldY - 120;
            }
            setMsg(msg, atime, color, xx, yy);
        }

        /// <summary>
        /// Shared by every notice and passed to GameMain.DrawString.
        /// </summary>
        public static int fontSize = 16;

        public void setMsg(string msg, int atime, int color, int x, int y)
        {
            this.text = msg;
            this.time = atime;
            this.color = color;
            this.x = x;
            this.y = y;
        }
    }
}
