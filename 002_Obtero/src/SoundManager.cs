/*
 * Plays and manages game audio through one singleton. Background music uses two swappable sources.
 * Sound effects use a shared one-shot source, a looping source and indexed effect sources, and
 * character voices have their own source. Clips are loaded from Resources under "Sound/..." by
 * names built from numeric ids. The _loadingItems dictionary, keyed by clip name, is the cache
 * that the load, play, stop and unload methods look up and remove from. Music transitions swap the
 * primary and secondary references so the audible track ends up in _primaryBGMSource, while
 * character voices go through a separate reference-counted cache. Init restores saved volumes from
 * PlayerPrefs and applies them to the sources.
 */
using System.Collections;
using System.Collections.Generic;
using Beltelio;
using Obtero.Assets;
using UnityEngine;
using System;

public class SoundManager : Singleton<SoundManager>
{
	public const string soundRootPath = "Sound/";

	/// <summary>
	/// Format strings pad ids to three digits, e.g. bgm id 7 gives "bgm_007"; the result is both
	/// the cache key and the Resources file name.
	/// </summary>
	private const string _bgmSourceName = "bgm_{0:000}";
	private const string _seSourceName = "se_{0:000}";
	private const string _seSourceNameWithSub = "se_{0:000}_{1}";
	private const string _jinSourceName = "jin_{0:000}";
	private const string _voiceSourceName = "voice_{0:000}";

	/// <summary>
	/// Six-digit padding: voice number 1234 gives "character_voice_001234".
	/// </summary>
	private const string _characterVoiceSourceName = "character_voice_{0:000000}";

	/// <summary>
	/// SwapBGMSource exchanges the primary and secondary fields, so neither refers to a fixed
	/// component; whichever source is currently in _primaryBGMSource is treated as the current
	/// track.
	/// </summary>
	[SerializeField] private AudioSource			_primaryBGMSource;
	[SerializeField] private AudioSource 			_secondaryBGMSource;
	[SerializeField] private AudioSource 			_primarySESource;
	[SerializeField] private AudioSource			_loopSESource;
	/// <summary>
	/// Indexed by casting EffectSESourceIndex to int in PlaySEByEffect, so the array needs an
	/// element for every index value used.
	/// </summary>
	[SerializeField] private AudioSource[] _effectSESources;
	[SerializeField] private AudioSource 			_characterVoiceSource;

	/// <summary>
	/// Used only for character voices; it counts users per clip instead of sharing _loadingItems.
	/// </summary>
	private AudioClipCacheController _cacheController = new AudioClipCacheController();

	/// <summary>
	/// Keyed by clip name and shared by BGM, SE, jingle and voice clips; an entry whose Result is
	/// null counts as not loaded.
	/// </summary>
	private Dictionary<string, CommonLoadingItem<AudioClip>> _loadingItems = new Dictionary<string, CommonLoadingItem<AudioClip>>();

	/// <summary>
	/// Set while a fade-out or crossfade coroutine runs; the loops check these each frame, so
	/// clearing them through BreakStopFade or BreakCrossFade ends the loop early.
	/// </summary>
	private bool _isFadingOut = false;
	private bool _isCrossfading = false;

	private float _volumeBGM = 0.4f;
	private float _volumeSE = 0.3f;
	private float _volumeCharacterVoice = 1.0f;

	/// <summary>
	/// Name of the BGM most recently requested through LoadBGM; a finished load compares against it
	/// to detect that a newer request, a stop or a fade has made it stale. Null means no BGM load
	/// is wanted.
	/// </summary>
	private string _loadingBGMClipName;

	//連打対策
	private long _lastPlayCharacterVoiceTicks;

  /// <summary>
  /// Pending wait-then-crossfade started by NextBGM, kept so CancelNextBGM can stop it.
  /// </summary>
  private Coroutine _coNextBGM = null;
	/// <summary>
	/// Running loop-SE fade-out; PlayLoopSE stops it and restores the volume so that a restarted
	/// loop is not faded away.
	/// </summary>
	private Coroutine _coStopFadeLoopSE = null;

	public bool isFading { get { return _isFadingOut || _isCrossfading; } }

	public bool isPlayingBGM { get { return _primaryBGMSource.isPlaying; } }
	public bool isPlayingLoopSE { get { return _loopSESource.isPlaying; } }

	/// <summary>
	/// The setter applies the value to both BGM sources, so a later swap keeps the same level, and
	/// saves it to PlayerPrefs.
	/// </summary>
	public float volumeBGM
	{
		get
		{
			return _volumeBGM;
		}
		set
		{
			_volumeBGM = value;
			_primaryBGMSource.volume = value;
			_secondaryBGMSource.volume = value;
			PlayerPrefs.SetFloat("kwt_bgm_volume", value);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// Applied to the primary, loop and every effect source, then saved.
	/// </summary>
	public float volumeSE
	{
		get
		{
			return _volumeSE;
		}
		set
		{
			_volumeSE = value;
			_primarySESource.volume = value;
			_loopSESource.volume = value;
			foreach (var s in _effectSESources)
			{
				s.volume = value;
			}
			PlayerPrefs.SetFloat("kwt_se_volume", value);
			PlayerPrefs.Save();
		}
	}

	public float volumeCharacterVoice
	{
		get
		{
			return _volumeCharacterVoice;
		}
		set
		{
			_volumeCharacterVoice = value;
			_characterVoiceSource.volume = value;
			PlayerPrefs.SetFloat("kwt_voice_volume", value);
			PlayerPrefs.Save();
		}
	}

	/// <summary>
	/// audioClipがnull, 停止中のsourceからもfalseを返します。
	/// </summary>
	private bool IsPlayingClip(AudioSource source, string clipName)
	{
		return (IsCurrentClip(source, clipName) && source.isPlaying);
	}

	/// <summary>
	/// audioClipがnull, 再生中かどうか関係なくsourceから指定されたAudioClipを参照しているか調べます。
	/// </summary>
	private bool IsCurrentClip(AudioSource source, string clipName)
	{
		return (source.clip != null) && (source.clip.name == clipName);
	}

	/// <summary>
	/// 指定されたBGMがロード済みかどうか
	/// </summary>
	/// <returns><c>true</c>, if loaded bgm was ised, <c>false</c> otherwise.</returns>
	/// <param name="bgmId">Bgm identifier.</param>
	public bool IsLoadedBgm(BgmId bgmId)
	{
		return IsLoadedBgm((int)bgmId);
	}

	public bool IsLoadedBgm(int bgmId)
	{
		return IsLoadedClip(string.Format(_bgmSourceName, bgmId));
	}

	/// <summary>
	/// 指定されたSEがロード済みかどうか
	/// </summary>
	/// <param name="seId">Se identifier.</param>
	public bool IsLoadedSe(SeId seId)
	{
		return IsLoadedSe((int)seId);
	}

	public bool IsLoadedSe(int seId)
	{
		return IsLoadedClip(string.Format(_seSourceName, seId));
	}
	
	/// <summary>
	/// 指定されたボイスがロード済みかどうか
	/// </summary>
	/// <param name="voiceId">Voice identifier.</param>
	public bool IsLoadedVoice(VoiceId voiceId)
	{
		return IsLoadedVoice((int)voiceId);
	}

	public bool IsLoadedVoice(int voiceId)
	{
		return IsLoadedClip(string.Format(_voiceSourceName, voiceId));
	}

	/// <summary>
	/// True only when the name is cached and its load has produced a result; a load still in
	/// progress gives false.
	/// </summary>
	public bool IsLoadedClip(string clipName)
	{
		return _loadingItems.ContainsKey(clipName) && (_loadingItems[clipName].Result != null);
	}

	public override void Init()
	{
		base.Init();
		// as the scene file filled: an effect source for each EffectSESourceIndex
		if (_effectSESources.Length == 0) _effectSESources = new[] { gameObject.AddComponent<AudioSource>(), gameObject.AddComponent<AudioSource>(), gameObject.AddComponent<AudioSource>() };
		// Each saved value is read with the current field as default and assigned through the
		// property, which both restores it and applies it to the sources; on first launch the
		// defaults 0.4, 0.3 and 1.0 are written back.
		volumeBGM = PlayerPrefs.GetFloat("kwt_bgm_volume", _volumeBGM);
		volumeSE = PlayerPrefs.GetFloat("kwt_se_volume", _volumeSE);
		volumeCharacterVoice = PlayerPrefs.GetFloat("kwt_voice_volume", _volumeCharacterVoice);
	}

	#region Load

	public delegate void OnLoadClipComplete(AudioClip audioClip);

	public void LoadBGM(BgmId bgmId, OnLoadClipComplete onComplete = null)
	{
		// Both 0 and None return early with a null clip, so callers waiting on onComplete are
		// still called.
		if (bgmId == 0 || bgmId == BgmId.None)
		{
			if (onComplete != null) onComplete(null);
			return;
		}
		LoadBGM(string.Format(_bgmSourceName, (int)bgmId), onComplete);
	}

	private void LoadBGM(string clipName, OnLoadClipComplete onComplete = null)
	{
		string path = "Sound/BGM/" + clipName;
		// Recorded before loading so the callback can tell whether another LoadBGM,
		// StopBGMInternal or a fade changed this name in the meantime.
		_loadingBGMClipName = clipName;
		LoadClip(clipName, path, (audioClip) =>
		{
			// A superseded load is unloaded, dropped from the cache, and reported as null.
			// Example: LoadBGM for "bgm_001" and then "bgm_002" before the first finishes; when
			// bgm_001 completes the name is "bgm_002", so bgm_001 is released.
			bool isLoadingCanceled = _loadingBGMClipName != clipName;
			if (isLoadingCanceled && _loadingItems.ContainsKey(clipName))
			{
				_loadingItems[clipName].Unload(true);
				_loadingItems.Remove(clipName);
			}
			if (onComplete != null) onComplete(isLoadingCanceled ? null : audioClip);
		});
	}

	public void LoadSE(SeId seId, int SubId)
	{
		// A sub id of 0 or below gives the plain name; se 5 with sub 2 gives "se_005_2".
		LoadSE(GetClipNameForSE((int)seId, SubId), null);
	}

	private void LoadSE(string clipName, OnLoadClipComplete onComplete = null)
	{
		string path = "Sound/SE/" + clipName;
		LoadClip(clipName, path, onComplete);
	}

	private void LoadJIN(string clipName, OnLoadClipComplete onComplete = null)
	{
		string path = "Sound/JIN/" + clipName;
		LoadClip(clipName, path, onComplete);
	}

	private void LoadVoice(string clipName, OnLoadClipComplete onComplete = null)
	{
		string path = "Sound/Voice/" + clipName;
		LoadClip(clipName, path, onComplete);
	}

	/// <summary>
	/// Creates a cache entry on the first request for a name. It then either starts the load
	/// coroutine, with onComplete chained through ContinueWith, or calls back at once when a result
	/// already exists.
	/// </summary>
	private void LoadClip(string clipName, string path, OnLoadClipComplete onComplete)
	{
		if (!_loadingItems.ContainsKey(clipName))
		{
			_loadingItems.Add(clipName, CommonLoadingItem<AudioClip>.FromResourcesPath(path));
		}
		var loadingItem = _loadingItems[clipName];
		if (loadingItem.Result == null)
		{
			StartCoroutine(loadingItem.Load().ContinueWith(() =>
			{
				if (onComplete != null) onComplete(loadingItem.Result);
			}));
		}
		else
		{
			if (onComplete != null) onComplete(loadingItem.Result);
		}
	}

	#endregion

	#region Play

	/// <summary>
	/// 指定されたIDのBGMを再生
	/// </summary>
	/// <param name="bgmId">Bgm identifier.</param>
	public void PlayBGM(BgmId bgmId)
	{
		PlayBGM((int)bgmId);
	}

	public void PlayBGM(int bgmId)
	{
		// An id of 0 changes nothing, while negative ids stop the current BGM.
		if (bgmId == 0) return;

		// 0以下のIdが渡された場合は停止処理を行う
		if (bgmId <= 0) { StopBGM(); return; }

		PlayBGM(string.Format(_bgmSourceName, bgmId));
	}

	public void PlayBGM(string clipName)
	{
		LoadBGM(clipName, PlayBgmInternal);
	}

	/// <summary>
	/// Registers a placeholder cache entry with an empty path so StopBGMInternal later finds the
	/// name instead of logging an error when this clip is stopped.
	/// </summary>
	public void PlayBGM(AudioClip audioClip)
	{
		string clipName = audioClip.name;
		if (!_loadingItems.ContainsKey(clipName))
		{
			_loadingItems.Add(clipName, CommonLoadingItem<AudioClip>.FromResourcesPath(string.Empty));
		}
		PlayBgmInternal(audioClip);
	}

	/// <summary>
	/// Null clips, such as a superseded load, are ignored, and a clip already playing on the
	/// primary source is left running.
	/// </summary>
	private void PlayBgmInternal(AudioClip audioClip)
	{
		if (audioClip == null)
			return;

		string clipName = audioClip.name;
		if (IsPlayingClip(_primaryBGMSource, clipName))
			return;

		// 停止中の _secondaryBGMSource に再生しようとしている audioClip が設定されている場合は Source を切り替えて再生します。
		if (IsCurrentClip(_secondaryBGMSource, clipName))
		{
			// After the swap the matching clip is primary, and the old primary, now secondary, is
			// stopped and its clip unloaded.
			SwapBGMSource();
			StopBGMInternal(_secondaryBGMSource);
		}
		else
		{
			// 現在再生中AudioClipと再生しようとしているAudioClipが異なる場合は開放してから切り替えて再生を行います。
			if (_primaryBGMSource.clip != null && _primaryBGMSource.clip.name != clipName)
			{
				// Swapping first puts the new clip on the idle source while the old track, now in
				// _secondaryBGMSource, is stopped and released.
				SwapBGMSource();
				_primaryBGMSource.clip = audioClip;
				StopBGMInternal(_secondaryBGMSource);
			}
			else if (_primaryBGMSource.clip == null)
			{
				_primaryBGMSource.clip = audioClip;
			}
		}
		// Reset to the stored volume because a fade may have left this source at 0.
		_primaryBGMSource.volume = volumeBGM;
		_primaryBGMSource.Play();
	}

	public void StopBGM()
	{
		StopBGMInternal(_primaryBGMSource);
	}

#region FadeOut

	public delegate void OnFadeComplete();

	/// <summary>
	/// _primaryBGMSourceの音量を調整しながら停止し、最後に_secondaryBGMSourceを停止してcallbackを呼びます。
	/// 使用し終わったらBreakStopFadeを呼び出し次の再生ができるようにしてください。
	/// </summary>
	/// <param name="duration">Duration.</param>
	/// <param name="callback">Callback.</param>
	public void StopFade(float duration, OnFadeComplete callback = null)
	{
		// Clearing the pending name makes any BGM load still in flight discard its clip when it
		// completes.
		_loadingBGMClipName = null;
		if (!_primaryBGMSource.isPlaying)
		{
			if (callback != null) callback();
			return;
		}
		_isFadingOut = true;
		StartCoroutine(CoStopFade(duration, callback));
	}

	private IEnumerator CoStopFade(float duration, OnFadeComplete callback)
	{
		// The swap moves the playing track into _secondaryBGMSource, where it fades;
		// StopBGMInternal on the new primary stops and unloads whatever clip was left there.
		SwapBGMSource();
		StopBGMInternal(_primaryBGMSource);
		// Volume falls linearly to zero over duration seconds; e.g. 0.4 over 2 seconds removes 0.2
		// per second.
		var perVolume = _secondaryBGMSource.volume / duration;
		while (_secondaryBGMSource.volume > 0 && _isFadingOut)
		{
			_secondaryBGMSource.volume -= perVolume * Time.deltaTime;
			yield return 0;
		}
		yield return 0;
		// Called while the flag is still set, so the faded source is stopped and its clip unloaded
		// before the callback runs.
		BreakStopFade();
		if (callback != null) callback();
	}

	/// <summary>
	/// フェードアウトを中断する
	/// _primaryBGMSourceはすでに停止している想定なので、
	/// _secondaryBGMSourceを停止して終了
	/// </summary>
	public void BreakStopFade()
	{
		// Does nothing once the flag is cleared, so a call after the fade coroutine has finished
		// has no effect.
		if (_isFadingOut)
		{
			_isFadingOut = false;
      StopBGMInternal(_secondaryBGMSource);
		}
    
	}

#endregion

#region FadeIn

  public void CancelNextBGM()
  {
    if (_coNextBGM != null)
    {
      StopCoroutine(_coNextBGM);
      _coNextBGM = null;
    }
  }

  /// <summary>
  /// Waits out the current track and then crossfades over 0.1 seconds; the handle lets
  /// CancelNextBGM abort the wait.
  /// </summary>
  public void NextBGM(BgmId bgmId)
  {
    _coNextBGM = StartCoroutine(CoNextBGM(bgmId));
  }

  private IEnumerator CoNextBGM(BgmId bgmId)
  {
		if (_primaryBGMSource.clip != null && _primaryBGMSource.isPlaying)
		{
			// Remaining time is clip length minus position; a 90 second clip at 60 seconds waits
			// 30 seconds.
			yield return new WaitForSeconds(_primaryBGMSource.clip.length - _primaryBGMSource.time);
		}
    
    Crossfade(bgmId, 0.1f);
    _coNextBGM = null;
  }

	public void Crossfade(BgmId bgmId, float duration, OnFadeComplete callback = null)
	{
		Crossfade((int)bgmId, duration, callback);
	}

	public void Crossfade(int bgmId, float duration, OnFadeComplete callback = null)
	{
		Crossfade(string.Format(_bgmSourceName, bgmId), duration, callback);
	}

	public void Crossfade(string clipName, float duration, OnFadeComplete callback = null)
	{
		// The requested track is already playing, so nothing changes and the callback runs at
		// once.
		if (IsPlayingClip(_primaryBGMSource, clipName))
		{
			if (callback != null) callback();
			return;
		}
		LoadBGM(clipName, (audioClip) =>
		{
			// Null arrives when the load was superseded or produced no clip; the callback still
			// runs so callers are not left waiting.
			if (audioClip != null)
			{
				_isCrossfading = true;
				StartCoroutine(CoCrossfade(audioClip, duration, callback));
			}
			else if (callback != null)
			{
				callback();
			}
		});
	}

	private IEnumerator CoCrossfade(AudioClip clip, float duration, OnFadeComplete callback)
	{
		// The new clip starts silent on the secondary source and rises to _volumeBGM while the
		// primary falls from its current level, both reaching their targets after about duration
		// seconds.
		_secondaryBGMSource.clip = clip;
		_secondaryBGMSource.volume = 0;
		_secondaryBGMSource.Play();
		var perVolumePrimary = _primaryBGMSource.volume / duration;
		var perVolumeSecondary = _volumeBGM / duration;
		// With _volumeBGM 0.4 and duration 2, the secondary gains 0.2 per second, so the loop ends
		// after about 2 seconds of frames.
		while (_secondaryBGMSource.volume < _volumeBGM && _isCrossfading)
		{
			_primaryBGMSource.volume -= perVolumePrimary * Time.deltaTime;
			_secondaryBGMSource.volume += perVolumeSecondary * Time.deltaTime;
			yield return 0;
		}
		yield return 0;
		// Stops and unloads the old track and swaps, so the new track becomes primary.
		BreakCrossFade();
		if (callback != null) callback();
	}

	/// <summary>
	/// クロスフェードを中断する
	/// </summary>
	/// <remarks>
	/// _primaryBGMSourceを停止して、_secondaryBGMSourceを_primaryBGMSourceとして
	/// 入れ替え、キャンセルされたAudioClipを開放して終了
	/// </remarks>
	public void BreakCrossFade()
	{
		// The pending BGM name is cleared even when no crossfade is running.
		_loadingBGMClipName = null;
		if (_isCrossfading)
		{
			_isCrossfading = false;
			// Volumes are set to their end values so an interrupted crossfade finishes at full
			// music volume.
			_primaryBGMSource.volume = 0;
			_secondaryBGMSource.volume = _volumeBGM;
			StopBGMInternal(_primaryBGMSource);
			SwapBGMSource();
		}
	}

	/// <summary>
	/// Only the references are exchanged; clips, playback and volumes stay on their AudioSource
	/// components.
	/// </summary>
	private void SwapBGMSource()
	{
		var swap = _primaryBGMSource;
		_primaryBGMSource = _secondaryBGMSource;
		_secondaryBGMSource = swap;
	}

#endregion

	public void PlayVoice(VoiceId voiceId, float pitch = 1f)
	{
		PlayVoice(string.Format(_voiceSourceName, (int)voiceId), pitch);
	}

	/// <summary>
	/// Voices share _primarySESource with SE and jingles, so the pitch set here stays until another
	/// play resets it.
	/// </summary>
	public void PlayVoice(string clipName, float pitch)
	{
		LoadVoice(clipName, (audioClip) =>
		{
			_primarySESource.pitch = pitch;
			_primarySESource.PlayOneShot(audioClip);
		});
	}

	private bool CheckPlaySE(string clipName)
	{
		// Starts a load when needed, then reports whether a result already exists; if it does not
		// exist yet, the caller skips playing.
		LoadSE(clipName);
		return IsLoadedClip(clipName);
	}

	private string GetClipNameForSE(int seId, int seIdSub)
	{
		return seIdSub <= 0 ? string.Format(_seSourceName, seId) : string.Format(_seSourceNameWithSub, seId, seIdSub);
	}

	public void PlaySE(SeId seId, int seIdSub = 0)
	{
		PlaySE((int)seId, seIdSub);
	}

	public void PlaySE(int seId, int seIdSub = 0)
	{
		if (seId <= 0) return;
		PlaySE(GetClipNameForSE(seId, seIdSub));
	}

	public void PlaySE(string clipName)
	{
		if (CheckPlaySE(clipName))
		{
			_primarySESource.pitch = 1f;
			_primarySESource.PlayOneShot(_loadingItems[clipName].Result);
		}
	}

	public void PlaySE(AudioClip clip)
	{
		if (clip != null)
		{
			_primarySESource.pitch = 1f;
			_primarySESource.PlayOneShot(clip);
		}
	}

	public void PlaySEByEffect(SeId seId, int seIdSub = 0, EffectSESourceIndex index = EffectSESourceIndex.Index1, float pitch = 1f)
	{
		PlaySEByEffect((int)seId, seIdSub, index, pitch);
	}

	public void PlaySEByEffect(int seId, int seIdSub = 0, EffectSESourceIndex index = EffectSESourceIndex.Index1, float pitch = 1f)
	{
		if (seId <= 0) return;
		PlaySEByEffect(GetClipNameForSE(seId, seIdSub), index, pitch);
	}

	public void PlaySEByEffect(string clipName, EffectSESourceIndex index = EffectSESourceIndex.Index1, float pitch = 1f)
	{
		if (CheckPlaySE(clipName))
		{
			// The enum value cast to int selects the effect source.
			var source = _effectSESources[(int)index];
			source.pitch = pitch;
			source.PlayOneShot(_loadingItems[clipName].Result);
		}
	}
	
	public void PlayLoopSE(SeId seId, int seIdSub = 0, float pitch = 1f)
	{
		PlayLoopSE((int)seId, seIdSub, pitch);
	}

	public void PlayLoopSE(int seId, int seIdSub = 0, float pitch = 1f)
	{
		if (seId <= 0) return;
		PlayLoopSE(GetClipNameForSE(seId, seIdSub), pitch);
	}

	public void PlayLoopSE(string clipName, float pitch = 1f)
	{
		if (CheckPlaySE(clipName))
		{
			// A fade-out in progress is cancelled and the volume restored before deciding whether
			// to restart the loop.
			if (_coStopFadeLoopSE != null)
			{
				StopCoroutine(_coStopFadeLoopSE);
				_coStopFadeLoopSE = null;
				_loopSESource.volume = volumeSE;
			}
			if (IsPlayingClip(_loopSESource, clipName))
			{
				return;
			}

			// クリップが違う場合は差し替える
			if (!IsCurrentClip(_loopSESource, clipName))
			{
				_loopSESource.clip = _loadingItems[clipName].Result;
			}
			_loopSESource.pitch = pitch;
			_loopSESource.volume = volumeSE;
			_loopSESource.Play();
		}
	}

	public void StopLoopSE()
	{
		_loopSESource.Stop();
	}
	
	/// <summary>
	/// Fades the loop source from volumeSE to 0 over duration seconds, then stops it.
	/// </summary>
	public void StopFadeLoopSE(float duration = 0.3f)
	{
		_coStopFadeLoopSE = StartCoroutine(CoStopFadeLoopSE(duration));
	}
	
	private IEnumerator CoStopFadeLoopSE(float duration = 0.3f)
	{
		_loopSESource.volume = volumeSE;
		// With volumeSE 0.3 and the default 0.3 seconds, the volume drops by 1.0 per second.
		var perVolume = volumeSE / duration;
		// PlayLoopSE stops this coroutine, so a loop started during it is not faded out and stopped.
		while (_loopSESource.volume > 0)
		{
			_loopSESource.volume -= perVolume * Time.deltaTime;
			yield return 0;
		}
		yield return 0;
		_loopSESource.Stop();
	}

	public void StartFadeLoopSE(SeId seId, int seIdSub = 0, float pitch = 1f, float duration = 0.3f)
	{
		// PlayLoopSE starts at full volume; the coroutine then drops it to 0 and raises it back to
		// volumeSE over duration.
		PlayLoopSE(seId, seIdSub, pitch);
		StartCoroutine(CoStartFadeLoopSE(duration));
	}

	private IEnumerator CoStartFadeLoopSE(float duration)
	{
		_loopSESource.volume = 0;
		var perVolume = volumeSE / duration;
		while (_loopSESource.volume < volumeSE)
		{
			_loopSESource.volume += perVolume * Time.deltaTime;
			yield return 0;
		}
		yield return 0;
		// Set exactly because the last step can overshoot volumeSE.
		_loopSESource.volume = volumeSE;
	}
	
	public void PlayJIN(JinId jinId)
	{
		PlayJIN((int)jinId);
	}
	
	public void PlayJIN(int jinId)
	{
		if (jinId <= 0) return;
		PlayJIN(string.Format(_jinSourceName, jinId));
	}
	
	public void PlayJIN(string clipName)
	{
		LoadJIN(clipName, (audioClip) =>
		{
			_primarySESource.pitch = 1f;
			_primarySESource.PlayOneShot(audioClip);
		});
	}

	// 再生中のSEを停止させる
	public void StopAllSE()
	{
		// Also cuts voices and jingles played through this source; the loop and effect sources
		// keep playing.
		_primarySESource.Stop();
	}

	/// <summary>
	/// Always clears the pending BGM name, even for a source with no clip. Otherwise it stops the
	/// source, detaches the clip, and removes its cache entry, logging an error if the name was
	/// never cached.
	/// </summary>
	private void StopBGMInternal(AudioSource audioSource)
	{
		_loadingBGMClipName = null;
		if (audioSource == null || audioSource.clip == null)
			return;

		audioSource.Stop();
		string clipName = audioSource.clip.name;
		audioSource.clip = null;
		if (_loadingItems.ContainsKey(clipName))
		{
			_loadingItems[clipName].Unload(true);
			_loadingItems.Remove(clipName);
		}
		else
		{
			Debug.LogError("AudioClip[" + clipName + "] not found");
		}
	}

	/// <summary>
	/// 使われていないBGMを開放する
	/// AudioClip.unloadAudioData()処理によってプチフリが起きることがあります
	/// </summary>
	public void UnloadUnusedBGMs()
	{
		// Keys are collected first and removed afterwards because a Dictionary cannot change while
		// its keys are enumerated. Only "bgm_" keys are candidates, and the pending BGM and any
		// clip on either source are kept.
		List<string> list = new List<string>();
		foreach (var key in _loadingItems.Keys)
		{
			if (key != _loadingBGMClipName && key.StartsWith("bgm_"))
			{
				if ((_primaryBGMSource.clip == null || _primaryBGMSource.clip.name != key) &&
					(_secondaryBGMSource.clip == null || _secondaryBGMSource.clip.name != key))
				{
					list.Add(key);
				}
			}
		}

		foreach (var key in list)
		{
			_loadingItems[key].Unload(true);
			_loadingItems.Remove(key);
		}
	}

	#endregion

#region CharacterVoice

	///------------------------------
	/// Sound/CHARACTER_VOICE
	///------------------------------
	private void LoadCharacterVoiceInternal(string clipName, OnLoadClipComplete onComplete = null)
	{
		string path = "Sound/CHARACTER_VOICE/" + clipName;
		StartCoroutine(_cacheController.CoLoad(clipName, path, onComplete));
	}

	public void PreLoadCharacterVoice(int voiceNumber)
	{
		string clipName = string.Format(_characterVoiceSourceName, voiceNumber);
		PreLoadCharacterVoice(clipName);
	}

	public void PreLoadCharacterVoice(string clipName)
	{
		LoadCharacterVoiceInternal(clipName);
	}

	public void UnloadCharacterVoice(int voiceNumber)
	{
		string clipName = string.Format(_characterVoiceSourceName, voiceNumber);
		UnloadCharacterVoice(clipName);
	}

	public void UnloadCharacterVoice(string clipName)
	{
		_cacheController.Unload(clipName);
	}

	public void PlayCharacterVoice(int voiceNumber)
	{
		string clipName = string.Format(_characterVoiceSourceName, voiceNumber);
		PlayCharacterVoice(clipName);
	}

	public void PlayCharacterVoice(string clipName)
	{
		PlayCharacterVoiceInternal(clipName);
	}

	private void PlayCharacterVoiceInternal(string clipName)
	{
		// Each play stamps the current time. A callback whose stamp no longer matches belongs to
		// an older request and releases its reference instead of playing, so only the latest of
		// rapid requests is heard.
		long ticks = DateTime.Now.Ticks;
		_lastPlayCharacterVoiceTicks = ticks;

		LoadCharacterVoiceInternal(clipName,
			(audioClip) =>
			{
				if (_lastPlayCharacterVoiceTicks != ticks || audioClip == null)
				{
					_cacheController.Unload(clipName);
					return;
				}

				// The previous clip's cache reference is released before the new clip is assigned.
				ClearPrimaryCharacterVoiceSource();
				_characterVoiceSource.clip = audioClip;
				_characterVoiceSource.volume = volumeCharacterVoice;
				_characterVoiceSource.Play();
			});
	}

	private void ClearPrimaryCharacterVoiceSource()
	{
		if(_characterVoiceSource.clip != null)
		{
			_characterVoiceSource.Stop();
			_cacheController.Unload(_characterVoiceSource.clip.name);
			_characterVoiceSource.clip = null;
		}
	}

	public void StopCharacterVoice()
	{
		// Zero matches no real request, so any pending voice load releases its clip when it
		// arrives.
		_lastPlayCharacterVoiceTicks = 0;
		ClearPrimaryCharacterVoiceSource();
	}

#endregion

	/// <summary>
	/// Reference-counts each key: every CoLoad adds one and every Unload removes one, and at zero
	/// the clip is unloaded and the entry forgotten.
	/// </summary>
	public class AudioClipCacheController
	{
		class UseLoadingItemData
		{
			public int count;
			public CommonLoadingItem<AudioClip> loadingItem;
			public bool isLoaded;
		}

		private Dictionary<string, UseLoadingItemData> _dictUseLoadingItemData = new Dictionary<string, UseLoadingItemData>();

		public IEnumerator CoLoad(string key, string resourcePath, OnLoadClipComplete onComplete = null)
		{
			CommonLoadingItem<AudioClip> loadingItem;

			// A later caller for the same key waits each frame until the first caller's load
			// finishes, then shares its result.
			if (_dictUseLoadingItemData.ContainsKey(key))
			{
				var data = _dictUseLoadingItemData[key];
				data.count++;

				while (!data.isLoaded)
				{
					yield return new WaitForEndOfFrame();
				}

				loadingItem = data.loadingItem;
			}
			else
			{
				var data = new UseLoadingItemData()
				{
					loadingItem = CommonLoadingItem<AudioClip>.FromResourcesPath(resourcePath),
					count = 1,
					isLoaded = false
				};
				_dictUseLoadingItemData[key] = data;
				loadingItem = data.loadingItem;
				yield return loadingItem.Load();
				data.isLoaded = true;
			}

			if (onComplete != null) onComplete(loadingItem.Result);
		}

		public void Unload(string key)
		{
			if (_dictUseLoadingItemData.ContainsKey(key))
			{
				var data = _dictUseLoadingItemData[key];
				data.count--;
				if(data.count <= 0)
				{
					data.loadingItem.Unload(true);
					// Set so that any coroutine still waiting on this entry leaves its wait loop.
					data.isLoaded = true;
					_dictUseLoadingItemData.Remove(key);
				}
			}
		}
	}

}
