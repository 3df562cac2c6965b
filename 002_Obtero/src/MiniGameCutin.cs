/*
 * Fronts two cut-in panels, one for Excellent results and one shared by Good and Miss, and
 * forwards each call to the panel that matches a result type. Show stores the result type, and
 * ShowAdditionalBonusCutin later uses that stored type to pick a panel, so it must follow Show.
 * Calls that take no type argument pick whichever panel's object is active, testing the Good and
 * Miss panel first. Prefabs, minigame type and atlas are passed to both panels alike.
 */
using UnityEngine;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using Beltelio;
using Beltelio.Scene;

public class MiniGameCutin : BaseScript
{
	public enum ResultType
	{
		None,
		Miss,
		Good,
		Excellent
	}

	[SerializeField]
	private Transform					_goodAndMissContainer = null;
	[SerializeField]
	private Transform					_excellentContainer = null;
	[SerializeField]
	private NumberImage					_goodAndMissNumberImage = null;
	[SerializeField]
	private NumberImage					_excellentNumberImage = null;
	[SerializeField]
	private MiniGameCutinGoodAndMiss	_goodAndMiss = null;
	[SerializeField]
	private MiniGameCutinExcellent		_excellent = null;
	
	
	private int							_scoreNumber = 0;
	
	private Tweener						_numberTweener = null;
	
	/// <summary>
	/// Set by Show. It is still None before the first Show, and in that case
	/// ShowAdditionalBonusCutin returns null.
	/// </summary>
	private ResultType					_resultType = ResultType.None;
	
	/// <summary>
	/// Writes to the number image of whichever container is active, testing Good and Miss first;
	/// when neither is active, only the field changes.
	/// </summary>
	public int scoreNumber
	{
		set
		{
			_scoreNumber = value;
			if (_goodAndMissContainer.gameObject.activeSelf) {
				_goodAndMissNumberImage.SetNumber(_scoreNumber);
			}
			else if (_excellentContainer.gameObject.activeSelf) {
				_excellentNumberImage.SetNumber(_scoreNumber);
			}
		}
		get
		{
			return _scoreNumber;
		}
	}

	public void SetupRaidPrefabs(GameObject raidFaceMissPrefab, GameObject raidFaceGoodPrefab, GameObject raidFaceExcellentPrefab)
	{
		_goodAndMiss.raidFaceMissPrefab = raidFaceMissPrefab;
		_goodAndMiss.raidFaceGoodPrefab = raidFaceGoodPrefab;

		_excellent.raidFaceExcellentPrefab = raidFaceExcellentPrefab;
	}

	public void Setup(Obtero.Const.MinigameType minigameType)
	{
		_goodAndMiss.Setup(minigameType);
		_excellent.Setup(minigameType);
	}

	public void SetTextResultAtlas(UIAtlas atlas)
	{
		_excellent.SetTextResultAtlas(atlas);
		_goodAndMiss.SetTextResultAtlas(atlas);
	}

	public void Show(ResultType resultType, MiniGameAnimationController.ActionResultType actionResultType, int score, int additionalValue, float doubleValue, bool isChargePointUse, bool isShowText = true)
	{
		_resultType = resultType;
		
		// None matches no case, so nothing is shown, but the type is still stored.
		switch (_resultType)
		{
			case MiniGameCutin.ResultType.Excellent:
				_excellent.Show(resultType, actionResultType, score, additionalValue, doubleValue, isChargePointUse, isShowText);
				break;
			case MiniGameCutin.ResultType.Good:
			case MiniGameCutin.ResultType.Miss:
				_goodAndMiss.Show(resultType, actionResultType, score, additionalValue, doubleValue, isChargePointUse, isShowText);
				break;
		}
	}
	
	public Coroutine ShowAdditionalBonusCutin(Transform bonusTransform)
	{
		switch (_resultType)
		{
			case MiniGameCutin.ResultType.Excellent:
				return _excellent.ShowAdditional(bonusTransform);
			case MiniGameCutin.ResultType.Good:
			case MiniGameCutin.ResultType.Miss:
				return _goodAndMiss.ShowAdditional(bonusTransform);
		}
		return null;
	}
	
	/// <summary>
	/// Affects only the panel whose object is active, preferring Good and Miss.
	/// </summary>
	public void ChangeScore(int num)
	{
		if (_goodAndMiss.gameObject.activeSelf) {
			_goodAndMiss.ChangeScore(num);
		}
		else if (_excellent.gameObject.activeSelf) {
			_excellent.ChangeScore(num);						
		}
	}
	
	/// <summary>
	/// Only the Excellent panel has a hard mode icon, and its Hide turns the icon off again.
	/// </summary>
	public void ShowScoreHardModeIcon() {
		_excellent.ShowHardModeIcon();
	}
	
	public void Hide()
	{
		_goodAndMiss.Hide();
		_excellent.Hide();
	}

	/// <summary>
	/// None takes the default branch and reads from the Good and Miss panel.
	/// </summary>
	public Vector3 GetNumberPosition(ResultType resultType)
	{
		switch (resultType)
		{
		case ResultType.Excellent:
			return _excellent.GetNumberPosition();
		case ResultType.Miss:
		case ResultType.Good:
			return _goodAndMiss.GetNumberPosition();
		default:
			return _goodAndMiss.GetNumberPosition();
		}
	}

	/// <summary>
	/// Returns Vector3.zero when neither panel object is active.
	/// </summary>
	public Vector3 GetNumberPosition()
	{
		if (_goodAndMiss.gameObject.activeSelf)
		{
			return _goodAndMiss.GetNumberPosition();
		}
		if (_excellent.gameObject.activeSelf)
		{
			return _excellent.GetNumberPosition();
		}

		return Vector3.zero;
	}

	public Vector3 GetNumberScale(ResultType resultType)
	{
		switch (resultType)
		{
		case ResultType.Excellent:
			return _excellent.GetNumberScale();
		case ResultType.Miss:
		case ResultType.Good:
			return _goodAndMiss.GetNumberScale();
		default:
			return _goodAndMiss.GetNumberScale();
		}
	}

	/// <summary>
	/// Falls back to a neutral scale of one when no panel is active.
	/// </summary>
	public Vector3 GetNumberScale()
	{
		if (_goodAndMiss.gameObject.activeSelf)
		{
			return _goodAndMiss.GetNumberScale();
		}
		if (_excellent.gameObject.activeSelf)
		{
			return _excellent.GetNumberScale();
		}

		return Vector3.one;
	}

	/// <summary>
	/// A None type changes nothing here, and the same holds in SetScoreMarginAndScale.
	/// </summary>
	public void SetScorePosition(Vector3 position, ResultType resultType)
	{
		switch (resultType)
		{
			case MiniGameCutin.ResultType.Excellent:
			_excellent.SetScorePosition(position);
			break;
			case MiniGameCutin.ResultType.Good:
			case MiniGameCutin.ResultType.Miss:
			_goodAndMiss.SetScorePosition(position);
			break;
		}
	}
	
	public void SetScoreMarginAndScale(float marginY, float scale, ResultType resultType)
	{
		switch (resultType)
		{
			case MiniGameCutin.ResultType.Excellent:
			_excellent.SetScoreMarginAndScale(marginY, scale);
			break;
			case MiniGameCutin.ResultType.Good:
			case MiniGameCutin.ResultType.Miss:
			_goodAndMiss.SetScoreMarginAndScale(marginY, scale);
			break;
		}
	}
}
