/*
 * Shows one speciality slot: either an empty look, or the speciality's name, a background chosen
 * by ability type and level stars. A tap reaches OnTapSpeciality, which calls the handler from
 * Setup only while a speciality is shown. UpdateInfo shows an overlay for the new speciality and
 * returns a coroutine that ends when the update animation stops, so a caller can yield on it.
 */
using UnityEngine;
using System.Collections;
using Obtero;
using Obtero.Models;
using Obtero.Models.Data;
using Obtero.Common;

public class CutieSpecialityItem : MonoBehaviour
{
	[SerializeField] private GameObject _emptyRoot;
	[SerializeField] private GameObject _fillRoot;
	[SerializeField] private SpacingLabel _specialityName;
	[SerializeField] private GameObject _updateRoot;
	[SerializeField] private SpacingLabel _updateName;
	[SerializeField] private Animation _animation;
	[SerializeField] private UISprite _bg;
	[SerializeField] private UISprite _updateBg;
	[SerializeField] private UISprite[] _stars;
	[SerializeField] private UISprite[] _updateStars;

	// デリゲート
	OnTapButton onTapButton;

	/// <summary>
	/// 表示しているキューティー情報を取得する
	/// </summary>
	public UserCutieLargeData userCutieData { get; private set; }

	/// <summary>
	/// 表示しているキューティー情報を取得する
	/// </summary>
	public CutieData cutie { get; private set; }

	/// <summary>
	/// 表示している特殊概念情報を取得する
	/// </summary>
	public int specialityId { get; private set; }

	void Awake()
	{
		// as the prefab wired: a tap on the item
		UIButtonMessage m = gameObject.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapSpeciality";
	}

	// セットアップ
	public void Setup(UserCutieLargeData userCutieData, CutieData cutie, int specialityId, OnTapButton onTapButton)
	{
		this.userCutieData = userCutieData;
		this.cutie = cutie;
		this.specialityId = specialityId;
		this.onTapButton = onTapButton;

		// Ids of 0 or below, and ids missing from master data, show the empty look.
		if (specialityId > 0)
		{
			// 表示する
			_emptyRoot.SetActive(false);
			_fillRoot.SetActive(true);

			// スペシャリティ情報
			SpecialityData speciality = MasterDataManager.GetCutieSpeciality(specialityId);
			if (speciality != null)
			{
				_specialityName.text = speciality.GetName();

				// The lower-cased ability type names the sprite, and both backgrounds get it so
				// the overlay matches the slot.
				_updateBg.spriteName = _bg.spriteName = "speciality_bg_" + speciality.cutieAbilityType.ToString().ToLower();
				_bg.MakePixelPerfect();
				_updateBg.MakePixelPerfect();

				SetupStars(_stars, speciality.level);
			}
			else
			{
				_emptyRoot.SetActive(true);
				_fillRoot.SetActive(false);
			}
		}
		else
		{
			_emptyRoot.SetActive(true);
			_fillRoot.SetActive(false);
		}

		// Always hides the overlay, so running Setup again clears a finished update.
		_updateRoot.SetActive(false);
	}

	private void SetupStars(UISprite[] stars, int level)
	{
		for (int index = 0; index < stars.Length; ++index)
		{
			// Shows the first level stars: level 3 with five stars shows three, and a level past
			// the array length shows all.
			stars[index].gameObject.SetActive(index < level);
		}
	}

	public Coroutine UpdateInfo(SpecialityUpdateInfoData info)
	{
		_updateRoot.gameObject.SetActive(true);

		SpecialityData speciality = MasterDataManager.GetCutieSpeciality(info.afterSpecialityId);
		_updateName.text = speciality.GetName();

		_updateBg.spriteName = "speciality_bg_" + speciality.cutieAbilityType.ToString().ToLower();
		_updateBg.MakePixelPerfect();

		SetupStars(_updateStars, speciality.level);

		return StartCoroutine(CoUpdateInfo(info));
	}

	private IEnumerator CoUpdateInfo(SpecialityUpdateInfoData info)
	{
		_animation.Play("CutieSpecialityItemUpdateAnimation");

		// One frame passes before isPlaying is first checked.
		yield return 0;

		while (_animation.isPlaying)
		{
			yield return 0;
		}
	}

	private void OnTapSpeciality()
	{
		// Empty slots ignore taps.
		if (_fillRoot.gameObject.activeSelf && onTapButton != null)
		{
			onTapButton(userCutieData, cutie, specialityId);
		}
	}

	// デリゲートメソッドの宣言
	public delegate void OnTapButton(UserCutieLargeData userCutieData, CutieData cutie, int specialityId);
}
