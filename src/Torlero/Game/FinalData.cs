/*
 * Reads a packed binary table from a resource and serves cell values, index strings and item names
 * from it. The constructor parses a header of counts and per-field byte widths, then an optional
 * text trailer after the rows, and finally caches each field's byte offset within a row. GetValue
 * then reads big-endian cells straight from StaticBuf using those offsets.
 */
using System;

namespace Torlero.Game
{
	public class FinalData
	{
		//数据块
		public byte[] StaticBuf;

		//第1维是有多少个字段,第2维代表某个字段中索引名
		public string[][] DataIndex;

		//数据块包含的方块名
		public string[] DataItemName;

		// 列数
		internal int DataCNum;

		// 行数
		internal int DataLineNum;

		// 存储的字段数
		internal int DataLen;

		// 字段字节数组
		internal byte[] DataByte;

		// 数据头最大偏移量
		internal int DataOffset;

		// 有多少列是编辑器添加的索引项
		internal int DataOffSet;

		internal int StaticIndex;

		// 每行数据字节数
		internal int DataRow;

		// 各字段偏移量
		internal int[] DataOffSets;

		public FinalData(string filename)
		{
			filename = Win.StaticPath + filename;
			int headerSize = 5;
			StaticBuf = Win.LoadRes(filename);
			// Counts are two-byte big-endian, e.g. bytes 0x01,0x2C give 300.
			DataCNum = StaticBuf[0] << 8 | (StaticBuf[1] & 255);
			DataLineNum = StaticBuf[2] << 8 | (StaticBuf[3] & 255);
			DataLen = StaticBuf[4];
			DataByte = new byte[DataLen];
			// Rows start after the 5-byte header and one width byte per field: 3 fields put row 0
			// at byte 8.
			DataOffset = headerSize + DataLen;
			for (int i = 0; i < DataByte.Length; i++)
			{
				DataByte[i] = StaticBuf[i + headerSize];
				DataRow += DataByte[i];
			}
			// Columns beyond the stored fields are text index columns taken from the trailer; 5
			// columns with 3 stored fields leave 2.
			DataOffSet = DataCNum - DataLen;
			StaticIndex = DataCNum - DataOffSet;
			// The trailer starts after all rows plus two more bytes; a malformed one is only
			// logged, leaving DataIndex or DataItemName possibly null.
			int trailerStart = headerSize + DataLen + DataLineNum * DataRow + 2;
			if (StaticBuf.Length - trailerStart > 0)
			{
				try
				{
					byte[] trailer = new byte[StaticBuf.Length - trailerStart];
					int trailerIndex = 0;
					for (int j = trailerStart; j < trailerStart + trailer.Length; j++)
					{
						trailer[trailerIndex] = StaticBuf[j];
						trailerIndex++;
					}
					string text = GameMain.byteToString(trailer);
					int caretIndex = text.IndexOf("^");
					string indexText = string.Empty;
					string itemNameText = string.Empty;
					// Text before a caret is index data and text after it is ';'-separated item
					// names; with no caret, or one at position 0, DataItemName stays null.
					if (caretIndex > 0)
					{
						indexText = text.Substring(0, caretIndex);
					}
					else
					{
						indexText = text.Substring(0, text.Length);
					}
					if (caretIndex > 0)
					{
						itemNameText = text.Substring(caretIndex + 1, text.Length - (caretIndex + 1));
						DataItemName = Win.GetStrings(itemNameText, ';');
					}
					DataIndex = new string[DataOffSet][];
					for (int k = 0; k < DataIndex.Length; k++)
					{
						DataIndex[k] = new string[DataLineNum];
					}
					// Win.LoadIniInfo takes at most four target arrays, so only index column
					// counts 1 to 4 get filled.
					if (DataOffSet != 1)
					{
						if (DataOffSet == 2)
						{
							Win.LoadIniInfo(indexText, DataIndex[0], DataIndex[1], null, null, ';');
						}
						else if (DataOffSet == 3)
						{
							Win.LoadIniInfo(indexText, DataIndex[0], DataIndex[1], DataIndex[2], null, ';');
						}
						else if (DataOffSet == 4)
						{
							Win.LoadIniInfo(indexText, DataIndex[0], DataIndex[1], DataIndex[2], DataIndex[3], ';');
						}
					}
					else
					{
						Win.LoadIniInfo(indexText, DataIndex[0], null, null, null, ';');
					}
				}
				catch (Exception)
				{
					GameMain.errorLog("加载.dat数据文件时出现错误" + filename);
				}
			}
			GetDataOffSetSize();
		}

		/// <summary>
		/// Returns the row of the first exact match across all index columns, not its column; -1
		/// when absent or when no trailer was parsed.
		/// </summary>
		public int GetIndex(string name)
		{
			if (DataIndex == null)
			{
				return -1;
			}
			for (int i = 0; i < DataIndex.Length; i++)
			{
				for (int j = 0; j < DataIndex[i].Length; j++)
				{
					if (DataIndex[i][j].Equals(name))
					{
						return j;
					}
				}
			}
			return -1;
		}

		public string GetString(int indexColumn, int line)
		{
			if (DataIndex == null)
			{
				return null;
			}
			if (indexColumn < 0 || line < 0 || indexColumn >= DataIndex.Length || line >= DataIndex[indexColumn].Length)
			{
				return null;
			}
			return DataIndex[indexColumn][line];
		}

		/// <summary>
		/// Step is 10% truncated: 57 gives 5, so state 0 yields 52, state 2 yields 62, state 3
		/// yields 67, and any other state returns 57.
		/// </summary>
		public int GetValue(int line, int column, int lvState)
		{
			int value = GetValue(line, column);
			int original = value;
			int step = value * 10 / 100;
			switch (lvState)
			{
			case 0:
				value -= step;
				break;
			case 2:
				value += step;
				break;
			case 3:
				value += step * 2;
				break;
			}
			// A positive value turned negative means int overflow in the scaling, so it is clamped
			// to 1.
			if (original > 0 && value < 0)
			{
				value = 1;
			}
			return value;
		}

		public bool GetValueBoolean(int line, int column)
		{
			if (GetValue(line, column) == 0)
			{
				return false;
			}
			return true;
		}

		public int GetValue(int line, int column)
		{
			int columnOffset = GetDataOffSet(column);
			int position = line * DataRow + columnOffset + DataOffset;
			int width = DataByte[column];
			int result = 0;
			// One-byte cells are sign-extended, two-byte ones are not (0..65535), four-byte ones
			// are signed; other widths read 0.
			switch (width)
			{
			case 1:
				result = (sbyte)StaticBuf[position];
				break;
			case 2:
				result = StaticBuf[position] << 8 | (StaticBuf[position + 1] & 255);
				break;
			case 4:
				result = (StaticBuf[position] & 255) << 24 | (StaticBuf[position + 1] & 255) << 16 | (StaticBuf[position + 2] & 255) << 8 | (StaticBuf[position + 3] & 255);
				break;
			}
			return result;
		}

		public string GetItemName(int index)
		{
			if (DataItemName == null)
			{
				return null;
			}
			if (index < 0 || index >= DataItemName.Length)
			{
				return null;
			}
			return DataItemName[index];
		}

		private int GetDataOffSet(int column)
		{
			if (MyUtil.IsArrayOut(column, DataOffSets))
			{
				return 0;
			}
			return DataOffSets[column];
		}

		/// <summary>
		/// Byte offset of the column inside a row, the sum of the widths before it; e.g. widths 1,2,4
		/// give 0,1,3.
		/// </summary>
		private int GetOffSet(int column)
		{
			int offset = 0;
			for (int i = 0; i < DataByte.Length; i++)
			{
				if (i == column)
				{
					return offset;
				}
				offset += DataByte[i];
			}
			// A column past the last field gets offset 0, the same as the first.
			return 0;
		}

		private void GetDataOffSetSize()
		{
			DataOffSets = new int[DataByte.Length];
			for (int i = 0; i < DataByte.Length; i++)
			{
				DataOffSets[i] = GetOffSet(i);
			}
		}
	}
}
