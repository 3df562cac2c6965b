/*
 * Base behaviour for an animated prize box with a number reel. Awake hides it; Show resets its
 * parts and stores a callback that Dropped later fires; DropComplete reveals and spins the reel;
 * Open swaps the reel for a flash number that pops to double size amid smoke; HideBox fades the
 * box; Completed deactivates it. Subclasses decide when Dropped, DropComplete, OpenCompleted,
 * RouletteHide and Completed run, and the two empty methods are hooks for them. The depth property
 * shifts every child NGUI widget by one shared offset.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;
using Holoville.HOTween;

public class BoxContainer : BaseScript
{
    public delegate void OnShowComplete();
    public delegate void OnCompleteDelegate();
    public delegate void OnHideBoxCompleteDelegate();
    
    [SerializeField] ColorObject _boxColorObject;
    [SerializeField] ColorObject _rouletteBgColorObject;
    [SerializeField] ColorObject _rouletteNumberColorObject;
    [SerializeField] protected RouletteNumber _rouletteNumber;

    [SerializeField] GameObject _flashNumberObject;
    [SerializeField] protected ColorObject _flashNumberColorObject;
    [SerializeField] protected ColorObject _flashNumberLightColorObject;
    [SerializeField] ParticleSystem _smokeExplosion;
    [SerializeField] ParticleSystem _smokeBound;
    
    OnShowComplete _onShowComplete;
    int _depth;

    protected OnHideBoxCompleteDelegate _hideBoxCallback;
    protected OnCompleteDelegate _completeCallback;

    UIWidget[] _widgets;
    int[] _widgetDepths;
    
	/// <summary>
	/// Each child widget gets its starting depth plus this offset: a widget at 3 becomes 13 for
	/// depth 10. Setting 20 later gives 23, not 33, because InitWidgets caches the starting values
	/// once.
	/// </summary>
	public int depth
	{
		get
		{
			return _depth;
		}
		set
		{
			_depth = value;
            InitWidgets();
            
			for (int i=0; i<_widgets.Length; i++)
			{
				var widget = _widgets[i];
				
				widget.depth = _widgetDepths[i] + _depth;
			}
		}
	}

    public int currentNumber
    {
        get
        {
            return _rouletteNumber.currentNumber;
        }
    }
    
    public override void Awake()
    {
        base.Awake();
        
        // The box stays inactive until Show or Open turns it on.
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Undoes what an earlier run left behind: the reel is hidden, the flash number's 2x scale from
    /// Open returns to 1, and every fade from HideBox or a subclass is restored to full alpha. The
    /// roulette background may be left unassigned.
    /// </summary>
    protected virtual void ResetObject()
    {
        gameObject.SetActive(true);

        _rouletteNumber.gameObject.SetActive(false);
        _flashNumberObject.transform.localScale = Vector3.one;
        _boxColorObject.alpha = 1.0f;
        _rouletteNumberColorObject.alpha = 1.0f;
        if (_rouletteBgColorObject != null)
        {
            _rouletteBgColorObject.alpha = 1.0f;
        }
        _flashNumberColorObject.alpha = 1.0f;
        _flashNumberLightColorObject.UpdateWidgets();
        _flashNumberLightColorObject.alpha = 1.0f;
    }

    public virtual void Show(OnShowComplete onShowComplete = null)
    {
        gameObject.SetActive(true);
        _onShowComplete = onShowComplete;
        // The flash number appears only once Open runs.
        _flashNumberObject.gameObject.SetActive(false);
        ResetObject();
    }

    protected virtual void Dropped()
    {
        _smokeBound.Play();

        // Fires the callback given to Show, which may be null.
        if (_onShowComplete != null)
        {
            _onShowComplete();
        }
    }
    
    protected virtual void DropComplete()
    {
        _rouletteNumber.gameObject.SetActive(true);
        _rouletteNumber.StartRoulette();
    }

    public virtual void Open(OnCompleteDelegate completeCallback)
    {
        _completeCallback = completeCallback;
        _flashNumberObject.gameObject.SetActive(true);
        // ResetObject runs after the flash number is shown and hides the reel, so the flash number
        // replaces it. It also sets the scale back to 1, so the tween below always grows from 1 to
        // 2 over 0.1 s.
        ResetObject();
        
        _smokeExplosion.Play();
        
        HOTween.To(_flashNumberObject.transform, 0.1f,
                   new TweenParms().Prop("localScale", new Vector3(2.0f, 2.0f, 2.0f)));
    }
    
    protected virtual void OpenCompleted()
    {
    }
    
    public virtual void HideBox()
    {
        // Fades the box, background and reel over 0.2 s; the flash number is left for a subclass
        // to fade.
        _boxColorObject.ChangeAlpha(0.0f, 0.2f);
        if (_rouletteBgColorObject != null)
        {
            _rouletteBgColorObject.ChangeAlpha(0.0f, 0.2f);
        }
        _rouletteNumberColorObject.ChangeAlpha(0.0f, 0.2f);
    }

    protected virtual void RouletteHide()
    {
    }
    
    protected virtual void Completed()
    {
        gameObject.SetActive(false);
    }
    
    /// <summary>
    /// Collects the widgets, inactive ones included, and their starting depths only on the first
    /// call; widgets added under the box afterwards get no offset.
    /// </summary>
    protected void InitWidgets()
    {
        if (_widgets == null)
        {
            _widgets = GetComponentsInChildren<UIWidget>(true);
            _widgetDepths = new int[_widgets.Length];
            for (int i=0; i<_widgets.Length; i++)
            {
                _widgetDepths[i] = _widgets[i].depth;
            }
        }
    }
}
