using System;
using System.Text;
using System.IO;
/// <summary>
/// Java DataOutputStream 在C#上的实现版本
/// </summary>
internal class DataOutputStream {
	private MemoryStream os;
	/// <summary>
	/// 构造
	/// </summary>
	public DataOutputStream(MemoryStream stream) {
		os = stream;
	}
	/// <summary>
	/// 写入整型
	/// </summary>
	public void writeInt(int n) {
		byte[] wTemp = BitConverter.GetBytes(n);
		// BitConverter uses host byte order, and reversing turns a little-endian host's output
		// into big-endian.
		wTemp = ArrayFlip(wTemp);
		os.Write(wTemp, 0, wTemp.Length);
	}
	/// <summary>
	/// 写入字节
	/// </summary>
	public void writeByte(byte n) {
		os.WriteByte(n);
	}
	/// <summary>
	/// 写入短整型
	/// </summary>
	public void writeShort(short n) {
		byte[] wTemp = BitConverter.GetBytes(n);
		wTemp = ArrayFlip(wTemp);
		os.Write(wTemp, 0, wTemp.Length);
	}
	/// <summary>
	/// 写入UTF
	/// </summary>
	public void writeUTF(string n) {
		byte[] b = Encoding.UTF8.GetBytes(n);
		// The prefix is the UTF-8 byte count, so "中" is written as 00 03 E4 B8 AD.
		short wShort = (short)b.Length;
		byte[] wLenth = BitConverter.GetBytes(wShort);
		wLenth = ArrayFlip(wLenth);
		os.Write(wLenth, 0, wLenth.Length);
		os.Write(b, 0, b.Length);
	}
	/// <summary>
	/// 关闭输出流
	/// </summary>
	public void Close(){
		os.Close();
	}
	/// <summary>
	/// 写布尔
	/// </summary>
	public void writeBoolean(bool n) {
		// BitConverter writes a bool as a single byte, 01 or 00, so the flip leaves it unchanged.
		byte[] wTemp = BitConverter.GetBytes(n);
		wTemp = ArrayFlip(wTemp);
		os.Write(wTemp, 0, wTemp.Length);
	}
	/// <summary>
	/// 写long
	/// </summary>
	public void writeLong(long n) {
		byte[] wTemp = BitConverter.GetBytes(n);
		wTemp = ArrayFlip(wTemp);
		os.Write(wTemp, 0, wTemp.Length);
	}
	/// <summary>
	/// 转换字节数组
	/// </summary>
	public byte[] toByteArray() {
		return os.ToArray();
	}
	/// <summary>
	/// 数组反转
	/// </summary>
	public byte[] ArrayFlip(byte[] a) {
		// Returns a new reversed array and leaves the input untouched.
		byte[] bTemp = new byte[a.Length];
		for(int i=0;i<bTemp.Length;i++){
			bTemp[i] = a[bTemp.Length-1-i];
		}
		return bTemp;
	}
}
