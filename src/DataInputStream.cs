using System;
using System.IO;
using Torlero.Game;
/// <summary>
/// Reads big-endian values from a copy of the whole stream held in memory. `seek` tracks the read
/// position in that copy.
/// </summary>
internal class DataInputStream {
	private System.IO.MemoryStream ins;
	private byte[] bytebuf;
	private int seek;
	/// <summary>
	/// 無參構造
	/// </summary>
	public DataInputStream() {
	}
	/// <summary>
	/// 有參構造
	/// </summary>
	public DataInputStream(MemoryStream stream) {
		this.ins = stream;
		// Buffers everything from the stream's current position up to its length, so reads after
		// this do not touch the stream.
		this.bytebuf = new byte[(int) ins.Length];
		ins.Read(bytebuf, 0, (int) ins.Length);
	}
	/// <summary>
	/// 读取布尔
	/// </summary>
	public bool ReadBoolean() {
		if (MyUtil.IsArrayOut(seek, bytebuf)) {
			return false;
		}
		byte value = bytebuf[seek];
		seek++;
		return value != (byte) 0x00 ? true : false;
	}
	/// <summary>
	/// 读取long
	/// </summary>
	public long ReadLong() {
		if (MyUtil.IsArrayOut(seek, bytebuf)) {
			return 0;
		}
		// This is Java big-endian order: the first byte is the most significant. The top byte is
		// not masked, so its high bit sets the sign.
		long num = (((long) bytebuf[seek]) << 56) +
		           (((long) (bytebuf[seek + 1]) & 0xff) << 48) +
		           (((long) (bytebuf[seek + 2]) & 0xff) << 40) +
		           (((long) (bytebuf[seek + 3]) & 0xff) << 32) +
		           (((long) (bytebuf[seek + 4]) & 0xff) << 24) +
		           (((bytebuf[seek + 5]) & 0xff) << 16) +
		           (((bytebuf[seek + 6]) & 0xff) << 8) +
		           (((bytebuf[seek + 7]) & 0xff));
		seek += 8;
		return num;
	}
	/// <summary>
	/// 读取整型
	/// </summary>
	public int ReadInt() {
		if (MyUtil.IsArrayOut(seek, bytebuf)) {
			return 0;
		}
		// Example: bytes 00 00 01 02 give 258. A first byte of 0x80 or more gives a negative int,
		// as in Java.
		byte b1 = bytebuf[seek];
		byte b2 = bytebuf[seek + 1];
		byte b3 = bytebuf[seek + 2];
		byte b4 = bytebuf[seek + 3];
		seek += 4;
		return (((b1 << 24) + (b2 << 16) + (b3 << 8) + b4));
	}
	/// <summary>
	/// 读取
	/// </summary>
	public int Read(byte[] bs, int start, int len) {
		// The constructor has read the stream to its end, so this copies from the buffer at `seek`
		// and moves `seek` past the bytes copied.
		len = Math.Min(len, bytebuf.Length - seek);
		Array.Copy(bytebuf, seek, bs, start, len);
		this.seek += len;
		return len;
	}
	/// <summary>
	/// 关闭流
	/// </summary>
	public void Close(){
		this.ins.Close();
	}
	/// <summary>
	/// 读取短整型
	/// </summary>
	public short ReadShort() {
		if (MyUtil.IsArrayOut(seek, bytebuf)) {
			return 0;
		}
		byte b1 = bytebuf[seek];
		byte b2 = bytebuf[seek + 1];
		// The cast to short restores the sign, so FF FE gives -2.
		int temp = ((b1 & 0xff) << 8) | (b2 & 0xff);
		seek += 2;
		return (short) temp;
	}
	/// <summary>
	///  读取字节
	/// </summary>
	public sbyte ReadByte() {
		if (MyUtil.IsArrayOut(seek, bytebuf)) {
			return 0;
		}
		// The sbyte cast matches Java's signed byte, so 0xFF gives -1.
		sbyte temp = (sbyte) bytebuf[seek];
		seek++;
		return temp;
	}
	/// <summary>
	/// 读取UTF
	/// </summary>
	public string ReadUTF() {
		if (MyUtil.IsArrayOut(seek, bytebuf)) {
			return string.Empty;
		}
		byte b1 = bytebuf[seek];
		byte b2 = bytebuf[seek + 1];
		// This is an unsigned two-byte count of UTF-8 bytes, not characters.
		int len = ((b1 & 0xff) << 8) | (b2 & 0xff);
		seek += 2;
		int start = seek;
		// `seek` moves past the string before the copy. If decoding fails, later reads still start
		// after it and this method returns null.
		seek += len;
		string temp = null;
		try {
			byte[] bs = new byte[len];
			int j = 0;
			for(int i=start;i<(start+len);i++){
				bs[j] = bytebuf[i];
				j++;
			}
			temp = GameMain.byteToString(bs);
		} catch (Exception) {
			GameMain.DebugLog("字串读取时出错!!"+bytebuf.Length +"  "+ seek);
		}
		return temp;
	}
	/// <summary>
	/// 获得输入流的长度
	/// </summary>
	public int Lenth() {
		return (int) ins.Length;
	}
}
