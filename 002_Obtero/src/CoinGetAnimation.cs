/*
 * Wraps a coin box container that Awake loads from Resources as a child, and forwards setup, show
 * and open calls and the current number to it.
 */
using UnityEngine;

/// <summary>
/// 報酬コインアニメーション
/// </summary>
public class CoinGetAnimation : BaseGameAnimation
{
	[SerializeField]
	CoinBoxContainer _coinBoxContainer;

	[SerializeField]
	private PracticeFallContainerObject _practiceFallContainer;

	[SerializeField]
	private PracticeFallObject.FallType _fallType;

	public override void Awake()
	{
		// as the scene file filled: the coin box with its frame, box sprites and reel
		_coinBoxContainer = NGUITools.AddChild( gameObject, Resources.Load<GameObject>( "CoinBoxContainer" ) ).GetComponent<CoinBoxContainer>();
		// The fall container takes the fall type that is set on this component.
		_practiceFallContainer.fallType = _fallType;
	}

	  public int currentNumber
	{
		get
		{
			return _coinBoxContainer.currentNumber;
		}
	}

	public void Setup(Transform coinTarget,int[] numberList,int depth=0,bool isBand=false)
	{
		_coinBoxContainer.Setup (coinTarget, numberList, depth, isBand);
	}

	public void Show(BoxContainer.OnShowComplete onComplete = null)
	{
		_coinBoxContainer.Show (onComplete);
	}

	public void Open(int number, BoxContainer.OnHideBoxCompleteDelegate hideBoxCallback, CoinBoxContainer.OnHitToIconDelegate hitToIconCallback, BoxContainer.OnCompleteDelegate completeCallback)
	{
		// The number is passed last, after the three callbacks, in the container's Open.
		_coinBoxContainer.Open( hideBoxCallback, hitToIconCallback, completeCallback, number );
	}
}
