using System;
using System.Collections;

namespace Torlero.Game
{
	/// <summary>
	/// <para>脚本缓存类，保存脚本的缓存数据，可以对其进行带有条件的切换处理</para>
	/// </summary>
	public class ScriptTxtBuffer
	{
		/// <summary>
		/// 缓存的string列表
		/// </summary>
		internal static ArrayList buffList = new ArrayList();
		/// <summary>
		/// Number of slots InitScriptTxtBuffer fills; any index at or above this is ignored by the
		/// accessors below.
		/// </summary>
		internal static int BUFF_NUM = 10;

		/// <summary>
		/// 初始化
		/// </summary>
		internal static void  InitScriptTxtBuffer()
		{
			// Clearing first keeps the list at exactly BUFF_NUM entries when this is called more
			// than once.
			buffList.Clear();
			for (int i = 0; i < BUFF_NUM; i++)
			{
				// Every slot starts as an empty string, so AddValue and GetString never cast a
				// null entry.
				buffList.Add(System.String.Empty);
			}
		}

		/// <summary>
		/// 判断改符号是否是buff定义符
		/// </summary>
		/// <param name="name"></param>
		/// <returns></returns>
		internal static bool IsScriptBuffer(System.String name)
		{
			if (name != null)
			{
				// A buffer name is exactly two characters starting with 'S'; the second character
				// is not checked here.
				if (name.Length == 2 && name[0] == 'S')
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// 清空所有值
		/// </summary>
		internal static void ClearString()
		{
			for (int i = 0; i < BUFF_NUM; i++)
			{
				buffList[i] = System.String.Empty;
			}
		}

		/// <summary>
		/// 清除指定的buff
		/// </summary>
		/// <param name="index"></param>
		internal static void ClearString(int index)
		{
			// Out-of-range indexes are silently ignored rather than throwing.
			if (MyUtil.IsVectorOut(index, buffList))
			{
				return;
			}
			
			buffList[index] = System.String.Empty;
		}

		/// <summary>
		/// 向指定的buff追加值，int参数
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		internal static void  AddValue(int index, int value)
		{
			if (MyUtil.IsVectorOut(index, buffList))
			{
				return ;
			}
			System.String str = (System.String)buffList[index];
			// The int is appended as its decimal text, so adding 5 then 12 to an empty slot gives
			// "512".
			str = str + value;
			buffList[index] = str;
		}

		/// <summary>
		/// 向指定的buff追加值，String参数
		/// </summary>
		/// <param name="index"></param>
		/// <param name="value"></param>
		internal static void  AddValue(int index, System.String value)
		{
			if (MyUtil.IsVectorOut(index, buffList))
			{
				return;
			}
			System.String tmpStr = (System.String)buffList[index];
			tmpStr += value;
			buffList[index] = tmpStr;
		}

		/// <summary>
		/// 按指定的编号，获取Buff缓存
		/// </summary>
		/// <param name="index"></param>
		/// <returns></returns>
		internal static System.String GetString(int index)
		{
			if (MyUtil.IsVectorOut(index, buffList))
			{
				// An out-of-range index reads as an empty string, the same as an unused slot.
				return System.String.Empty;
			}
			return (System.String)buffList[index];
		}
	}
}
