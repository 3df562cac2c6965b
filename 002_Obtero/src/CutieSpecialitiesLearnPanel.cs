/*
 * Plays the reveal of one or more learned or upgraded specialities for a cutie, one entry at a
 * time. Setup stores the data, hides every part of the panel and starts the first pass. Each pass
 * takes the head of the update list and runs a coroutine: it animates the background and the
 * speciality name, flashes, animates a copy of the matching slot item, then waits for the next
 * button. After the tap it updates the real slot, then either starts the next pass or plays the
 * closing animation, calls OnComplete and hides the root. The slot items are matched by the ids
 * SetupSpecialities gave them.
 */
using UnityEngine;
using System.Collections;
using DG.Tweening;
using Holoville.HOTween;
using System.Collections.Generic;
using Obtero.Models.Data;
using Obtero;
using static Obtero.Const;
using Obtero.Common;

public class CutieSpecialitiesLearnPanel : MonoBehaviour
{
	[SerializeField]
	private GameObject _root;

	[SerializeField]
	private Transform _specialityNameContainer;

	[SerializeField]
	private Transform _specialityNameEffect;

	[SerializeField]
	private UILabel _specialityName;

	[SerializeField]
	private UILabel _specialityNameShadow;

	[SerializeField]
	private Transform _specialityLearnContainer;

	[SerializeField]
	private CharacterPicture _cutiePicture;

	[SerializeField]
	private UILabel _cutieName;

	//吹き出し関連
	[SerializeField]
	private UILabel _cutieSerif;

	/// <summary>
	/// Start of the name panel, off to the left at the same height the first slide moves it to.
	/// </summary>
	private static readonly Vector3 _specialityNameInitPosition = new Vector3(-300f, -166f, 0f);
	/// <summary>
	/// Offset the cutie panel slides in from on the first pass and back out to on the last.
	/// </summary>
	private static readonly Vector3 _charaPanelInitPosition = new Vector3(300f, 0f, 0f);

	[SerializeField]
	private Button _nextButton;

	[SerializeField]
	private UISprite _tapToNext;

	[SerializeField]
	private Transform _charaContainer;

	[SerializeField]
	private Fukidashi _fukidashi;

	[SerializeField]
	private Transform _background;

	[SerializeField]
	private CutieFlash _flash;

	[SerializeField]
	private ColorObject _screen;

	[SerializeField]
	private CutieSpecialityItem[] _specialityItems;

	private Holoville.HOTween.Tweener _specialityNameTweener;
	private Holoville.HOTween.Tweener _backgroundTweener;

	private UserCutieLargeData _userCutie;
	private CutieData _cutie;
	private List<SpecialityUpdateInfoData> _updateInfos;
	private OnComplete _onComplete;

	private CutieSpecialityItem.OnTapButton _onTapSpeciality;

	/// <summary>
	/// Set when a pass starts waiting for the next button and cleared by OnTapToNext; the coroutine
	/// polls it every frame.
	/// </summary>
	private bool isWaitTap = false;

	private void Awake()
	{
		// The scene file wired the next button (kept when it is hidden).
		UIButtonMessage next = _nextButton.gameObject.AddComponent<UIButtonMessage>(); next.target = gameObject; next.functionName = "OnTapToNext";
		// The panel stays hidden until Setup shows it; the last pass hides it again.
		_root.gameObject.SetActive(false);
	}

	/// <summary>
	/// updateInfos is consumed in place, because each pass removes its head, so the caller's list
	/// shrinks as passes run. It must hold at least one entry, since the first pass reads index 0
	/// without a check.
	/// </summary>
	public void Setup(UserCutieLargeData userCutie, CutieData cutie, List<SpecialityUpdateInfoData> updateInfos, OnComplete onComplete)
	{
		_userCutie = userCutie;
		_cutie = cutie;
		_updateInfos = updateInfos;
		_onComplete = onComplete;

		_cutiePicture.SetUp(_userCutie.cutieId, CharacterPicture.Size.Large);
		_cutiePicture.expressionType = CharacterExpression.Joy;

		// キューティー名を設定する.
		_cutieName.text = _userCutie.master.name;

		// 次へボタンをオフにする
		_nextButton.gameObject.SetActive(false);

		// 特殊能力画面を表示して、アニメーションする
		_root.gameObject.SetActive(true);

		// 更新関数初期化
		// アニメーションエフェクト非表示
		_specialityNameEffect.gameObject.SetActive(false);

		// 更新する特殊技名パネル非表示
		_specialityNameContainer.gameObject.SetActive(false);

		// 習得した特殊能力パネル非表示
		_specialityLearnContainer.gameObject.SetActive(false);

		// キューティーパネル非表示
		_charaContainer.gameObject.SetActive(false);

		// 吹き出し非表示
		_fukidashi.gameObject.SetActive(false);

		// 吹き出しテキストクリア
		_fukidashi.text = string.Empty;

		// 特殊技名パネル非表示
		_specialityNameContainer.gameObject.SetActive(false);

		// スクリーン初期化
		_screen.gameObject.SetActive(false);

		// 特殊能力表示を更新する
		UpdateView(true);
	}

	/// <summary>
	/// The entry is removed before the coroutine starts, so the coroutine can use the remaining
	/// count to tell whether this is the last pass.
	/// </summary>
	private void UpdateView(bool isFirst)
	{
		SpecialityUpdateInfoData updateInfo = _updateInfos[0];
		_updateInfos.RemoveAt(0);

		StartCoroutine(CoUpdateViewInternal(updateInfo, isFirst));
	}

	/// <summary>
	/// Only the pass with isFirst fades the screen in and slides the cutie panel in; both stay
	/// shown through the later passes.
	/// </summary>
	private IEnumerator CoUpdateViewInternal(SpecialityUpdateInfoData updateInfo, bool isFirst)
	{
		// 初めて出現するスクリーンをフェードする
		if (isFirst)
		{
			_screen.gameObject.SetActive(true);
			_screen.alpha = 0f;
			_screen.ChangeAlpha(1f, 0.3f);
		}

		// 特殊技名を設定する
		SpecialityData master = MasterDataManager.GetCutieSpeciality(updateInfo.afterSpecialityId);
		_specialityName.text = _specialityNameShadow.text = master.GetName();

		// Count already excludes this pass's entry, so zero means this is the last one and the
		// prompt shows the back sprite.
		if (_updateInfos.Count > 0)
		{
			_tapToNext.spriteName = "tap_to_next";
		}
		else
		{
			_tapToNext.spriteName = "tap_to_back";
		}
		_tapToNext.MakePixelPerfect();

		// 次へボタン非表示
		_nextButton.gameObject.SetActive(false);

		// 背景Tween
		_background.localScale = new Vector3(1f, 0.1f, 1f);
		// Background grows from a tenth of its height to full over 0.3 s, but only 0.1 s is waited
		// before the name starts, so the two moves overlap.
		_backgroundTweener = Holoville.HOTween.HOTween.To(_background, 0.3f, new Holoville.HOTween.TweenParms()
			.Prop("localScale", Vector3.one)
			.Ease(EaseType.EaseOutBack)
		);

		// 背景アニメーション終了待ち
		yield return new WaitForSeconds(0.1f);

		// 特殊技名アニメーション
		_specialityNameContainer.gameObject.SetActive(true);
		_specialityNameContainer.localPosition = _specialityNameInitPosition;
		_specialityNameContainer.localScale = new Vector3(2.0f, 2.0f, 1.0f);

		// Target x is multiplied by the container's current scale of 2: a name 200 wide gives (298
		// - 200 * 0.9 / 2) * 2 = 416, at y -166.
		Vector3 specialityTargetPosition = new Vector3((298f - _specialityName.width * 0.9f / 2f) * _specialityNameContainer.localScale.x, -166f);
		_specialityNameTweener = Holoville.HOTween.HOTween.To(_specialityNameContainer, 0.4f, new Holoville.HOTween.TweenParms()
			.Prop("localPosition", specialityTargetPosition)
			.Ease(EaseType.EaseOutBack)
		);

		// Polling isComplete each frame holds the sequence until the slide has finished.
		while (!_specialityNameTweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}

		yield return new WaitForSeconds(0.1f);

		// Second move brings the container to the origin and back to scale 1 together.
		_specialityNameTweener = Holoville.HOTween.HOTween.To(_specialityNameContainer, 0.3f, new Holoville.HOTween.TweenParms()
			.Prop("localPosition", Vector3.zero)
			.Prop("localScale", Vector3.one)
			.Ease(EaseType.EaseInCubic)
		);

		while (!_specialityNameTweener.isComplete)
		{
			yield return new WaitForEndOfFrame();
		}

		// 特殊技名アニメーションの終わりにぴかーする
		Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.Specialities);
		_flash.Setup();
		_flash.Play();

		// 取得した特殊能力パネル表示
		_specialityLearnContainer.gameObject.SetActive(true);

		// Only the first pass slides the cutie panel in.
		if (isFirst)
		{
			yield return new WaitForSeconds(0.2f);

			// キューティーパネル表示
			_charaContainer.gameObject.SetActive(true);
			_charaContainer.localPosition = _charaPanelInitPosition;
			HOTween.To(_charaContainer, 0.3f, new TweenParms()
				.Prop("localPosition", Vector3.zero)
				.Ease(EaseType.EaseOutBack)
			);
		}

		// キューティーのセリフ表示
		if (_updateInfos.Count == 0)
		{
			// 吹き出し表示
			yield return new WaitForSeconds(0.1f);
			// The speech bubble appears on the last pass only.
			_fukidashi.gameObject.SetActive(true);
			yield return new WaitForEndOfFrame();
			// The line starts in the Show callback, so it only plays once the bubble has appeared;
			// the player's name is format argument 0.
			_fukidashi.Show(() =>
			{
				// 吹き出しの表示終わりでセリフ再生
				CutieSerifData cutieSerif = GetCutieMessage();
				// With no line for this cutie, the bubble stays empty and the Joy expression from
				// Setup remains.
				if (cutieSerif != null)
				{
					// 吹き出しを再生する
					float cutieSerifLength = _fukidashi.Play(string.Format(cutieSerif.serif, MyUserData.Instance.mainPlayer.name), _userCutie.master.name, 0.02f);
					// 専用スピーク処理を起動する
					_cutiePicture.Speak(cutieSerifLength);
					// 表情を変更する
					_cutiePicture.expressionType = cutieSerif.expression;
					_cutiePicture.activeCheek = cutieSerif.cheek;
				}
			});
		}

		// 演出用エフェクト表示
		_specialityNameEffect.gameObject.SetActive(true);

		// By now at least 0.9 s have passed since the background tween began and both name moves
		// reported complete, so killing them cuts no running move.
		if (_backgroundTweener != null)
		{
			_backgroundTweener.Kill();
		}
		if (_specialityNameTweener != null)
		{
			_specialityNameTweener.Kill();
		}

		yield return new WaitForSeconds(0.3f);

		// 追加された特性アイコンに飛んでくるアニメーション再生
		CutieSpecialityItem updateItem = null;
		CutieSpecialityItem animationItem = null;
		foreach (CutieSpecialityItem item in _specialityItems)
		{
			// A slot matches in one of two ways. If the update fills a new slot (no before id),
			// the first empty slot (id 0) matches. If it upgrades, the slot showing the before id
			// matches. With before id 5, the item showing 5 is picked. Only the first match is
			// used.
			if ((item.specialityId == 0 && !updateInfo.beforeSpecialityId.HasValue)
			    || (updateInfo.beforeSpecialityId.HasValue && item.specialityId == updateInfo.beforeSpecialityId.Value))
			{
				updateItem = item;
				// The animation runs on a copy laid over the slot with the same position, scale
				// and rotation, so the slot keeps its old look until the tap.
				animationItem = Beltelio.Util.ObjectUtil.CloneGameObject<CutieSpecialityItem>(item, _root.transform);
				animationItem.transform.position = item.transform.position;
				animationItem.transform.localScale = item.transform.localScale;
				animationItem.transform.localRotation = item.transform.localRotation;

				// Yielding the Coroutine from UpdateInfo waits until the copy's update animation
				// has stopped.
				yield return animationItem.UpdateInfo(updateInfo);

				break;
			}
		}

		// 次へボタン表示
		isWaitTap = true;
		_nextButton.gameObject.SetActive(true);

		// Spins each frame until OnTapToNext clears the flag.
		while (isWaitTap)
		{
			yield return 0;
		}

		// 特能能力表示を更新
		if (updateItem != null)
		{
			// The real slot switches to the new speciality and the copy is removed; if no slot
			// matched, both steps are skipped and the pass still goes on.
			updateItem.Setup(_userCutie, _cutie, updateInfo.afterSpecialityId, _onTapSpeciality);
		}

		if (animationItem != null)
		{
			GameObject.Destroy(animationItem.gameObject);
		}

		// A further entry starts a fresh coroutine and this one ends.
		if (_updateInfos.Count > 0)
		{
			// 残りあるなら引き続き特殊能力表示を更新
			UpdateView(false);
		}
		else
		{
			// wait stays true until the Hide callback has assigned the new background tweener;
			// without it the loop below would test the tweener killed earlier.
			bool wait = true;
			// 終わっているならTween戻す
			_fukidashi.Hide(() =>
			{
				// 吹き出し非表示
				_fukidashi.gameObject.SetActive(false);

				HOTween.To(_charaContainer, 0.3f, new TweenParms()
					.Prop("localPosition", _charaPanelInitPosition)
					.Ease(EaseType.EaseInBack)
					.OnComplete(() =>
					{
						_charaContainer.gameObject.SetActive(false);
					})
				);

				// The collapse starts after a 0.2 s delay; at its start the name and learn panels
				// hide and the screen fades out.
				_backgroundTweener = Holoville.HOTween.HOTween.To(_background, 0.3f, new Holoville.HOTween.TweenParms()
					.Prop("localScale", new Vector3(1f, 0.1f, 1f))
					.Ease(EaseType.EaseInBack)
					.Delay(0.2f)
					.OnStart(() =>
					{
						_specialityNameContainer.gameObject.SetActive(false);
						_specialityLearnContainer.gameObject.SetActive(false);

						// スクリーンフェードアウト
						_screen.ChangeAlpha(0f, 0.3f, () =>
						{
							_screen.gameObject.SetActive(false);
						});
					})
				);

				// Cleared only after the new tweener is assigned, so the loop below always waits
				// on it.
				wait = false;
			});

			// キューティーパネルのアニメーション終了まで待つ
			while (!_backgroundTweener.isComplete || wait)
			{
				yield return new WaitForEndOfFrame();
			}

			// アニメーション終了コールバック呼ぶ
			if (_onComplete != null)
			{
				_onComplete();
			}

			// Cleared so the callback runs at most once per Setup.
			_onComplete = null;

			_root.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Fills the slots in order from the cutie's speciality ids. Slots past the list, or every slot
	/// when the list is null, get 0 and show empty: with 2 ids and 4 slots, slots 2 and 3 are
	/// empty. The tap handler is kept for slots a later pass updates.
	/// </summary>
	public void SetupSpecialities(UserCutieLargeData userCutie, CutieData cutie, CutieSpecialityItem.OnTapButton onTapSpeciality)
	{
		_userCutie = userCutie;
		_onTapSpeciality = onTapSpeciality;

		int index = 0;
		foreach (CutieSpecialityItem item in _specialityItems)
		{
			if (_userCutie.specialityIds != null && index < _userCutie.specialityIds.Count)
			{
				item.Setup(_userCutie, cutie, _userCutie.specialityIds[index], _onTapSpeciality);
			}
			else
			{
				item.Setup(_userCutie, cutie, 0, _onTapSpeciality);
			}

			index++;
		}
	}

	// セリフ設定
	private CutieSerifData GetCutieMessage()
	{
        // A null result leaves the bubble without a line.
        return MyUserData.Instance.GetCutieSerifData("specialities_learn", _userCutie.cutieId);
	}

	// 説明文を見た
	private void OnTapToNext()
	{
		// Reached through the UIButtonMessage added in Awake; ends the wait in the running pass.
		isWaitTap = false;
	}

	// デリゲートメソッドの宣言
	public delegate void OnComplete();
}
