// Plain stand-in for Unity's Application, RuntimePlatform, Screen, Debug and Resources: a Linux player reading Assets/Resources; no renderer.
using System;
using System.IO;
using System.IO.Compression;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsPlayer = 2, WindowsEditor = 7, Android = 11, LinuxPlayer = 13, WP8Player = 20 }

    public static class Screen
    {
        /// <summary>
        /// The size is fixed at 800 by 480 and the fields are writable, unlike Unity, where
        /// Screen.width and height are read-only and follow the actual window.
        /// </summary>
        public static int width = 800;
        public static int height = 480;
    }

    public static class Debug
    {
        public static bool isDebugBuild;
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
        public static bool isEditor;
        public static int targetFrameRate;
        // Set by Quit; the host stops when it sees it.
        public static bool quitRequested;
        static string dataPath = Path.Combine(Path.GetTempPath(), "unity-persistent");

        /// <summary>
        /// This path is settable and points at a temp folder that the getter creates, unlike Unity,
        /// where persistentDataPath is read-only and chosen per platform.
        /// </summary>
        public static string persistentDataPath
        {
            get { Directory.CreateDirectory(dataPath); return dataPath; }
            set { dataPath = value; }
        }

        public static void Quit() { quitRequested = true; }

        // No renderer: the screenshot is a black PNG of the screen's size.
        public static void CaptureScreenshot(string filename)
        {
            MemoryStream raw = new MemoryStream();
            using (ZLibStream z = new ZLibStream(raw, CompressionLevel.Optimal, true))
                z.Write(new byte[(Screen.width * 3 + 1) * Screen.height]);
            using (FileStream f = File.Create(filename))
            {
                f.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
                byte[] ihdr = new byte[13];
                Put(ihdr, 0, Screen.width);
                Put(ihdr, 4, Screen.height);
                ihdr[8] = 8;
                ihdr[9] = 2;
                Chunk(f, "IHDR", ihdr);
                Chunk(f, "IDAT", raw.ToArray());
                Chunk(f, "IEND", new byte[0]);
            }
        }

        static void Put(byte[] b, int at, int v)
        {
            b[at] = (byte)(v >> 24); b[at + 1] = (byte)(v >> 16); b[at + 2] = (byte)(v >> 8); b[at + 3] = (byte)v;
        }

        static void Chunk(Stream s, string type, byte[] data)
        {
            byte[] b = new byte[data.Length + 12];
            Put(b, 0, data.Length);
            for (int i = 0; i < 4; i++) b[4 + i] = (byte)type[i];
            data.CopyTo(b, 8);
            uint crc = 0xffffffff;
            for (int i = 4; i < b.Length - 4; i++)
            {
                crc ^= b[i];
                for (int k = 0; k < 8; k++) crc = (crc >> 1) ^ (0xedb88320 & (uint)-(int)(crc & 1));
            }
            Put(b, b.Length - 4, (int)~crc);
            s.Write(b);
        }
    }

    public static class Resources
    {
        // Assets/Resources/<name>.<any extension> under the working directory; null when missing or not of the type.
        public static Object Load(string name, Type type)
        {
            string dir = Path.Combine("Assets", "Resources", Path.GetDirectoryName(name));
            string[] found = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(name) + ".*") : new string[0];
            Array.Sort(found);
            foreach (string file in found)
            {
                string ext = Path.GetExtension(file).ToLowerInvariant();
                Object o;
                if (ext == ".png" || ext == ".jpg" || ext == ".jpeg")
                {
                    Texture2D t = new Texture2D(0, 0);
                    t.LoadImage(File.ReadAllBytes(file));
                    o = t;
                }
                else if (ext == ".wav" || ext == ".ogg" || ext == ".mp3")
                    o = new AudioClip();
                else
                    o = new TextAsset { bytes = File.ReadAllBytes(file) };
                o.name = Path.GetFileName(name);
                if (type.IsInstanceOfType(o))
                    return o;
            }
            return null;
        }

        public static Object Load(string name) { return Load(name, typeof(Object)); }

        /// <summary>
        /// Does nothing here, unlike Unity, which frees assets no longer referenced and returns an
        /// AsyncOperation.
        /// </summary>
        public static void UnloadUnusedAssets() { }
    }
}
