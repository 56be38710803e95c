/*
 * Connects a Unity scene to a game layer written against a phone-style canvas API. Start stores
 * the singleton, caps the frame rate, picks the platform and records the day. Each Update runs one
 * game step through Win.instance once the game exists, then polls touch or mouse and keyboard and
 * forwards them as pointer and key events in an 800 by 480 logical space. OnGUI paints on Repaint
 * through a scaled GUI.matrix. The first paint creates the XMidlet, and input reaching onTouch or
 * keyPresseds before that is dropped. Static helpers draw texture regions with transform codes and
 * load resources from Resources or from files.
 */
using System;
using UnityEngine;
using Torlero.Game;
using System.IO;

public class GameMain : MonoBehaviour
{
    public const int LOAD_FILE = 0;
    public const int LOAD_RESOURCES = 1;
    /// <summary>
    /// These are the values of groupIndex in onTouch, and KEY_DOWN and KEY_UP are the values of
    /// flag in keyPresseds.
    /// </summary>
    public const int TOUCH_DOWN = 0;
    public const int TOUCH_UP = 1;
    public const int TOUCH_DRAG = 2;
    public const int KEY_DOWN = 0;
    public const int KEY_UP = 1;
    /// <summary>
    /// DrawImage and DrawRegionNew split each transform code into a mirror flag and an added angle
    /// of 0, 90, 180 or 270 degrees.
    /// </summary>
    public const int TRANS_NONE = 0;
    public const int TRANS_ROT90 = 5;
    public const int TRANS_ROT180 = 3;
    public const int TRANS_ROT270 = 6;
    public const int TRANS_MIRROR = 2;
    public const int TRANS_MIRROR_ROT90 = 7;
    public const int TRANS_MIRROR_ROT180 = 1;
    public const int TRANS_MIRROR_ROT270 = 4;

    private Image imgdz;
    private Torlero.Game.Animation imgdzAni;
    private Torlero.Game.Animation imgdzStaticAni;
    private Torlero.Game.Animation imgdzdynamicAni;
    /// <summary>
    /// Draw refreshes these from Screen on every repaint. The coordinate conversions divide by
    /// them, so they give real results only after the first repaint.
    /// </summary>
    public static float screenVW;
    public static float screenVH;
    /// <summary>
    /// Real size over logical size. A 1600 by 960 screen gives 2 and 2, and a 1280 by 720 screen
    /// gives 1.6 and 1.5, so scaling need not be uniform.
    /// </summary>
    public static float screenScaleW;
    public static float screenScaleH;
    private Image imgbk;
    private Image imgoffdz;
    public static GameMain instance;
    private Camera mainCamera;

    public static int fontSize = 20;
    public static int targetFrameRate = 18;
    public const int Platform_PC = 0;
    public const int Platform_Device = 1;
    /// <summary>
    /// Chooses the resource loading path in LoadRes and LoadImage. GameInput also reads it to
    /// choose between touch and mouse input.
    /// </summary>
    public static int platform = Platform_Device;
    public static int defaultPlatform = Platform_Device;
    /// <summary>
    /// The logical resolution that every game coordinate, GUI rectangle and input conversion uses.
    /// </summary>
    public static int screenWidth = 800;
    public static int screenHeight = 480;

    /// <summary>
    /// LoadRes prefixes ResPC to file names on PC. ResAnd is only returned by getResPath, because
    /// on device loading goes through Resources.Load by bare name.
    /// </summary>
    public static string ResPC = "Assets/ResPC/";
    public static string ResAnd = "Assets/Resources/";

    //PC环境下，按下滑动测试输入
    public int mouseDX = -1;
    /// <summary>
    /// The logical mouse position from the previous InputPC call. A drag is sent only when the
    /// current position differs from it.
    /// </summary>
    public int mouseDY = -1;

    private GraphicsJava g = new GraphicsJava();
    private Texture2D yintao;

    public static string errMsg;
    private XMidlet midlet;
    public static Texture2D pic;

    public int gametime;
    /// <summary>
    /// 当天的日期,用于每天切换
    /// </summary>
    public static int gameDay = -1;
    /// <summary>
    /// True from a left button press until its release, and while true InputPC may send drag
    /// events.
    /// </summary>
    public bool mouseDOff;
    public static string glog = "Assets/Glog.txt";

    //是否测试状态
    public static bool bshowTest = false;
    //脚本文本框内容
    public static string testExpression = string.Empty;
    public static string testScriptName = string.Empty;
    //脚本输出内容
    public static string testResult = string.Empty;
    public static string funcParam = "ttt1";
    public static string func = "send";

    public static GUIStyle gLabel = new GUIStyle();
    public static int atANDCount;
    /// <summary>
    /// 1 while the right mouse button is held. During that time InputPC keeps m_divX and m_divY as
    /// the offset from the right-press point m_RX, m_RY.
    /// </summary>
    public static int d_m_handOff;
    /// <summary>
    /// m_DX and m_DY keep the last press position, which is the origin for the drag threshold in
    /// onTouch.
    /// </summary>
    public static int m_DY;
    public static int m_DX;
    public static int m_divX;
    public static int m_divY;
    public static int m_RX;
    public static int m_RY;
    public static int mouseNowX;
    public static int mouseNowY;
    public static bool touchOffNow;
    public Font font;

    /// <summary>
    /// Update adds one to this on every frame.
    /// </summary>
    private int frameCount;
    private int tickCount;
    private bool touchFlag;
    private int touchIndex;
    public static Material lineMaterial;
    public static int drawRectCount;

    /// <summary>
    /// 开始函数，只执行一次
    /// </summary>
    void Start()
    {
        // The static reference lets static code and callers outside this class reach this
        // component.
        instance = this;
        //平锁FPS
        Application.targetFrameRate = targetFrameRate;

        // setPlatform runs before anything loads resources, because LoadRes and LoadImage branch
        // on platform.
        setPlatform();
        getGameTime();
    }

    public static void getGameTime()
    {
        //获取当天的日期
        string str = DateTime.Now.ToString("dd");
        try
        {
            // The "dd" format gives a two-digit day, so "07" becomes 7. If the conversion fails,
            // gameDay keeps its old value, which starts as -1.
            gameDay = Convert.ToInt32(str);
        }
        catch (Exception)
        {
        }
    }

    public void setPlatform()
    {
        // The checks are independent, so a later matching branch overwrites the platform set by an
        // earlier one. Only the Windows player branch sets touchOffNow.
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            touchOffNow = true;
            platform = Platform_PC;
            DebugLog("platform:电脑Win");
        }
        if (Application.isEditor)
        {
            platform = Platform_PC;
            platform = Platform_Device;
            DebugLog("platform:编辑器");
        }
        if (Application.platform == RuntimePlatform.Android)
        {
            platform = Platform_Device;
            DebugLog("platform:安卓");
        }
        if (Application.platform == RuntimePlatform.WP8Player)
        {
            platform = Platform_Device;
            DebugLog("platform:wp8");
        }
        if (platform == Platform_PC)
        {
            DebugLog("资源加载方式:电脑加载路径=" + ResPC);
        }
        else
        {
            DebugLog("资源加载方式:终端加载路径=" + ResAnd);
        }
    }

    public static bool isPC()
    {
        // Reads the runtime directly rather than the platform field, so the result does not depend
        // on setPlatform having run.
        if (Application.platform == RuntimePlatform.WindowsPlayer)
        {
            return true;
        }
        if (Application.isEditor)
        {
            return true;
        }
        return false;
    }

    public static void DebugLog(object message)
    {
    }

    public static string byteToString(byte[] b)
    {
        return System.Text.Encoding.UTF8.GetString(b);
    }

    public static void DebugPrint(string s)
    {
        DebugLog(s);
    }

    public static void errorLog(string s)
    {
        DebugLog(s);
    }

    public static void saveTxt(string path,string content)
    {
    }

    public void onTouch(int x, int y, int groupIndex, int pointerId)
    {
        // No game exists until the first repaint calls DrawGame, so touches before it are
        // discarded.
        if (midlet == null)
        {
            return;
        }
        int dragDistance;
        switch (groupIndex)
        {
            case TOUCH_DOWN:
                // The press position is stored before the event is forwarded. Later drags measure
                // their distance from it.
                m_DX = x;
                m_DY = y;
                Win.instance.PointerPressed(x, y, groupIndex, pointerId);
                break;
            case TOUCH_UP:
                Win.instance.PointerReleased(x, y, groupIndex, pointerId);
                break;
            case TOUCH_DRAG:
                // Drag is judged by the change in x plus the change in y since the press, each
                // counted positive, so +20 in x and -20 in y makes 40. Only changes above 10 pass.
                dragDistance = Mathf.Abs(x - m_DX) + Mathf.Abs(y - m_DY);
                if (dragDistance > 10)
                {
                    Win.instance.PointerDragged(x, y, groupIndex, pointerId);
                }
                break;
        }
    }

    public void DrawGame()
    {
        // The game is created lazily on the first repaint. The canvas size and font metrics are
        // set before StartApp so the game sees them when it starts. With fontSize 20, the
        // character height is 20, the line spacing 22 and the padded size 21.
        if (midlet == null)
        {
            MCanvas.screenWidth = screenWidth;
            MCanvas.screenHeight = screenHeight;
            midlet = new XMidlet();
            MCanvas.fontSize = fontSize + 0;
            MCanvas.charHeight = fontSize;
            MCanvas.lineSpacing = fontSize + 2;
            MCanvas.paddedSize = fontSize + 1;
            midlet.StartApp();
        }
        if (midlet != null)
        {
            // From then on, the whole game is painted in every Repaint event through the shared
            // GraphicsJava.
            Win.instance.Paint(g);
        }
    }


    /// <summary>
    /// 绘画
    /// </summary>
    public void Draw()
    {
        screenVW = Screen.width;
        screenVH = Screen.height;
        GUI.skin.label.font = font;
        gLabel.font = font;

        //字体缩放
        GUI.skin.label.fontSize = fontSize;

        // This casts to float so the division is not done in integers. An 1120 pixel wide screen
        // gives 1.4, where integer division would give 1.
        screenScaleW = screenVW / (float)screenWidth;
        screenScaleH = screenVH / screenHeight;
        // A zero-size screen, such as a minimized window, would give a zero scale. In that case
        // the matrix set by the previous call stays in place.
        if (screenScaleW > 0 && screenScaleH > 0)
        {

            GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(screenScaleW, screenScaleH, 1));
        }
        DrawGame();
    }


    public static void DrawImage(Texture2D txt2d, int x, int y, int rotate, int angle)
    {
        float widthT = txt2d.width;
        float heightT = txt2d.height;
        bool mirrored = false;

        switch (rotate)
        {
            case TRANS_NONE:
                break;
            case TRANS_ROT90:
                angle += 90;
                break;
            case TRANS_ROT180:
                angle += 180;
                break;
            case TRANS_ROT270:
                angle += 270;
                break;
            case TRANS_MIRROR:
                mirrored = true;
                break;
            case TRANS_MIRROR_ROT90:
                mirrored = true;
                angle += 90;
                break;
            case TRANS_MIRROR_ROT180:
                mirrored = true;
                angle += 180;
                break;
            case TRANS_MIRROR_ROT270:
                mirrored = true;
                angle += 270;
                break;
        }
        // The texture is drawn one pixel beyond each edge and clipped by a group the size of the
        // texture. A 64 by 32 texture fills a rectangle at (-1,-1) of 66 by 34, clipped to 64 by
        // 32.
        int edgeOffset = -1;int extraSize = 2;
        Rect groupRect = new Rect(x, y, widthT, heightT);
        Rect rectUV = new Rect(edgeOffset, edgeOffset, widthT + extraSize, heightT + extraSize);
        if (mirrored)
        {
            // A negative width starting at the right edge flips the texture horizontally. For
            // width 64 it starts at x 65 with width -66.
            rectUV = new Rect(edgeOffset + (widthT + extraSize), edgeOffset, -(widthT + extraSize), heightT + extraSize);
        }
        GUI.BeginGroup(groupRect);
        GUI.DrawTexture(rectUV, txt2d, ScaleMode.StretchToFill);
        GUI.EndGroup();
    }

    public static void setClip(int x, int y, int width, int height)
    {
        // This opens a GUI group that clips drawing and moves the origin to (x,y). Each call must
        // be closed by endClip, or GUI group nesting breaks.
        GUI.BeginGroup(new Rect((float)x, (float)y, (float)width, (float)height));
    }

    public static void endClip()
    {
        GUI.EndGroup();
    }

    public static int transCXtoGX(int x)
    {
        // Converts real screen pixels to logical x. With screenVW 1600, x 400 gives 400*800/1600 =
        // 200.
        return (int)(x * screenWidth / screenVW);
    }

    public static int transCYtoGY(int y)
    {
        // Unity touch y counts up from the bottom, so it is flipped first. With screenVH 960,
        // touch y 960 becomes 0 and touch y 0 becomes logical 480.
        y = (int)(screenVH - y);

        return (int)(y * screenHeight / screenVH);
    }

    public void GameInput()
    {
        // The editor always uses mouse input, even when platform is Platform_Device. Keyboard
        // polling runs on every platform.
        if (platform == Platform_Device && !Application.isEditor)
        {
            InputDevice();
        }
        else
        {
            InputPC();
        }
        InputKey();
    }

    public void InputDevice()
    {
        // Each active touch is converted and forwarded by its phase, with fingerId as the pointer
        // id. Stationary and Canceled phases send nothing, so a canceled touch gets no release.
        for (int i = 0; i < Input.touchCount; i++)
        {
            Touch touch = Input.GetTouch(i);
            int x = (int)touch.position.x;
            int y = (int)touch.position.y;
            x = transCXtoGX(x);
            y = transCYtoGY(y);
            switch (touch.phase)
            {
                case TouchPhase.Began:
                    onTouch(x, y, TOUCH_DOWN, touch.fingerId);
                    break;
                case TouchPhase.Ended:
                    onTouch(x, y, TOUCH_UP, touch.fingerId);
                    break;
                case TouchPhase.Moved:
                    onTouch(x, y, TOUCH_DRAG, touch.fingerId);
                    break;
            }
        }
    }
    public void InputPC()
    {
        // Within one frame the order is press, right-button tracking, drag, then release. A click
        // and a move in the same frame therefore reach the game in that order.
        mouseNowX = GetMouseX();
        mouseNowY = GetMouseY();

        if (Input.GetMouseButtonDown(0))
        {
            onTouch(GetMouseX(), GetMouseY(), TOUCH_DOWN, 0);

            mouseDOff = true;
        }
        // The right button only measures a rectangle for the test UI and sends nothing to the
        // game.
        if (Input.GetMouseButtonDown(1))
        {
            d_m_handOff = 1;
            m_RX = GetMouseX();
            m_RY = GetMouseY();
        }
        if (d_m_handOff == 1)
        {
            m_divX = GetMouseX() - m_RX;
            m_divY = GetMouseY() - m_RY;
        }
        if (Input.GetMouseButtonUp(1))
        {
            d_m_handOff = 0;
            m_divX = GetMouseX() - m_RX;
            m_divY = GetMouseY() - m_RY;
            DebugLog("R=" + m_RX + "," + m_RY + "," + m_divY + "," + m_divX);
        }
        if (mouseDOff)
        {
            // A drag is sent only while the left button is held and the mouse moved since the last
            // frame. onTouch still drops it unless it is more than 10 away from the press point.
            if (mouseNowX != mouseDX || mouseNowY != mouseDY)
            {
                onTouch(GetMouseX(), GetMouseY(), TOUCH_DRAG, 0);
            }
        }
        // The previous position is updated every frame, even with no button down, so the first
        // drag after a press compares against the press frame.
        mouseDX = mouseNowX;
        mouseDY = mouseNowY;
        // The release is handled after the drag check, so a final move is delivered before the
        // button-up.
        if (Input.GetMouseButtonUp(0))
        {
            onTouch(GetMouseX(), GetMouseY(), TOUCH_UP, 0);
            mouseDOff = false;
        }
    }
    public void InputKey()
    {
        // W, A, S and D map to the canvas direction keys and J to NUM5. Each key sends a press on
        // key down and a release on key up.
        if (Input.GetKeyDown(KeyCode.W))
        {
            keyPresseds(MCanvas.KEY_UP, KEY_DOWN);
        }
        if (Input.GetKeyUp(KeyCode.W))
        {
            keyPresseds(MCanvas.KEY_UP, KEY_UP);
        }
        if (Input.GetKeyDown(KeyCode.S))
        {
            keyPresseds(MCanvas.KEY_DOWN, KEY_DOWN);
        }
        if (Input.GetKeyUp(KeyCode.S))
        {
            keyPresseds(MCanvas.KEY_DOWN, KEY_UP);
        }
        if (Input.GetKeyDown(KeyCode.A))
        {
            keyPresseds(MCanvas.KEY_LEFT, KEY_DOWN);
        }
        if (Input.GetKeyUp(KeyCode.A))
        {
            keyPresseds(MCanvas.KEY_LEFT, KEY_UP);
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            keyPresseds(MCanvas.KEY_RIGHT, KEY_DOWN);
        }
        if (Input.GetKeyUp(KeyCode.D))
        {
            keyPresseds(MCanvas.KEY_RIGHT, KEY_UP);
        }
        if (Input.GetKeyDown(KeyCode.J))
        {
            keyPresseds(MCanvas.KEY_NUM5, KEY_DOWN);
        }
        if (Input.GetKeyUp(KeyCode.J))
        {
            keyPresseds(MCanvas.KEY_NUM5, KEY_UP);
        }
        if (Input.GetKeyUp(KeyCode.K))
        {
            ScreenShot();
        }
        // These keys are forwarded with their raw Unity KeyCode value as the game key code. That
        // value equals the ASCII code of the key, so Alpha1 is 49, the code of '1'. The array is
        // rebuilt on every call.
        KeyCode[] keys = new KeyCode[]{
            KeyCode.Alpha1,
            KeyCode.Alpha3,
            KeyCode.Alpha7,
            KeyCode.Alpha9,
            KeyCode.Alpha0,
            KeyCode.Alpha5,
            KeyCode.Z,
            KeyCode.X
        };
        int i;
        for (i = 0; i < keys.Length; i++)
        {
            if (Input.GetKeyDown(keys[i]))
            {
                keyPresseds((int)keys[i], KEY_DOWN);
            }
            if (Input.GetKeyUp(keys[i]))
            {
                keyPresseds((int)keys[i], KEY_UP);
            }
        }

        if (Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Home))
        {
            //弹出退出提示
            exitGameMsg();
        }
    }

    public void exitGameMsg()
    {
        // The exit prompt is only raised when the game has a window, menuMode is 0 and gameMode is
        // 2. Otherwise Escape and Home are ignored.
        if (Win.instance != null && Win.menuMode == 0 && Win.gameMode == 2)
        {
            Win.GameToMsg(5);
        }
    }

    public void exitGame()
    {
        DebugLog("退出游戏");
        Application.Quit();
    }

    public void ScreenShot()
    {
        // The file name is a timestamp to the second, so two captures in the same second write the
        // same file.
        string str = DateTime.Now.ToString("yyyyMMddHHmmss");
        string path = "d:\\" + str + ".png";
        DebugLog("截图:" + path);
        Application.CaptureScreenshot(path);
    }

    public virtual bool Pause()
    {
        // The notification is hidden before the pause is reported as accepted.
        Win.instance.HideNotify();
        return true;
    }

    public virtual bool Resume()
    {
        return true;
    }

    void OnDisable()
    { }

    //游戏里面的每帧循环
    void Update()
    {

        // Game logic runs before this frame's input is polled, so input events are seen by the
        // next Run. Nothing runs until the first repaint has created the game.
        frameCount++;
        if (midlet != null)
        {
            Win.instance.Run();
        }
        GameInput();
    }

    public void keyPresseds(int keycode, int flag)
    {
        // Keys pressed before the game exists are dropped, as touches are in onTouch.
        if (midlet == null)
        {
            return;
        }
        switch (flag)
        {
            case KEY_DOWN:
                Win.instance.KeyPressed(keycode);
                break;
            case KEY_UP:
                Win.instance.KeyReleased(keycode);
                break;
        }
    }

    public static int GetMouseX()
    {
        // The same mapping as transCXtoGX, but in float arithmetic, from the live mouse position.
        float mouseX = Input.mousePosition.x;
        mouseX = mouseX * screenWidth / screenVW;
        return (int)mouseX;
    }
    public static int GetMouseY()
    {
        // The mouse y is flipped from a bottom origin to a top origin before scaling, as in
        // transCYtoGY.
        float mouseY = screenVH - Input.mousePosition.y;
        mouseY = mouseY * screenHeight / screenVH;
        return (int)mouseY;
    }

    void OnGUI()
    {
        // The game is painted only in the Repaint event. The test UI runs on every GUI event,
        // because buttons and text fields need the layout and input events to respond.
        if (Event.current.type.Equals(EventType.Repaint))
        {
            Draw();
        }
        DrawTestUI();
    }

    public void setTest()
    {
        // Opening the panel loads the last expression and script name kept by Win into the text
        // fields.
        bshowTest = !bshowTest;
        if (bshowTest)
        {
            testExpression = Win.strP1;
            testScriptName = Win.strLua;
        }
    }

    public void DrawTestUI()
    {
        // The matrix is reset to identity, so the test UI is laid out in real screen pixels and
        // drawn over the scaled game.
        GUI.matrix = Matrix4x4.TRS(new Vector3(0, 0, 0), Quaternion.identity, new Vector3(1, 1, 1));
        int x = 100;
        int y = 30;
        int w = 100;
        int h = 40;

        //脚本编写测试
        if (bshowTest)
        {
            GUI.Label(new Rect(x, y, w, h), "变量");
            GUI.Label(new Rect(x, y + 60, w, h), "地图");
            testExpression = GUI.TextField(new Rect(x + 50, y, w, h), testExpression, 100);
            // The field's width is the result length times fontSize. Its maximum length is its
            // current length, so typing cannot make it longer.
            testResult = GUI.TextField(new Rect(x + 50 + w, y + 20, testResult.Length * fontSize, h), testResult, testResult.Length);
            testScriptName = GUI.TextArea(new Rect(x + 50, y + 60, w, h), testScriptName);
            // A newline typed in the text area acts as submit. The text before the first newline
            // becomes the script name, "/name.ms" is loaded and the panel closes.
            int i = testScriptName.IndexOf('\n');
            if (i != -1)
            {
                testScriptName = testScriptName.Substring(0, i);
                Win.Script_LoadScript("/" + testScriptName + ".ms");
                bshowTest = false;
            }

            // The current fields are written back to Win on every GUI event, so they persist
            // through Win.SaveSeting.
            Win.strP1 = testExpression;
            Win.strLua = testScriptName;
            // The expression is evaluated with a "000" prefix on every GUI event, unless its last
            // '&' is its final character. "a&" is skipped and "a&b" is evaluated.
            int ampIndex = testExpression.LastIndexOf('&');
            if (ampIndex != -1)
            {
                if (testExpression.Length > ampIndex + 1)
                {
                    testResult = Win.PrintScript(null, "000" + testExpression);
                }
            }
            else
            {
                testResult = Win.PrintScript(null, "000" + testExpression);
            }
            // A 3 by 3 grid of buttons labelled 0 to 8, each 40 pixels square. Each button appends
            // its digit to the script name.
            i = 0;
            for (int row = 0; row < 3; row++)
            {
                for (int column = 0; column < 3; column++)
                {
                    if (GUI.Button(new Rect(x + 0 + 60 + column * 40, y + 120 + row * 40, 40, 40), string.Empty + i))
                    {
                        testScriptName = testScriptName + i;
                    }
                    i++;
                }
            }
            if (GUI.Button(new Rect(x + 60, y + 240, 120, 40), "-"))
            {
                testScriptName = string.Empty;
            }
            // Confirm loads the typed script, saves the settings and closes the panel. Return only
            // saves and closes.
            if (GUI.Button(new Rect(x + 150, y + 60, w, h), "确定"))
            {
                Win.Script_LoadScript("/" + testScriptName + ".ms");
                Win.SaveSeting();
                bshowTest = false;
            }
            if (GUI.Button(new Rect(x + 150 + w, y + 60, w, h), "返回"))
            {
                bshowTest = false;
                Win.SaveSeting();
            }
        }
        else if (Win.bShowTestUI)
        {
            // With the panel closed, the button shows the logical mouse position and opens the
            // panel when clicked.
            String str = "测试" + GetMouseX() + ":" + GetMouseY();
            if (GUI.Button(new Rect(x, y, 100, h), str))
            {
                setTest();
            }

            funcParam = GUI.TextField(new Rect(x + 400, y, w, h), funcParam, 20);
            func = GUI.TextField(new Rect(x + 500, y, w, h), func, 20);

            // Calls the Android activity method named in the second field, with the first field as
            // its only argument.
            if (GUI.Button(new Rect(x + 300, y, 100, h), "参数/方法"))
            {
                android_function(func, new object[] { funcParam });
            }
            // Shows the right-drag measurement, with the start point as the corner and the offset
            // as the size.
            DrawRect(m_RX, m_RY, m_divX, m_divY);
        }
    }
    /// <summary>
    /// 通过安卓端发送短信
    /// </summary>
    public void sendSMS(string @param)
    {
        DebugLog("参数=" + @param);
        // In the editor or the Windows player, sending is reported as successful at once, without
        // sending anything. On device the activity's "send" method is called, and messgae later
        // updates the flags.
        if (Application.isEditor || Application.platform == RuntimePlatform.WindowsPlayer)
        {
            SMS.SendOK = true;
            SMS.progress = false;
            DebugLog("平台不对应直接返回!");
            return;
        }
        else
        {
            android_function("send", new object[] { @param });
        }
    }

    /// <summary>
    /// 接受消息用到的
    /// </summary>
    /// <param name="msg"></param>
    public void messgae(string msg)
    {
        DebugLog("安卓发过来的消息:" + msg);
        // Only "OK" and "ERR" change state, and both end the progress state. Any other message is
        // ignored.
        if (msg.Equals("OK"))
        {
            SMS.SendOK = true;
            SMS.progress = false;
        }
        if (msg.Equals("ERR"))
        {
            SMS.SendOK = false;
            SMS.progress = false;
        }
    }

    /// <summary>
    /// 调用安卓方法
    /// </summary>
    /// <returns></returns>
    public static object android_function(string funname, object[] args)
    {
        try
        {
            // Calls the named method on the current Unity player activity with the given
            // arguments. It returns true when the call returns. Any exception, such as running off
            // Android or a missing method, gives false.
            using (AndroidJavaClass ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
            {
                using (AndroidJavaObject activity = ajc.GetStatic<AndroidJavaObject>("currentActivity"))
                {
                    using AndroidJavaClass jc = new AndroidJavaClass("com.zenlavio.tom.pkxyxm2jztg.UnityPlayerNativeActivity");
                    activity.Call(funname, args);
                    return true;
                }
            }
        }
        catch (Exception)
        {
            DebugLog("调用安卓方法异常!" + funname);
        }
        return false;
    }

    public static void DrawImage(Texture2D img, int x, int y, int anchor)
    {
        // The texture is drawn at its own size with the same one-pixel overdraw and clipping as
        // the transform version, but with no rotation or mirroring.
        UnityEngine.Rect rect = new Rect(x, y, (float)img.width, (float)img.height);
        GUI.BeginGroup(rect);
        Rect rectUV = new Rect(-1, -1, (float)(img.width + 2), (float)(img.height + 2));
        GUI.DrawTexture(rectUV, img, ScaleMode.StretchToFill);
        GUI.EndGroup();
    }
    public static void DrawRegion(Image src, int x_src, int y_src, int width, int height, int x_dest,
             int y_dest, int transform, int alpha)
    {
        // This takes no extra size, no added angle and no tint. The transform code is passed as
        // the mirror argument, and alpha is kept.
        DrawRegionNew(src, x_src, y_src, width, height, x_dest,
            y_dest, 0, 0, transform, 0, alpha, 0);
    }

    /// <summary>
    /// 区域绘画
    /// </summary>
    /// <param name="src">Texture</param>
    /// <param name="src_i_x">剪裁起点X</param>
    /// <param name="src_i_y">剪裁起点Y</param>
    /// <param name="src_i_width">剪裁宽</param>
    /// <param name="src_i_height">剪裁高</param>
    /// <param name="dst_i_x">绘制点屏幕X</param>
    /// <param name="dst_i_y">绘制点屏幕Y</param>
    /// <param name="extraWidth">绘制宽度增量</param>
    /// <param name="extraHeight">绘制高度增量</param>
    /// <param name="mirror">变幻选项</param>
    /// <param name="rotate">旋转角度</param>
    /// <param name="alpha">透明度百分比</param>
    /// <param name="col">叠加颜色</param>
    public static void DrawRegion(Image src, int src_i_x, int src_i_y, int src_i_width, int src_i_height, int dst_i_x,
        int dst_i_y, int extraWidth, int extraHeight, int mirror, int rotate, int alpha, int col)
    {
        DrawRegionNew(src, src_i_x, src_i_y, src_i_width, src_i_height, dst_i_x,
        dst_i_y, extraWidth, extraHeight, mirror, rotate, alpha, col);
    }

    /// <summary>
    /// 新的绘画方法 PNG资源移植
    /// </summary>
    /// <param name="src">当前帧</param>
    /// <param name="src_i_x">当前帧X</param>
    /// <param name="src_i_y">当前帧Y</param>
    /// <param name="src_i_width">宽度</param>
    /// <param name="src_i_height">高度</param>
    /// <param name="dst_i_x">屏幕X点</param>
    /// <param name="dst_i_y">屏幕Y点</param>
    /// <param name="extraWidth">绘制宽度增量</param>
    /// <param name="extraHeight">绘制高度增量</param>
    /// <param name="mirror">变幻选项</param>
    /// <param name="angle">旋转角度</param>
    /// <param name="alpha">透明度百分比</param>
    /// <param name="alphaRGB">RGB颜色</param>
    public static void DrawRegionNew(Image src, int src_i_x, int src_i_y, int src_i_width, int src_i_height, float dst_i_x,
           float dst_i_y, float extraWidth, float extraHeight, int mirror, int angle, int alpha, int alphaRGB)
    {
        // A missing image or texture draws nothing.
        if (src == null || src.GetTexture() == null)
        {
            return;
        }
        bool mirrored = false; //是否镜像

        switch (mirror)
        {
            case TRANS_NONE:
                break;
            case TRANS_ROT90:
                angle += 90;
                break;
            case TRANS_ROT180:
                angle += 180;
                break;
            case TRANS_ROT270:
                angle += 270;
                break;
            case TRANS_MIRROR:
                mirrored = true;
                break;
            case TRANS_MIRROR_ROT90:
                mirrored = true;
                angle += 90;
                break;
            case TRANS_MIRROR_ROT180:
                mirrored = true;
                angle += 180;
                break;
            case TRANS_MIRROR_ROT270:
                mirrored = true;
                angle += 270;
                break;
        }
        float widthT = src.GetTexture().width;
        float heightT = src.GetTexture().height;

        float srcX = src_i_x;
        float srcY = src_i_y;
        float srcWidth = src_i_width;
        float srcHeigt = src_i_height;

        // The destination size is the source size plus the extra. A 32 by 32 region with extra 8
        // and 0 is drawn at 40 by 32.
        float size_X = src_i_width + extraWidth;
        float size_Y = src_i_height + extraHeight;

        // Texture coordinates start at the bottom-left, so the top-based source y is flipped. In a
        // 256 pixel tall texture, a region at y 0 of height 32 starts at 224, which gives v 0.875.
        srcY = heightT - (srcY + srcHeigt);

        // The region is converted to 0-to-1 texture coordinates, as DrawTextureWithTexCoords
        // requires.
        float src_X = srcX / widthT;
        float src_Y = srcY / heightT;

        float src_Width = srcWidth / widthT;
        float src_Height = srcHeigt / heightT;

        Rect destRect;
        Rect rectUV;

        if (mirrored)
        {
            // A mirrored draw uses a negative width anchored at the right edge, which flips the
            // drawn region horizontally.
            destRect = new Rect(dst_i_x + size_X, dst_i_y, -size_X, size_Y);
        }
        else
        {
            destRect = new Rect(dst_i_x, dst_i_y, size_X, size_Y);
        }
        rectUV = new Rect(src_X, src_Y, src_Width, src_Height);

        // The colour is saved so the tint applies only to this draw, and it is restored at the
        // end.
        Color oldGUIColer = UnityEngine.GUI.color;
        // The tint is set only when there is a colour or a partial alpha. With alphaRGB 0 and
        // alpha 100, the current GUI.color is kept as it is. The top byte of alphaRGB is not used;
        // opacity always comes from the alpha percentage.
        if (alphaRGB !=0 || alpha != 100)
        {
            // The red, green and blue channels are taken from bits 16-23, 8-15 and 0-7. For
            // example, 0xFF8000 gives 255, 128 and 0.
            int alphaR = (alphaRGB >> 16) & 0xff;
            int alphaG = (alphaRGB >> 8) & 0xff;
            int alphaB = alphaRGB & 0xff;
            if (alphaRGB == 0)
            {
                // With no colour, only the opacity changes. Alpha 50 gives a white tint at half
                // opacity.
                GUI.color = new Color(1, 1, 1, alpha / 100f);
            }
            else
            {
                GUI.color = new Color(alphaR / 255.0f,
                    alphaG / 255.0f,
                    alphaB / 255.0f,
                    alpha / 100f);
            }
        }

        // The pivot is the centre of the destination rectangle multiplied by the current scale.
        // GUIUtility.RotateAroundPivot works in screen space, while destRect is given in the unscaled
        // 800 by 480 space that GUI.matrix scales.
        float pivotX = (dst_i_x + size_X / 2) * screenScaleW;
        float pivotY = (dst_i_y + size_Y / 2) * screenScaleH;

        Vector2 pivot = new Vector2(pivotX, pivotY);

        // The rotation is added to GUI.matrix around the pivot and undone with the negative angle
        // after the draw, so later draws are not rotated.
        if (angle != 0)
        {
            GUIUtility.RotateAroundPivot(angle, pivot);
        }

        // The last argument turns on alpha blending, so transparent pixels and the tint's alpha
        // show through.
        GUI.DrawTextureWithTexCoords(destRect, src.GetTexture(), rectUV, true);
        if (angle != 0)
        {
            GUIUtility.RotateAroundPivot(-angle, pivot);
        }
        GUI.color = oldGUIColer;
    }

    public static void gc()
    {
        // Unloads assets that nothing references, then forces a managed garbage collection. Both
        // are costly, so it is meant for transitions rather than every frame.
        Resources.UnloadUnusedAssets();
        System.GC.Collect();
    }

    public static void DrawString(string s, int x, int y, UnityEngine.Rect rect)
    {
        // The text takes the current GraphicsJava colour for this label only, and the GUI colour
        // is restored afterwards.
        UnityEngine.Color oldColor = UnityEngine.GUI.color;
        UnityEngine.GUI.color = GraphicsJava.color;
        UnityEngine.GUI.Label(rect, s);
        UnityEngine.GUI.color = oldColor;
    }
    public static void DrawString(string s, int x, int y, int size, int anchor)
    {
        gLabel.normal.textColor = GraphicsJava.color;
        gLabel.fontSize = size;
        // The label width is estimated as characters times the global fontSize, not size, with a
        // fixed height of 100.
        int labelWidth = s.Length * fontSize;
        UnityEngine.Rect rect = new UnityEngine.Rect(x, y, labelWidth, 100);
        UnityEngine.GUI.Label(rect, s, gLabel);
    }
    public static void DrawString(string s, int x, int y, int size)
    {
        // Forwards with 100 as the anchor.
        DrawString(s, x, y, size, 100);
    }
    public static void DrawString(string s, int x, int y)
    {
        gLabel.normal.textColor = GraphicsJava.color;
        // Like the sized version, but it always uses the global fontSize.
        gLabel.fontSize = fontSize;
        int labelWidth = s.Length * fontSize;
        UnityEngine.Rect rect = new UnityEngine.Rect(x, y, labelWidth, 100);
        UnityEngine.GUI.Label(rect, s, gLabel);
    }
    public static void DrawLine(float x1, float y1, float x2, float y2)
    {
    }
    public static int drx1;
    public static int dry1;

    /// <summary>
    /// 测试绘画矩阵框
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="x2"></param>
    /// <param name="y2"></param>
    public static void DrawRects(int x, int y, int x2, int y2)
    {
        // Only stores the corners, and nothing is drawn here.
        drx1 = x;
        dry1 = y;
        drx2 = x2;
        dry2 = y2;
    }

    /// <summary>
    /// 测试绘画矩阵框
    /// </summary>
    /// <param name="x"></param>
    /// <param name="y"></param>
    /// <param name="x2"></param>
    /// <param name="y2"></param>
    public static void DrawRect(int x, int y, int x2, int y2)
    {
        // An empty TextArea gives a visible box, with x2 and y2 used as width and height.
        UnityEngine.GUI.TextArea(new UnityEngine.Rect(x, y, x2, y2), string.Empty);
    }
    public static int drx2;
    public static int dry2;

    public static string getResPath()
    {
        if (platform == Platform_Device)
        {
            return ResAnd;
        }
        return ResPC;
    }

    //只用做资源加载
    public static byte[] LoadRes(string name)
    {
        byte[] buf = null;
        // A name without a dot returns null before any loading is tried.
        if (name.IndexOf(".") == -1)
        {
            return null;
        }
        if (platform == Platform_Device)
        {
            // On device the directory is removed and dots become underscores, so "data/map.bin"
            // loads the TextAsset "map_bin" from Resources. A missing asset leaves buf null.
            int nameStart = name.LastIndexOf("/");
            int indexEnd;
            indexEnd = name.Length;
            if (nameStart == -1) { nameStart = 0; }
            else { nameStart += 1; }
            name = name.Substring(nameStart, indexEnd - nameStart);
            name = name.Replace('.', '_');

            try
            {
                TextAsset txt = (TextAsset)Resources.Load(name);
                if (txt != null)
                {
                    buf = txt.bytes;
                }
            }
            catch (Exception e)
            {
                DebugLog("U3D加载终端文件时出错=" + name);
                DebugLog(e.ToString());
            }
        }

        if (platform == Platform_PC)
        {
            try
            {
                // On PC the name is read as a file under ResPC, so "data/map.bin" reads
                // "Assets/ResPC/data/map.bin". Any exception is caught and null is returned.
                string path = GameMain.ResPC + name;
                FileStream fs = File.OpenRead(path);
                if (fs != null)
                {
                    buf = new byte[fs.Length];
                    fs.Read(buf, 0, (int)fs.Length);
                    fs.Close();
                }
            }
            catch (Exception e)
            {
                DebugLog("U3D加载PC文件时出错=" + name);
                DebugLog(e.ToString());
            }
        }
        return buf;
    }

    public MemoryStream LoadRess(string path)
    {
        // If LoadRes returns null, the MemoryStream constructor throws ArgumentNullException.
        return new MemoryStream(GameMain.LoadRes(path));
    }

    //加载一张图片
    public static Image LoadImage(string name)
    {
        UnityEngine.Texture2D img = null;
        Image image = null;

        if (platform == Platform_Device)
        {
            // On device the texture is loaded from Resources by bare name, so "img/a.png" loads
            // "a". An asset that is not found gives null, which is passed to new Image and not
            // reported.
            name = getU3DPicName(name);
            try
            {
                img = (UnityEngine.Texture2D)UnityEngine.Resources.Load(name, typeof(UnityEngine.Texture2D));
                image = new Image(img);
            }
            catch (Exception)
            {
                DebugLog("U3D加载图片时出错=" + name);
            }
        }
        if (platform == Platform_PC)
        {
            try
            {
                // On PC an empty texture is created, and LoadImage resizes it to the decoded file.
                // The file is read through LoadRes under ResPC with the full name.
                img = new UnityEngine.Texture2D(0, 0);
                img.LoadImage(LoadRes(name));
                image = new Image(img);
            }
            catch (Exception)
            {
                DebugLog("U3D加载图片时出错=" + name);
            }
        }
        return image;
    }


    public AudioSource loadAudio(string name)
    {
        // Each call adds a new AudioSource component to this GameObject. Its clip is loaded from
        // Resources by bare name on both platforms.
        name = getU3DPicName(name);
        AudioSource audio = (AudioSource)gameObject.AddComponent("AudioSource");
        try
        {
            if (platform == Platform_Device)
            {
                audio.clip = (AudioClip)Resources.Load(name);
            }
            else
            {
                audio.clip = (AudioClip)Resources.Load(name);
            }
            if (audio.clip == null)
            {
                DebugLog("Audioclip未加载成功=" + name);
            }
        }
        catch (Exception e)
        {
            DebugLog("Audio出错=" + name);
            DebugLog(e.ToString());
        }
        // The source is set so it only plays when asked and does not repeat.
        audio.playOnAwake = false;
        audio.loop = false;
        return audio;
    }
    public static string getU3DPicName(string name)
    {
        // Keeps the text between the last '/' and the last '.'. "a/b/c.png" gives "c", "c.png"
        // gives "c" and "a/c" gives "c".
        int nameStart = name.LastIndexOf("/");
        int endIndex = name.LastIndexOf(".");
        if (nameStart == -1)
        {
            nameStart = 0;
        }
        else { nameStart++; }

        if (endIndex == -1) { endIndex = name.Length; }

        return name.Substring(nameStart, endIndex - nameStart);
    }
    public void testRun()
    {
        // Runs one start and one frame step by hand, outside Unity's own calls.
        Start();
        Update();
    }
    public static void save(byte[] data, string path)
    {
        DebugLog("保存文件:" + path + "  路径:" + Application.persistentDataPath + path);
        // The path is appended directly to persistentDataPath, so it is expected to begin with
        // '/'. File.Create replaces any existing file, and I/O exceptions reach the caller.
        path = Application.persistentDataPath + path;

        FileStream fileStream = File.Create(path);
        fileStream.Write(data, 0, data.Length);
        fileStream.Close();
    }

    public static byte[] load(string path)
    {
        DebugLog("读取文件:" + path);
        //从设备目录取存档到内存
        path = Application.persistentDataPath + path;

        // A missing file throws FileNotFoundException to the caller. The whole file is read into a
        // single array.
        Stream fileStream = File.OpenRead(path);
        byte[] data = new byte[fileStream.Length];
        fileStream.Read(data, 0, data.Length);

        fileStream.Close();
        return data;
    }
}
