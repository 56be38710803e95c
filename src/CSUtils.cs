/// <summary>
/// Copies `length` bytes starting at `start` into a new char array, one char per byte.
/// </summary>
internal class CSUtils {
	public static char[] byteAtoCharA(byte[] bytes,int start,int length)
	         {
		char[] chars = new char[length];
		int j = 0;
		for (int i = start; i < start + length; ++i) {
			// Each byte value becomes that char code unchanged, so 0x41 becomes 'A'.
			chars[j] = (char) bytes[i];
			j++;
		}
		return chars;
	}
}
