using UnityEngine;
using Obtero.Models.Data;

/// <summary>
/// ミニゲームの会話のUIクラス.
/// </summary>
public class MiniGameTalkUIController : Beltelio.Scene.BaseScript
{
	/// <summary>
	/// 立ち絵コントロール（大）.
	/// </summary>
	[SerializeField]
	private TalkCharacter _charaLarge;

	/// <summary>
	/// 立ち絵コントロール（カットイン）.
	/// </summary>
	[SerializeField]
	private TalkCharacter _charaCutin;

	/// <summary>
	/// 現在の立ち絵.
	/// </summary>
	private TalkCharacter _currentChara;

	/// <summary>
	/// トーク終了時のコールバック.
	/// </summary>
	private TalkCharacter.ShowCompleteDelegate _showComplete;
          
	public void ShowCharacter(StorySerifLargeData storyData, bool isLarge = true, TalkCharacter.ShowCompleteDelegate callback = null)
	{
		// The callback is stored before the null check, so null data still fires it once.
		_showComplete = callback;
                
		if (storyData == null) {
			CompleteShowCharacter();
			return;
		}
                
		if (isLarge) {
			_currentChara = _charaLarge;
		} else {
			_currentChara = _charaCutin;
		}
		
		_currentChara.gameObject.SetActive(true);
		// CompleteShowCharacter clears the stored callback and then fires it, so it runs at most
		// once per ShowCharacter.
		_currentChara.Show(storyData.actualCharacterId, storyData.expression, storyData.cheek, CompleteShowCharacter);
	}

	public void HideCharacter(TalkCharacter.HideCompleteDelegate callback = null)
	{
		// With no character shown, the callback runs at once.
		if (_currentChara == null) {
			if (callback != null) {
				callback();
			}
			return;
		}

		TalkCharacter hidingChara = _currentChara;
		_currentChara.Hide(() => {
			if (_currentChara == hidingChara) {
				_currentChara = null;
			}
			if (callback != null) {
				callback();
			}

			// The hidden character is deactivated unless the callback showed it again. Null or
			// destroyed objects are not touched.
			if (_currentChara != hidingChara && hidingChara != null && !hidingChara.isDestroiedObject) {
				hidingChara.gameObject.SetActive(false);
			}
		});
	}
    
	public void CompleteShowCharacter()
	{
		if (_showComplete != null) {
			TalkCharacter.ShowCompleteDelegate complete = _showComplete;
			_showComplete = null;
			complete();
		}
	}

	public void SpeakCharacter(  StorySerifLargeData data
	                           , TalkCharacter.SpeakCompleteDelegate callback = null)
	{
		if (data == null) {
			if (callback != null) {
				callback();
			}
			return;
		}
        
		// A character must have been shown first, because _currentChara is dereferenced without a
		// check. The bubble is always brown.
		_currentChara.Speak(
			data.actualCharacterId,
			data.serif,
			data.characterName,
			data.expression,
			data.cheek,
			data.GetVoiceNumber(),
			false,
			callback,
			Fukidashi.FukidashiColor.Brown
		);
	}
}
