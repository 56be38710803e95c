/*
 * Reads a packed resource whose bytes are stored inverted. After flipping them back, it parses a
 * header holding a file count and then a name and size for each file, and takes the file bodies to
 * lie back to back at the end of the data. GetFile and GetFileSize look files up by name with a
 * linear search. Each new pack becomes the shared instance.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;

namespace Torlero.Game {
    public class FilePack {
        internal byte[] data;
        internal String[] names;
        internal int[] sizes;
        internal int[] offsets;
        internal int count;
        internal int current;
        internal byte[][] files;
        internal static FilePack instance;

        public FilePack(String path) {
            FilePack.instance = this;
            InitPack(path);
        }

        public void InitPack(String path) {
            data = Win.LoadRes(path);
            if (data != null) {
                for (int i = 0; i < data.Length; i++) {
                    data[i] = (byte)~data[i]; // decode
                }
                try {
                    MemoryStream stream = new MemoryStream(data);
                    DataInputStream input = new DataInputStream(stream);
                    count = input.ReadInt();
                    names = new String[count];
                    sizes = new int[count];
                    files = new byte[count][];
                    offsets = new int[count];
                    int total = 0;
                    int i;
                    for (i = 0; i < names.Length; i++) {
                        names[i] = input.ReadUTF();
                        sizes[i] = input.ReadInt();
                        total += sizes[i];
                    }
                    // Bodies are located from the end: with 1000 bytes and sizes 300 and 200, the
                    // offsets are 500 and 800.
                    int offset = data.Length - total;
                    for (int j = 0; j < offsets.Length; j++) {
                        offsets[j] = offset;
                        offset += sizes[j];
                    }
                    input.Close();
                } catch (IOException e) {
                    GameMain.DebugLog(e.StackTrace);
                }
            }
        }

        public byte[] GetFile(String fileName) {
            // Only the part after the last '/' is matched, so a/b.png finds b.png. Each hit
            // returns a fresh copy, and an unknown name returns null.
            int slash = fileName.LastIndexOf('/');
            fileName = fileName.Substring(slash + 1, fileName.Length - (slash + 1));
            for (int i = 0; i < names.Length; i++) {
                if (names[i].Equals(fileName)) {
                    byte[] file = new byte[sizes[i]];
                    Array.Copy(data, offsets[i], file, 0, file.Length);
                    return file;
                }
            }
            return null;
        }

        public int GetFileSize(String fileName) {
            // Unlike GetFile, the name is compared as given, without dropping a path; an unknown
            // name gives 0.
            for (int i = 0; i < names.Length; i++) {
                if (names[i].Equals(fileName)) {
                    return sizes[i];
                }
            }
            return 0;
        }
    }
}
