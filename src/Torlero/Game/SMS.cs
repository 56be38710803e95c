/*
 * Holds static state for one send request. SetScreen with screenOk (-1) marks it sent and ends
 * progress. Any other value calls Win.ReleaseWay, starts progress, resets timer and passes
 * sendInfo to GameMain.instance.sendSMS. SetSendInfo ignores null or empty text, so the previous
 * info is kept.
 */
using System;

namespace Torlero.Game
{
    public class SMS
    {
        public static bool SendOK;
        public static System.String sendInfo;
        public static bool progress;
        public static int screen;
        public static int timer;
        public SMS()
        {
        }
        public static int screenOk = - 1;
        public static void InitSMS()
        {
        }
        public static bool GetSendOK()
        {
            return SendOK;
        }
        public static void SetSendInfo(System.String info)
        {
            if (info != null && info.Length > 0)
            {
                sendInfo = info;
            }
        }
        public static void SetScreen(int value)
        {
            if (value == screenOk)
            {
                SendOK = true;
                progress = false;
                return;
            }
            Win.ReleaseWay();
            progress = true;
            timer = 0;
            GameMain.instance.sendSMS(sendInfo);
        }
    }
}
