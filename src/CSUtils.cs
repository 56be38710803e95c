/// <summary>
/// Helpers for treating raw bytes as characters.
/// </summary>
internal class CSUtils {
	public static char[] byteAtoCharA(byte[] temp,int start,int inlen)
	         {
		char[] ic = new char[inlen];
		int j = 0;
		// Each byte widens to one char of the same value, so 0x41 gives 'A'.
		for (int i = start; i < start + inlen; ++i) {
			ic[j] = (char) temp[i];
			j++;
		}
		return ic;
	}
}
