/*
 * Shows one meteor brick on a 160-by-144 grid. SetUp binds an atlas and MeteorBrickData, and
 * UpdateSprite redraws its normal and fever part sets from the brick's type and hp. Damage lowers
 * hp and reports destruction, while Shake, Bound and Heat play hit feedback. StartFever and
 * EndFever flip a shared fever flag and, only for groups with an inverted meteor id, give the
 * brick a quarter turn with HOTween that swaps the normal parts for the fever parts; the direction
 * chosen at start is kept so the end turns back the same way. SetUp must run before x, y, Damage
 * or the fever calls, which read the brick data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Beltelio;
using Beltelio.Scene;
using Obtero;
using Obtero.Models.Data;
using Obtero.Common;

/// <summary>
/// 隕石アイテムスクリプト
/// </summary>
public class MeteorItem : BaseScript
{
//==========================================================================================
// MeteorItem: インスペクタ
//==========================================================================================
	[SerializeField]
	private Transform			_partsRoot;

	[SerializeField]
	private Transform			_normalPartsRoot;

	[SerializeField]
	private Transform			_feverPartsRoot;

	[SerializeField]
	private List<MeteorItemPart>	_normalParts;

	[SerializeField]
	private List<MeteorItemPart>	_feverParts;

	[SerializeField]
	private MotionObject		_motion;

	[SerializeField]
	private Animation			_bound;

	[SerializeField]
	private List<ColorObject>	_heats;

//==========================================================================================
// MeteorItem: メンバ変数
//==========================================================================================
    private UIAtlas				_itemAtlas				= null;
	/// <summary>
	/// Null until SetUp; x, y, Damage and the fever methods dereference it.
	/// </summary>
	private MeteorBrickData		_meteorBrickData		= null;
	private bool				_isInFever				= false;
	/// <summary>
	/// Direction of the current fever turn, picked randomly in CoStartFever and reused by EndFever
	/// and UpdateSprite; false until the first fever.
	/// </summary>
	private bool				isRightRotate;

//==========================================================================================
// MeteorItem: プロパティ
//==========================================================================================
	public static Vector3 Scale
	{
		// Grid cell size in UI units; the rotation code also swaps these two numbers for sprite
		// width and height.
		get { return (new Vector3(160f, 144f, 0f)); }
	}
	
	public static Vector3 PointToPosition(int x, int y)
	{
		var	scale	= MeteorItem.Scale;
		
		// E.g. grid point (2, 3) maps to (320, 432, 0).
		Vector3	position	= new Vector3(x * scale.x, y * scale.y, 0f);
		return (position);
	}

	public int x
	{
		set { _meteorBrickData.x = value; }
		get { return (_meteorBrickData.x); }
	}
	
	public int y
	{
		set { _meteorBrickData.y = value; }
		get { return (_meteorBrickData.y); }
	}
	
	public MeteorBrickData meteorBrickData
	{
		get { return (_meteorBrickData); }
	}
	
	public MeteorData.MeteorSubType GetMeteorSubType(bool isInFever)
	{
		return (meteorBrickData.GetMeteorSubType(isInFever));
	}
	
	public MeteorDrawnLotsData GetLotsData(bool isInFever)
	{
		return (meteorBrickData.GetLotsData(isInFever));
	}
	
	public bool isInFever
	{
		set
		{
			_isInFever = value;
		}
		get
		{
			// Fever applies only when the flag is set and the brick's group has an inverted meteor
			// id above zero; without brick or group data the raw flag is returned. E.g. after
			// StartFever on a group with invertedMeteorId 0, this stays false.
			if (this.meteorBrickData != null)
			{
				if (this.meteorBrickData.meteorGroupData != null)
				{
					return (_isInFever && this.meteorBrickData.meteorGroupData.invertedMeteorId > 0);
				}
			}

			return (_isInFever);
		}
	}

	public bool isDead {
		get;
		set;
	}

	public override void Format()
	{
	   // With no atlas, UpdateSprite skips the parts until SetUp binds a new one.
	   _itemAtlas	= null;
	   base.Format();
	}

    public override void Awake()
    {
        base.Awake();
        // as the prefab carried: the eyes' animation on each parts root
        _feverPartsRoot.gameObject.AddComponent<Animation>();
        _normalPartsRoot.gameObject.AddComponent<Animation>();
    }

    public override void Init()
    {
        base.Init();
		// Starts both part roots with open eyes, using the Animation components added in Awake.
		_feverPartsRoot.GetComponent<Animation>().Play("MeteorItemPartEyeOpen");
		_normalPartsRoot.GetComponent<Animation>().Play("MeteorItemPartEyeOpen");
    }

	public void SetUp(UIAtlas uiAtlas, MeteorBrickData meteorData, bool isInFever)
	{
        _itemAtlas			= uiAtlas;
		_meteorBrickData	= meteorData;
		
		// Clears shake offset and heat tint left from a previous use.
		_motion.transform.localPosition	= Vector3.zero;
		
		foreach (var heat in _heats)
		{
			heat.ChangeColor(Color.white, 0f);
		}

        // Set through the property before UpdateSprite so the redraw and the snapped rotation use
        // the new state.
        this.isInFever  = isInFever;

		UpdateSprite();
	}
	
	public bool Damage(int damage)
	{
		// E.g. hp 3 hit for 1 leaves 2 and returns false; a Bomb brick drops to 0 on any hit and
		// returns true. Sprites are redrawn before returning so the new hp shows.
		Shake();
		
		_meteorBrickData.hp	-= damage;
		
		if (GetMeteorSubType(isInFever) == MeteorData.MeteorSubType.Bomb)
		{
			_meteorBrickData.hp	= 0;
		}
		
		UpdateSprite();
	
		if (_meteorBrickData.hp <= 0)
		{
			return (true);
		}

		return (false);
	}
	
	public void UpdateSprite()
	{
		if (_meteorBrickData != null && _itemAtlas != null)
		{
			if (_meteorBrickData.hp > 0)
			{
				// Normal parts always use non-fever names; fever parts are refreshed only when the
				// group has an inverted id, since otherwise isInFever is never true and the fever
				// root stays hidden.
				_partsRoot.gameObject.SetActive(true);
				
				foreach (MeteorItemPart part in _normalParts)
				{
					part.UpdateSprite(_itemAtlas, _meteorBrickData, false);
				}
				
				MeteorGroupData		groupData	= this.meteorBrickData.meteorGroupData;
				
				if (groupData != null)
				{
					if (groupData.invertedMeteorId > 0)
					{
						foreach (MeteorItemPart part in _feverParts)
						{
							part.UpdateSprite(_itemAtlas, _meteorBrickData, true);
						}
					}
				}
			}
			else
			{
				// At zero or negative hp the whole part tree is hidden.
				_partsRoot.gameObject.SetActive(false);
			}
		}
		
		// Runs even without data or atlas: snaps rotation, scales and sizes to the final state for
		// the current fever flag, then shows the matching root.
		RotateMeteor(isRightRotate, isInFever);
		
		_normalPartsRoot.gameObject.SetActive(!isInFever);
		_feverPartsRoot.gameObject.SetActive(isInFever);
	}
	
	public void Shake()
	{
		// Position is zeroed both before and after, so each shake of strength 5 starts and ends
		// centered.
		_motion.transform.localPosition = Vector3.zero;

		_motion.Setup();
		_motion.Shake(5f, () => {
			_motion.transform.localPosition = Vector3.zero;
		});
	}
	
	public Coroutine Bound()
	{
		// Unity cannot start a coroutine on an inactive object, so null is returned; yielding on
		// null waits only one frame.
		if (isActiveAndEnabled && !isDestroiedObject)
		{
			_bound.transform.localPosition = Vector3.zero;
			_bound.Play();

			return (StartCoroutine(CoBound()));
		}

		return (null);
	}
	
	private IEnumerator CoBound()
	{
		while (_bound.isPlaying)
		{
			yield return 0;
		}
		// Recenters once the bound animation has finished.
		_bound.transform.localPosition = Vector3.zero;
	}
	
	public void Heat()
	{
		// Index 1 is the fever tint, index 0 the normal one; the colour turns red in 0.1 s and
		// back to white in 0.3 s.
		var	heat	= isInFever ? _heats[1] : _heats[0];
		
		heat.ChangeColor(Color.red, 0.1f, () =>
		{
			heat.ChangeColor(Color.white, 0.3f);
		});
	}

	public Coroutine StartFever()
	{
		// The flag is set for every brick, but the turn runs only when the group has an inverted
		// id; otherwise null is returned and the brick keeps its normal look.
		isInFever	= true;

		MeteorGroupData		groupData	= this.meteorBrickData.meteorGroupData;
		
		if (groupData != null)
		{
			if (groupData.invertedMeteorId > 0)
			{
				return (StartCoroutine(CoStartFever()));
			}
		}
		
		return (null);
	}
	
	public IEnumerator CoStartFever()
	{
		// Float Random.Range, so right and left are about equally likely.
		isRightRotate	= (UnityEngine.Random.Range(0f, 1f) < 0.5f);
		
		yield return (StartCoroutine(CoRotateMeteor(isRightRotate, true)));
	}

	public Coroutine EndFever()
	{
		isInFever	= false;

		MeteorGroupData		groupData	= this.meteorBrickData.meteorGroupData;
		
		if (groupData != null)
		{
			if (groupData.invertedMeteorId > 0)
			{
				return (StartCoroutine(CoEndFever()));
			}
		}
		
		return (null);
	}
	
	public IEnumerator CoEndFever()
	{
		// Reuses the direction from the last start, so the turn is undone rather than continued.
		yield return (StartCoroutine(CoRotateMeteor(isRightRotate, false)));
	}

	void RotateMeteor(bool isRight, bool isStart, bool isImmediate = true)
	{
		// Immediate mode writes every target value at once; the roots then show only the side for
		// the current flag.
		RotateMeteorInternal(isRight, isStart, isImmediate);
		
		_normalPartsRoot.gameObject.SetActive(!isInFever);
		_feverPartsRoot.gameObject.SetActive(isInFever);
	}
	
	private IEnumerator CoRotateMeteor(bool isRight, bool isStart, bool isImmediate = false)
	{
		List<Holoville.HOTween.Tweener>	tweeners	= RotateMeteorInternal(isRight, isStart, isImmediate);
		
		// In immediate mode the helpers return null, so the list holds nulls that must not be
		// waited on.
		if (!isImmediate)
		{
			// Waits on each tween in turn; all share MeteorConst.FeverRotate, so the total wait is
			// about one duration.
			foreach (var tweener in tweeners)
			{
				while (!tweener.isComplete)
				{
					yield return 0;
				}
			}
		}

		tweeners.Clear();
		
		_normalPartsRoot.gameObject.SetActive(!isInFever);
		_feverPartsRoot.gameObject.SetActive(isInFever);
	}
	
	private List<Tweener> RotateMeteorInternal(bool isRight, bool isStart, bool isImmediate)
	{
		// Both roots stay active during the turn so one side can shrink while the other grows;
		// callers hide the wrong one afterward.
		_normalPartsRoot.gameObject.SetActive(true);
		_feverPartsRoot.gameObject.SetActive(true);
		
		_feverPartsRoot.GetComponent<Animation>().Play("MeteorItemPartEyeOpen");
		_normalPartsRoot.GetComponent<Animation>().Play("MeteorItemPartEyeOpen");
		
		Vector3	localScale_P   = Vector3.one;
		Vector3	localScale_NF_0   = Vector3.one;
		Vector3	localScale_F_0    = Vector3.one;
		Vector3	localScale_F_1    = Vector3.one;

		// Start: normal parts go from scale 1 to zero height while fever parts grow from zero
		// width to 1. End reverses this: normal parts grow back from zero height and fever parts
		// shrink to zero width.
		if (isStart)
		{
			localScale_F_0		= new Vector3(0f, 1f, 1f);
			localScale_NF_0		= new Vector3(1f, 0f, 1f);
		}
		else
		{
			localScale_P		= new Vector3(1f, 0f, 1f);
			localScale_F_1		= new Vector3(0f, 1f, 1f);
		}
		
		List<Tweener>	tweeners	= new List<Tweener>();

		foreach (MeteorItemPart part in _normalParts)
		{
			tweeners.Add(TweenScale(part.transform, localScale_P, localScale_NF_0, isImmediate));
			// On start, normal sprites go from 160 wide by 144 high to 144 wide by 160 high; on
			// end they go back. This matches the quarter turn of _partsRoot.
			tweeners.Add(TweenHeight(part.sprite, isStart ? (int)Scale.y : (int)Scale.x, isStart ? (int)Scale.x : (int)Scale.y, isImmediate));
			tweeners.Add(TweenWidth(part.sprite, isStart ? (int)Scale.x : (int)Scale.y, isStart ? (int)Scale.y : (int)Scale.x, isImmediate));
		}

		foreach (MeteorItemPart part in _feverParts)
		{
			// Fever sprites are pivoted on the side matching the turn direction and start from the
			// root origin.
			part.sprite.pivot		= isRight ? UIWidget.Pivot.Right : UIWidget.Pivot.Left;
			part.transform.localPosition	= Vector3.zero;

			tweeners.Add(TweenScale(part.transform, localScale_F_0, localScale_F_1, isImmediate));
			tweeners.Add(TweenHeight(part.sprite, isStart ? (int)Scale.x : (int)Scale.y, isStart ? (int)Scale.y : (int)Scale.x, isImmediate));
			tweeners.Add(TweenWidth(part.sprite, isStart ? (int)Scale.y : (int)Scale.x, isStart ? (int)Scale.x : (int)Scale.y, isImmediate));
		}
		
		// The fever root is set to -90 degrees for a right turn and +90 for a left one, the
		// opposite sign of the _partsRoot turn below.
		_feverPartsRoot.transform.localEulerAngles	= isRight ? new Vector3(0f, 0f, -90f) : new Vector3(0f, 0f, 90f);

		// The fever root moves from y -73 to -80 on start and back on end.
		tweeners.Add(TweenPosition(_feverPartsRoot, isStart ? new Vector3(0, -73, 0) : new Vector3(0, -80, 0),
		                                            isStart ? new Vector3(0, -80, 0) : new Vector3(0, -73, 0), isImmediate));

		float	direction	= isRight ? 90f : -90f;

		// _partsRoot turns from 0 to +90 (right) or -90 (left) degrees on start, and back to 0 on
		// end.
		tweeners.Add(TweenRotate(_partsRoot, new Vector3(0f, 0f, isStart ? 0f : direction), new Vector3(0f, 0f, isStart ? direction : 0f), isImmediate));

		return (tweeners);
	}

	private Tweener TweenHeight(UISprite t, int from, int to, bool isImmediate = false)
	{
		// Every Tween helper either writes the target at once and returns null, or sets the start
		// value first so the tween always begins from a known state, then eases out cubically over
		// MeteorConst.FeverRotate.
		if (isImmediate)
		{
			t.height	= to;
			return (null);
		}
		
		t.height	= from;
		
		var	tweener	= HOTween.To(t, MeteorConst.FeverRotate, new TweenParms()
						.Prop("height", to)
						.Ease(EaseType.EaseOutCubic));

		return (tweener);
	}

	private Tweener TweenWidth(UISprite t, int from, int to, bool isImmediate = false)
	{
		if (isImmediate)
		{
			t.width		= to;
			return (null);
		}
		
		t.width		= from;
		
		var	tweener	= HOTween.To(t, MeteorConst.FeverRotate, new TweenParms()
						.Prop("width", to)
						.Ease(EaseType.EaseOutCubic));

		return (tweener);
	}

	private Tweener TweenPosition(Transform t, Vector3 from, Vector3 to, bool isImmediate = false)
	{
		if (isImmediate)
		{
			t.localPosition		= to;
			return (null);
		}
		
		t.transform.localPosition		= from;
		
		var	tweener	= HOTween.To(t, MeteorConst.FeverRotate, new TweenParms()
						.Prop("localPosition", to)
						.Ease(EaseType.EaseOutCubic));
		
		return (tweener);
	}

	private Tweener TweenScale(Transform t, Vector3 from, Vector3 to, bool isImmediate = false)
	{
		if (isImmediate)
		{
			t.localScale		= to;
			return (null);
		}
		
		t.transform.localScale		= from;
		
		var	tweener	= HOTween.To(t, MeteorConst.FeverRotate, new TweenParms()
						.Prop("localScale", to)
						.Ease(EaseType.EaseOutCubic));

		return (tweener);
	}

	private Tweener TweenRotate(Transform t, Vector3 from, Vector3 to, bool isImmediate = false)
	{
		if (isImmediate)
		{
			t.localEulerAngles	= to;
			return (null);
		}
		
		t.transform.localEulerAngles	= from;

		var	tweener	= HOTween.To(t, MeteorConst.FeverRotate, new TweenParms()
						.Prop("localEulerAngles", to)
						.Ease(EaseType.EaseOutCubic));

		return (tweener);
	}
	
	public void EyeAction()
	{
		// The clip plays only on roots currently shown; Init and RotateMeteorInternal reopen the
		// eyes.
		if (_feverPartsRoot.gameObject.activeSelf)
		{
			_feverPartsRoot.GetComponent<Animation>().Play("MeteorItemPartEyeClose");
		}
		
		if (_normalPartsRoot.gameObject.activeSelf)
		{
			_normalPartsRoot.GetComponent<Animation>().Play("MeteorItemPartEyeClose");
		}
	}
}
