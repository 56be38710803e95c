using System;

namespace Torlero.Game
{
	/// <summary>
	/// 声音类
	/// </summary>
	public class Sound
	{
		/// <summary>
		/// 声音编号
		/// </summary>
		public int ID;
		
		/// <summary>
		/// 声音文件位置
		/// </summary>
		public System.String fileName;
		
		/// <summary>
		/// 声音名称
		/// </summary>
		public System.String nameSound;
		
		/// <summary>
		/// 最大音量
		/// </summary>
		public int maxVolume;
		
		/// <summary>
		/// 初始音量
		/// </summary>
		public int volume;
		
		/// <summary>
		/// 声音类型
		/// </summary>
		public int type;

		/// <summary>
		/// 构造函数初始化一个声音对象
		/// </summary>
		public Sound()
		{
			//设置默认的初始信息
			maxVolume = 100;
			// These defaults remain unless AddSound gets a positive value.
			volume = 100;
		}
		
		/// <summary>
		/// 声音堆栈
		/// </summary>
		public static System.Collections.ArrayList buffVector = new System.Collections.ArrayList();
		
		/// <summary>
		/// 背景音乐
		/// </summary>
		public static Music bgSound;

		/// <summary>
		/// 播放攻击声响
		/// </summary>
		/// <param name="atk"></param>
		public static void  PlaySound(Attack atk)
		{
			if (atk == null)
			{
				return ;
			}

			// A hit sound name needs more than one character; otherwise the approach sound is
			// tried.
			if (atk.hitName != null && atk.hitName.Length > 1)
			{
				//获取播放声音的名称
				PlaySound(atk.hitName);
			}
			else if (atk.approachName != null)
			{
				//获取播放声音的名称
				PlaySound(atk.approachName);
			}
		}

		/// <summary>
		/// 播放声音特效
		/// 默认播放1次
		/// </summary>
		/// <param name="soundName"></param>
		public static void PlaySound(String soundName)
		{
			// Passes 0 as the times value.
			PlaySound(soundName, 0);
		}
		
		/// <summary>
		/// 播放声音特效
		/// times 0 restarts the sound; otherwise a sound already playing is left alone.
		/// </summary>
		/// <param name="soundName"></param>
		/// <param name="times"></param>
		public static void PlaySound(System.String soundName, int times)
		{
			//音乐设置为关的话无法播放
			if (!Win.soundIsChecked)
			{
				return;
			}
			for (int i = 0; i < buffVector.Count; i++)
			{
				Sound soundBuff = (Sound) buffVector[i];
				// Names are matched exactly, and only the first match is played.
				if (soundBuff.nameSound.Equals(soundName))
				{
					GameSound.PlaySound(soundBuff, times);
					break;
				}
			}
		}

		/// <summary>
		/// 设置声音特效音量大小
		/// </summary>
		/// <param name="soundName"></param>
		/// <param name="bVolume"></param>
		public static void SetSound(String soundName, int bVolume)
		{
			if (!Win.soundIsChecked)
			{
				return;
			}
			for (int i = 0; i < buffVector.Count; i++)
			{
				Sound soundbuff = (Sound) buffVector[i];
				if (soundbuff.nameSound.Equals(soundName))
				{
					GameSound.SetSound(soundbuff, bVolume);
					break;
				}
			}
		}
		
		/// <summary>
		/// 停止当前声音特效的播放
		/// </summary>
		public static void StopSound(System.String soundName)
		{
			if (soundName == null)
			{
				return ;
			}

			Sound sound = null;
			for (int i = 0; i < buffVector.Count; i++)
			{
				Sound so = (Sound) buffVector[i];
				if (so.nameSound.Equals(soundName))
				{
					sound = so;
					break;
				}
			}
			
			if (sound == null)
			{
				return ;
			}
			
			GameSound.StopSound(sound);
		}

		/// <summary>
		/// 获取特效声音的区分编号
		/// </summary>
		/// <param name="soundPath"></param>
		/// <returns></returns>
		public static int GetSoundID(System.String soundPath)
		{
			int re_ID = -1;
			for (int i = 0; i < buffVector.Count; i++)
			{
				Sound sou = (Sound) buffVector[i];
				// Matches on fileName rather than name, and returns the list position.
				if (sou.fileName.Equals(soundPath))
				{
					re_ID = i;
					break;
				}
			}
			return re_ID;
		}
		
		/// <summary>
		/// 初始音频工作空间，在Win类中调用
		/// </summary>
		public static void  InitSound()
		{
			GameSound.InitSound();
		}

		/// <summary>
		/// 增加一个声音效果
		/// </summary>
		/// <param name="name">声音缓存名称</param>
		/// <param name="loadPath">声音载入位置</param>
		/// <param name="max">最大音量</param>
		/// <param name="init">初始音量</param>
		/// <param name="type">声音类型</param>
		public static void AddSound(String name, String loadPath, int max, int init, int type)
		{
			Sound sound = new Sound();
			sound.fileName = loadPath;
			
			sound.nameSound = name;
			// Zero or negative volumes keep the default of 100.
			if (max > 0)
			{
				sound.maxVolume = max;
			}
			if (init > 0)
			{
				sound.volume = init;
			}

			//声音类型
			sound.type = type;
			
			//声音编号
			sound.ID = buffVector.Count;
			buffVector.Add(sound);
		}
	}
}
