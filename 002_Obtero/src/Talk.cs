/*
 * Plays a scripted dialogue with up to three standing portraits (left, right, center), built on
 * TalkBase's line list and callback handling. TalkPlay preloads the voices the lines use, then
 * starts a coroutine. The coroutine picks the first character id for each position, hides
 * portraits that will change, lays out speaker and hearer positions, and shows the new portraits
 * before handing control to TalkNext. Each later TalkNext call either finishes the current bubble
 * animation or advances one line, sliding the new speaker forward when the speaking position
 * changes. The flags _isPrepair, _isChangingCharacter and _isSpeaking hold TalkNext back while
 * tweens and bubbles run, and preloaded voices are unloaded on the next TalkPlay or on destroy.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Beltelio;
using static Obtero.Const;
using Obtero.Models.Data;

[RequireComponent(typeof(BoxCollider))]
public class Talk : TalkBase {
	#region SerializeField
	/// <summary>
	/// Used without null checks throughout; the same object may sit in more than one slot, which is
	/// why CoTalkPlay skips hiding right or center again when it is the left portrait.
	/// </summary>
	[SerializeField] public TalkCharacter left;
	[SerializeField] public TalkCharacter right;
	[SerializeField] public TalkCharacter center;
	#endregion

	#region private
	private bool _isPrepair;
	/// <summary>
	/// 会話の準備を行うかどうか
	/// 立ち絵の移動などを行っている間は、誰も立ち絵が動いていないため、
	/// speakingCharacterがnullであるが、喋っているとみなされる。
	/// </summary>
	public bool isPrepair { get { return _isPrepair; } protected set { _isPrepair = value; } }

	/// <summary>
	/// The portrait that spoke the previous line; TalkNext compares it with the new speaker to
	/// decide whether to play the position swap.
	/// </summary>
	private TalkCharacter _speakingCharacter;
	private List<TalkCharacter> _hearingCharacters;
	private bool _isChangingCharacter;
	/// <summary>
	/// Set true when a swap starts and cleared by the Speak completion callback, so presses in
	/// between cannot advance the talk.
	/// </summary>
	private bool _isSpeaking;
	/// <summary>
	/// Voice numbers preloaded for the current talk, kept so they can be unloaded later.
	/// </summary>
	private List<int> _preLoadVoiceList;

	/// <summary>
	/// 2人以上いるかどうか
	/// </summary>
	private bool _isAlone = true;
	#endregion

	#region override method
	public override void TalkPlay(StoryData story, TalkCompleteDelegate callback = null,
			CompleteType completeType = CompleteType.None, PlayerMinimumData companionPlayer = null) {
		base.TalkPlay(story, callback, completeType, companionPlayer);
		//会話内のボイスを読み込む
		var voiceSet = new List<int>();

		// Runs after base.TalkPlay has built _serifList; a voice number used by several lines is
		// added and preloaded once per line.
		foreach (var serif in _serifList) {
			if (serif.HasVoice()) {
				var voiceNum = serif.GetVoiceNumber();
				voiceSet.Add(voiceNum);
				Singleton<SoundManager>.Instance.PreLoadCharacterVoice(voiceNum);
			}
		}
		// The previous talk's list is released before this talk's list replaces the field, so
		// those voices are not lost track of.
		ReleasePreLoadVoice();
		_preLoadVoiceList = voiceSet;

		StartCoroutine(CoTalkPlay());
	}

	/// <summary>
	/// 会話開始
	/// </summary>
	private IEnumerator CoTalkPlay() {
		isPrepair = true;
		_speakingCharacter = null;
		_hearingCharacters = new List<TalkCharacter>();

		var leftId = 0;
		var rightId = 0;
		var centerId = 0;

		// Takes the first character id seen at each position, with zero meaning the position stays
		// empty, and stops early once all three are set; for example, lines Left(3), Right(7),
		// Left(5) give leftId 3, rightId 7 and centerId 0.
		foreach (var serif in _serifList) {
			switch (serif.standing) {
				case CharacterStanding.Left:
					if (leftId == 0) leftId = serif.actualCharacterId;
					break;
				case CharacterStanding.Right:
					if (rightId == 0) rightId = serif.actualCharacterId;
					break;
				case CharacterStanding.Center:
					if (centerId == 0) centerId = serif.actualCharacterId;
					break;
			}

			if (leftId != 0 && rightId != 0 && centerId != 0) break;
		}

		//もし表示する位置に表示されていた場合は、退場させない
		if (leftId == 0 || leftId != left.characterId) {
			left.Hide();
		}
		if (rightId == 0 || rightId != right.characterId) {
			if(right != left) right.Hide();
		}
		if (centerId == 0 || centerId != center.characterId) {
			if(center != left) center.Hide();
		}
		// Gives the hide animations 0.3 seconds before positions are reset.
		yield return new WaitForSeconds(0.3f);

		left.transform.localPosition = left.speakingPosition;
		right.transform.localPosition = right.speakingPosition;
		center.transform.localPosition = center.speakingPosition;

		//最初から最後まで一人しかキャラが出てこない場合は、誰も話を聞かないので、メインに持ってくる
		if ((leftId != 0 ? 1 : 0) + (rightId != 0 ? 1 : 0) + (centerId != 0 ? 1 : 0) >= 2) {
			// With two or more positions in use, the first line's speaker keeps its speaking
			// position and the others move to hearing positions, Center or any other value
			// counting as center; for example, left 3, right 7 and a first line on Left send right
			// and center to hearing.
			_isAlone = false;
			switch (_serifList.First().standing) {
				case CharacterStanding.Left:
					right.transform.localPosition = right.hearingPosition;
					center.transform.localPosition = center.hearingPosition;
					break;
				case CharacterStanding.Right:
					left.transform.localPosition = left.hearingPosition;
					center.transform.localPosition = center.hearingPosition;
					break;
				default:
					right.transform.localPosition = right.hearingPosition;
					left.transform.localPosition = left.hearingPosition;
					break;
			}
		} else {
			_isAlone = true;
		}

		#region Show
		// Portraits appear in left, right, center order, 0.2 seconds apart.
		if (leftId != 0) {
			left.Show(leftId);
			yield return new WaitForSeconds(0.2f);
		}
		if (rightId != 0) {
			right.Show(rightId);
			yield return new WaitForSeconds(0.2f);
		}
		if (centerId != 0) {
			center.Show(centerId);
			yield return new WaitForSeconds(0.2f);
		}
		#endregion
		// Talking starts only now, so presses during preparation are ignored and this first
		// TalkNext plays the first line at once.
		isPrepair = false;
		isTalking = true;
		TalkNext();
	}

	public override void TalkNext() {
		// Returns before CoTalkPlay finishes, since isTalking is still false, and while a swap
		// tween is still moving the speaker.
		if (!isTalking || _isChangingCharacter) {
			return;
		}

		//次のセリフ
		if (_speakingCharacter != null && _speakingCharacter.isSpeaking) {
			// A press while the bubble is still animating completes it instead of advancing, so
			// one press finishes the text and the next moves on.
			_speakingCharacter.CompleteSpeaking();
			return;
		}

		//吹き出しのアニメーション中は終了
		if (_isSpeaking) {
			// Drops presses between the start of a swap and the end of the delayed Speak.
			return;
		}

		var data = GetNextSerif();

		if (data == null) {
			TalkComplete();
			return;
		}

		// For the final line with CompleteType.None, the talk ends when that line finishes,
		// without waiting for another press.
		var isComplete = isLast && _completeType == CompleteType.None;
		var beforeSpeakingCharacter = _speakingCharacter;

		_hearingCharacters.Clear();

		// Center and any other standing value make the center portrait speak.
		switch (data.standing) {
			case CharacterStanding.Left:
				_speakingCharacter = left;
				_hearingCharacters.Add(right);
				_hearingCharacters.Add(center);
				break;
			case CharacterStanding.Right:
				_speakingCharacter = right;
				_hearingCharacters.Add(left);
				_hearingCharacters.Add(center);
				break;
			default:
				_speakingCharacter = center;
				_hearingCharacters.Add(right);
				_hearingCharacters.Add(left);
				break;
		}

		//ボイスを止める
		Singleton<SoundManager>.Instance.StopCharacterVoice();

		//もし、二人以上おり、明示的に話してるキャラが変わった場合は、位置を入れ替える。
		if (!_isAlone && _speakingCharacter != beforeSpeakingCharacter) {
			// Only with several portraits and a new speaker: the speaker slides to its speaking
			// position in 0.1 seconds and speaks in OnComplete while the hearers slide back at the
			// same time, and _isChangingCharacter makes TalkNext return until then.
			_isSpeaking = true;
			_isChangingCharacter = true;
			HOTween.To(_speakingCharacter.transform, 0.1f,
					new TweenParms().Prop("localPosition", _speakingCharacter.speakingPosition).Ease(EaseType.Linear).OnComplete(() => {
						_isChangingCharacter = false;
						Speak(data, isComplete);
					})
			);
			foreach (var hearingCharacter in _hearingCharacters) {
				if (hearingCharacter != _speakingCharacter) {
					HOTween.To(hearingCharacter.transform, 0.1f,
							new TweenParms().Prop("localPosition", hearingCharacter.hearingPosition).Ease(EaseType.Linear));
				}
			}
		} else {
			Speak(data, isComplete);
		}

		//聞き手の吹き出しを消す
		foreach (var hearingCharacter in _hearingCharacters) {
			if (hearingCharacter != _speakingCharacter) hearingCharacter.StopSpeaking();
		}

		//会話終了
		if (isComplete) {
			// Turning isTalking off also disables the collider, so no further presses reach this
			// talk.
			isTalking = false;
		} else if (string.IsNullOrEmpty(data.serif)) {
			// A line with empty text is skipped by calling TalkNext again, which passes through
			// the same checks at its top, so during a swap that call returns without advancing.
			TalkNext();
		}
	}

	private void Speak(StorySerifLargeData data, bool isComplete) {
		// Cutie characters get bubble color value 1 and every other type gets 0.
		var fukiColor = (Fukidashi.FukidashiColor)(data.characterType == CharacterType.Cutie ? 1 : 0);

		_speakingCharacter.Speak(
				data.actualCharacterId,
				data.serif,
				data.characterName,
				data.expression,
				data.cheek,
				data.GetVoiceNumber(),
				!isLast || _completeType != CompleteType.None, () => {
					// Ends the talk after the final line and clears _isSpeaking so later presses
					// can advance.
					if (isComplete) TalkComplete();
					_isSpeaking = false;
				},
				fukiColor
		);
	}

	protected override void TalkComplete() {
		isTalking = false;

		// Hide fades out all portraits, HideFukidashi clears only the bubbles, and None or Tap
		// leave the screen as it is before the callback runs.
		switch (_completeType) {
			case CompleteType.Hide:
				//全員消える
				Hide();
				break;
			case CompleteType.HideFukidashi:
				//吹き出しを消すだけ
				StopSpeaking();
				break;
			default:
				break;
		}
		
		if (_callback != null) {
			var callback = _callback;
			_callback = null;
			callback();
		}
	}

	/// <summary>
	/// 対象キャラの吹き出しを消します。
	/// </summary>
	public void StopSpeaking() {
		// Only portraits that currently have a picture are touched.
		if (right.existCharacterPicture) right.StopSpeaking();
		if (left.existCharacterPicture) left.StopSpeaking();
		if (center.existCharacterPicture) center.StopSpeaking();
	}

	/// <summary>
	/// キャラクターが非表示になる
	/// </summary>
	public override void Hide(TalkCompleteDelegate callback = null) {
		// An inactive object cannot run coroutines, so the callback is invoked directly instead.
		if (gameObject.activeInHierarchy) StartCoroutine(CoHide(callback));
		else if (callback != null) callback();
	}

	/// <summary>
	/// キャラクターが非表示になる
	/// </summary>
	private IEnumerator CoHide(TalkCompleteDelegate callback = null) {
		// waitCount counts hides still running, and each portrait's hide callback lowers it;
		// portraits start hiding 0.2 seconds apart, and the caller's callback waits until every
		// one has reported done.
		var waitCount = 0;
		if (right.existCharacterPicture) {
			waitCount++; right.Hide(() => { waitCount--; });
			yield return new WaitForSeconds(0.2f);
		}
		if (left.existCharacterPicture) {
			waitCount++; left.Hide(() => { waitCount--; });
			yield return new WaitForSeconds(0.2f);
		}
		if (center.existCharacterPicture) {
			waitCount++; center.Hide(() => { waitCount--; });
			yield return new WaitForSeconds(0.2f);
		}
		if (callback != null) {
			while (waitCount > 0) yield return null;

			callback();
		}
	}

	/// <summary>
	/// 会話開始前にロードしたボイスを解放します。
	/// </summary>
	private void ReleasePreLoadVoice() {
		if (_preLoadVoiceList != null) {
			foreach (var voiceNum in _preLoadVoiceList) {
				Singleton<SoundManager>.Instance.UnloadCharacterVoice(voiceNum);
			}
			// Clearing the list makes a later call do nothing, so Release and OnDestroy together
			// never unload the same voices twice.
			_preLoadVoiceList = null;
		}
	}

	public void Release() {
		ReleasePreLoadVoice();
	}

	public override void OnDestroy() {
		// Voices are unloaded before base cleanup runs.
		Release();
		base.OnDestroy();
	}
	#endregion
}
