/*
 * Keeps one sound index between Stop and Start. Stop walks Sound.buffVector, and for each entry of
 * type -1 whose GameSound.audioSources slot at the same index is playing, it stops that source and
 * records the index, so with several the last one wins. Start hands the recorded entry's name to
 * Sound.PlaySound, and Init and Run do nothing.
 */
using UnityEngine;

namespace	Torlero.Game
{
	public  class	Music
		{
		internal	string	fromResource;

		/// <summary>
		/// -1 means nothing is recorded, so Start plays nothing until a Stop call has found a
		/// playing sound; Stop resets it to -1 before scanning.
		/// </summary>
		internal	int	iCurrMusicIndex;

		internal	bool	bRuningMusic;

		internal	readonly	static	string	ResourceMusicSepString=@"/music";

		internal	readonly	static	string	MIME_TYPE_MIDI="audio/midi";

		internal	readonly	static	string	MIME_TYPE_MP3="audio/mpeg";

		internal	readonly	static	string	MIME_TYPE_WAV="audio/x-wav";

		internal	int	MusicIndex;

		public Music(string	filename)
				{
					this.fromResource=string.Empty;
					this.iCurrMusicIndex=-1;
					this.bRuningMusic=false;
					this.MusicIndex=0;
					Init();
				}

		public	Music(string	filename,	int	index)
				{
					this.fromResource=string.Empty;
					this.iCurrMusicIndex=-1;
					this.bRuningMusic=false;
					this.MusicIndex=0;
					Init();
				}

		 public	void	Init()
				{
				}

		public virtual void Run()
				{
				}

		/// <summary>
		/// Returns at once when music is switched off; otherwise replays the looping sound Stop paused.
		/// </summary>
		public void Start(int iType)
				{
					if(!Win.musicSwitch)
					{
							return;
					}
					if(iCurrMusicIndex>=0)
					{
							Sound.PlaySound(((Sound)Sound.buffVector[iCurrMusicIndex]).nameSound,-1);
					}
				}

		 public	void	Stop()
				{
					iCurrMusicIndex=-1;
					for(int	i=0;i<Sound.buffVector.Count;i++)
					{
							if(((Sound)Sound.buffVector[i]).type==-1&&GameSound.audioSources[i].isPlaying)
							{
									iCurrMusicIndex=i;
									GameSound.audioSources[i].Stop();
							}
					}
				}
		}
}
