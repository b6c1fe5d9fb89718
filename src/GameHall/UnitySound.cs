/*
 * Plays sound effects and background music and triggers device vibration, all through static state
 * shared by every caller. Effects go through a growing pool of AudioSource components on child
 * objects of the "GameWorld" object; background music uses the AudioSource on "GameWorld" itself.
 * Idle pooled sources are reused before new ones are created. Other methods then find a pooled
 * source by the clip it holds in order to stop, pause or change it. The two volume levels are
 * static too, so the lazily created instance only serves to read them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameHall
{
	/// <summary>
	/// 声音管理类没有继承自MonoBehaviour类，所以不适合于挂载
	/// 脚本使用
	/// </summary>
	public class UnitySound
	{
		

		/// <summary>
		/// 当前对象的静态实例化
		/// </summary>
		private static UnitySound _instance = null;

		/// <summary>
		/// 所有声音播放的音量变量
		/// </summary>
		private static float efvolume = 1f;

		/// <summary>
		/// 背景音乐播放的音量变量
		/// </summary>
		private static float bkvolume = 1f;

		public AudioClip audio;

		//所有声音管理列表
		public static Dictionary<int, AudioSource> _audiolist = new Dictionary<int, AudioSource>();

		//是否开启震动
        private static bool _isVibrate = true;

		/// <summary>
		/// 对外接口，返回声音管理器的单例对象
		/// </summary>
		public static UnitySound instance
		{
			get
			{
				// Created on first access; every field it reads is static, so all callers share
				// the same data whichever instance they hold.
				if (_instance == null)
				{
					_instance = new UnitySound();
				}
				return _instance;
			}
		}

        public static bool isVibrate
        {
            get
            {
                return _isVibrate;
            }
            set
            {
                _isVibrate = value;
            }
        }
        #region 声音效果部分
        /// <summary>
        /// 播放声音效果
        /// </summary>
        /// <param name="ac">声音文件</param>
        /// <param name="isloop">是否循环</param>
        public static void AudioPlaySound(AudioClip ac, bool isloop)
        {

			int index = 0;
			// Pool keys run from 0 up to Count-1 because each new source is added under the
			// current count, so the loop counter can be used as a key.
			for (int i = 0; i < _audiolist.Count; i++)
			{
				// A source that is stopped, or whose clip has ended, is reused here with the
				// current effect volume.
				if (!_audiolist[i].isPlaying)
				{
					_audiolist[i].volume = efvolume;
					_audiolist[i].clip = ac;
					_audiolist[i].loop = isloop;
					_audiolist[i].Play();
					index = i;
					return;
				}
			}

			// Nothing changes index before this point, so this block runs whenever the loop
			// returned without finding an idle source.
			if (index == 0)
			{
				GameObject go = new GameObject();
				// Pooled sources are parented under "GameWorld", so that object must exist in the
				// scene.
				go.transform.parent = GameObject.Find("GameWorld").transform;
				go.transform.name = "" + _audiolist.Count + "AudioSource";
				go.AddComponent<AudioSource>();
				go.GetComponent<AudioSource>().volume = efvolume;
				go.GetComponent<AudioSource>().clip = ac;
				go.GetComponent<AudioSource>().loop = isloop;
				go.GetComponent<AudioSource>().Play();
				// For example, with three busy sources the new object is named "3AudioSource" and
				// stored under key 3.
				_audiolist.Add(_audiolist.Count, go.GetComponent<AudioSource>());
			}
        }
        #endregion

        #region 背景音乐效果部分
        /// <summary>
        /// 播放背景音乐
        /// </summary>
        /// <param name="ac">声音文件</param>
        public static void AudioPlayBkSound(AudioClip ac, bool isloop = true)
		{
			GameObject.Find("GameWorld").GetComponent<AudioSource>().volume = bkvolume;
			GameObject.Find("GameWorld").GetComponent<AudioSource>().loop = isloop;
			GameObject.Find("GameWorld").GetComponent<AudioSource>().clip = ac;
			// Play is called only when nothing is playing, so a track that is already running is
			// not restarted from the start.
			if (!GameObject.Find("GameWorld").GetComponent<AudioSource>().isPlaying)
			{
				GameObject.Find("GameWorld").GetComponent<AudioSource>().Play();
			}
		}

		/// <summary>
		/// 停止播放背景音乐
		/// </summary>
		public static void AudioStopBkSound()
		{
			// Stop is skipped when no clip was ever assigned.
			if(GameObject.Find("GameWorld").GetComponent<AudioSource>().clip != null)
			{
				GameObject.Find("GameWorld").GetComponent<AudioSource>().Stop();				
			}
		}

		public static AudioSource GetBKAudioSource()
		{
			AudioSource currAudio = GameObject.Find("GameWorld").GetComponent<AudioSource>();
			return currAudio;
		}

		public static bool BkSoundIsPlay()
		{
			return GetBKAudioSource().isPlaying;
		}

		/// <summary>
		/// 暂停播放背景音乐
		/// </summary>
		public static void AudioPauseBkSound()
		{
			//暂停当前背景音乐
			if (GameObject.Find("GameWorld").GetComponent<AudioSource>().clip != null)
			{
				GameObject.Find("GameWorld").GetComponent<AudioSource>().Pause();
			}
		}
        #endregion
        #region 声音的通用操作
        /// <summary>
        /// 停止播放音频
        /// </summary>
        /// <param name="ac">声音文件</param>
        public static void AudioPlayStop(AudioClip ac)
		{
			if(GetAudioSource(ac) !=null)
			{
				GetAudioSource(ac).Stop();
				// Clearing the clip means GetAudioSource no longer matches this source, and the
				// now idle source is free for reuse.
				GetAudioSource(ac).clip = null;
			}			
		}

		/// <summary>
		/// 暂停播放音频
		/// </summary>
		/// <param name="ac">声音文件</param>
		public static void AudioPlayPause(AudioClip ac)
		{
			if(GetAudioSource(ac) !=null && GetAudioSource(ac).isPlaying)
			{
				GetAudioSource(ac).Pause();
			}
			
		}
        #endregion


		private bool GetCurrAudioSource(AudioSource audios)
		{

			return audios.isPlaying;
		}

		/// <summary>
		/// 获取加载页面时播放的类容
		/// </summary>
		private static AudioClip GetLoadPageSound()
		{
			// Loads from a Resources folder and returns null when nothing exists at that path.
			AudioClip LoadPageSound = (AudioClip)Resources.Load("load/open_door");
			return LoadPageSound;
		}

		/// <summary>
		/// 设置加载页面时播放的类容
		/// </summary>
		/// <param name="isloop"></param>
		public static void AudioPlaytLoadPageSound(bool isloop = false)
		{
		}


		/// <summary>
		/// 设置声音大小
		/// </summary>
		/// <param name="val">声音大小</param>
		public static void SetSoundVal(float val)
		{
			// Only sources started afterwards pick up this value, because AudioPlaySound applies
			// it when playback begins.
			efvolume = val;
		}

		/// <summary>
		/// 设置背景音乐大小
		/// </summary>
		/// <param name="val"></param>
		public static void SetBKSoundVal(float val)
		{
			bkvolume = val;
			// Unlike effects, the background volume is applied to the playing source right away.
			GameObject.Find("GameWorld").GetComponent<AudioSource>().volume = bkvolume;
		}

		#region 辅助公共接口
		//使手机震动
		public static void Vibrate()
		{
            // The isVibrate setting controls whether Vibrate has any effect.
            if (_isVibrate)
            {
                Handheld.Vibrate();
            }

		}




		/// <summary>
		/// 获取声音效果的音量大小
		/// </summary>
		public float EfVolume
		{
			get
			{
				return efvolume;
			}
		}

		/// <summary>
		/// 获取背景音乐的音量大小
		/// </summary>
		public float BkVolume
		{
			get
			{
				return bkvolume;
			}
		}

		/// <summary>
		/// 设置一个声音的属性
		/// </summary>
		/// <param name="index">声音序号</param>
		/// <param name="val">声音大小</param>
		public static void SetSoundVal(int index, float val)
		{
			// The volume is clamped to the range 0–1, and index must be an existing pool key.
			_audiolist[index].volume = Mathf.Clamp01(val);
		}

		/// <summary>
		/// 获取一个声音片段
		/// </summary>
		/// <param name="ac"></param>
		/// <returns></returns>
		public static AudioSource GetAudioSource(AudioClip ac)
		{

			// Returns the first pooled source that holds this clip, whether it is playing or not,
			// and null when none does.
			foreach (var source in _audiolist)
			{
				if (source.Value.clip == ac)
				{
					return source.Value;
				}
			}
			return null;
		}
		#endregion
	}
}
