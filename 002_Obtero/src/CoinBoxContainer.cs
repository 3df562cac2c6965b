/*
 * Drives the box sequence with an Animator. Show plays a clip whose events call Dropped and
 * DropComplete. Open sets the flash number images and plays a clip whose events start the coins
 * and shine (OpenCompleted) and later fade the box (HideBox); 0.3 s after that fade begins, the
 * flash number fades as well. Completed must be reached twice, once when the coin container
 * finishes and once when the flash number fade ends, before the completion callback runs and the
 * box deactivates.
 */
using UnityEngine;

public class CoinBoxContainer : BoxContainer
{
    public enum BoxType
    {
        Normal,
        Special,
    }

    public delegate void OnHitToIconDelegate();
    
    [SerializeField] Animator _animator;
    [SerializeField] PracticeFallContainerObject _coinContainer;
    [SerializeField] ParticleSystem _shine;
    [SerializeField] NumberImage _flashNumberImage;
    [SerializeField] NumberImage _flashLightNumberImage;
    [SerializeField] UISprite _boxTopLeft;
    [SerializeField] UISprite _boxTopRight;
    [SerializeField] UISprite _boxFrontLeft;
    [SerializeField] UISprite _boxFrontRight;
    [SerializeField] UISprite _rouletteFrame;
    [SerializeField] BoxType _boxType;

    Transform _target;
    int _completedCount;
    int _maxNumber;
    bool _isBand;
    
    OnHitToIconDelegate _hitToIconCallback;
    OnHideBoxCompleteDelegate _onHideBoxCompleteCallback;
    
    public override void Awake()
    {
        base.Awake();

        // as the prefab held: the box's Animator on its root, whose Show clip drops the box and starts the reel and whose Open clip lets the coins out and hides the box
        _animator = gameObject.AddComponent<Animator>();
        // The event times set the order: in Show, Dropped fires at 0.5 s and DropComplete at 0.7
        // s; in Open, OpenCompleted fires at 0.4 s and HideBox at 2.0 s.
        _animator.runtimeAnimatorController = new RuntimeAnimatorController(
            new AnimationClip { name = "Show", events = new[] { new AnimationEvent { time = 0.5f, functionName = "Dropped" }, new AnimationEvent { time = 0.7f, functionName = "DropComplete" } } },
            new AnimationClip { name = "Open", events = new[] { new AnimationEvent { time = 0.4f, functionName = "OpenCompleted" }, new AnimationEvent { time = 2.0f, functionName = "HideBox" } } });
    }

    public void Setup(Transform target, int[] numberList, int depth, bool isBand)
    {
        _target = target;
        // The parameter shadows the inherited property, so this. is needed to reach the setter
        // that offsets the widgets.
        this.depth = depth;
        
        // Copies before sorting so the caller's array keeps its order, and the largest value ends
        // last: {5, 20, 10} gives 20. An empty list throws here.
        var sortedNumbers = new int[numberList.Length];
        numberList.CopyTo(sortedNumbers, 0);
        System.Array.Sort(sortedNumbers);
        _maxNumber = sortedNumbers[numberList.Length - 1];
        _isBand = isBand;

        // Sprite names join the lower-cased box type, a part name and an optional band suffix:
        // Special with a band gives special_top_band, and Normal without one gives normal_front.
        var boxTypeName = _boxType.ToString().ToLower();
        var bandName = (_isBand ? "_band" : string.Empty);
        
        _rouletteFrame.spriteName = "frame" + bandName;
        _boxTopLeft.spriteName = boxTypeName + "_top" + bandName;
        _boxTopRight.spriteName = boxTypeName + "_top" + bandName;
        _boxFrontLeft.spriteName = boxTypeName + "_front" + bandName;
        _boxFrontRight.spriteName = boxTypeName + "_front" + bandName;
        
        _boxTopLeft.MakePixelPerfect();
        _boxTopRight.MakePixelPerfect();
        _boxFrontLeft.MakePixelPerfect();
        _boxFrontRight.MakePixelPerfect();
        
        // False keeps the reel still until DropComplete starts it.
        _rouletteNumber.Setup(numberList, false, _maxNumber);
    }

    protected override void ResetObject()
    {
        base.ResetObject();
        
        _coinContainer.gameObject.SetActive(false);
        _shine.gameObject.SetActive(false);
        // Clear removes particles left over from an earlier open.
        _shine.Clear();
    }

    public void Open(OnHideBoxCompleteDelegate hideBoxCompleteCallback, OnHitToIconDelegate hitToIconCallback, OnCompleteDelegate completeCallback, int number)
    {
        // Colours the flash number the way the reel colours its labels, so the largest value gets
        // the max colour.
        if (number == _maxNumber)
        {
            _flashNumberImage.color = RouletteNumber.maxColor;
        }
        else
        {
            _flashNumberImage.color = RouletteNumber.normalColor;
        }
        
        _flashNumberImage.SetNumber(number);
        _flashLightNumberImage.SetNumber(number);
        
        _hitToIconCallback = hitToIconCallback;
        _onHideBoxCompleteCallback = hideBoxCompleteCallback;
        // Completed has to be reached twice for each open, so the count restarts here.
        _completedCount = 0;
        
        // The one-argument call runs the base Open: it shows the flash number, resets the box,
        // plays the smoke and starts the scale tween.
        Open(completeCallback);

        _animator.Play("Open");
    }

    public override void Show(OnShowComplete onShowComplete)
    {
        base.Show(onShowComplete);

        _animator.Play("Show");
    }

    protected override void OpenCompleted()
    {
        base.OpenCompleted();
        
        _coinContainer.gameObject.SetActive(true);
        // The coin container calls HitToIcon on each hit and Completed when it finishes, which is
        // one of the two arrivals Completed waits for.
        _coinContainer.Play(_target, HitToIcon, Completed);
        
        _shine.gameObject.SetActive(true);
        _shine.Play();
    }

    void HitToIcon()
    {
        if (_hitToIconCallback != null)
        {
            _hitToIconCallback();
        }
    }

    public override void HideBox()
    {
        base.HideBox();
        
        if (_onHideBoxCompleteCallback != null)
        {
            // This callback fires as the fade starts, not when it ends.
            _onHideBoxCompleteCallback();
        }

        // Invoke finds RouletteHide by name after 0.3 s, once the 0.2 s fade has ended.
        Invoke("RouletteHide", 0.3f);
    }

    protected override void RouletteHide()
    {
        base.RouletteHide();
        
        // The end of the flash number's fade is the other arrival Completed waits for.
        _flashNumberColorObject.ChangeAlpha(0.0f, 0.2f, Completed);
        _flashNumberLightColorObject.ChangeAlpha(0.0f, 0.2f);
    }
    
    /// <summary>
    /// Runs the callback and deactivates only on the second call. At normal animator speed the
    /// flash fade ends about 2.5 s into Open (HideBox at 2.0 s, a 0.3 s delay and a 0.2 s fade);
    /// whichever comes second, that or the coin finish, ends the sequence.
    /// </summary>
    protected override void Completed()
    {
        _completedCount++;
        
        if (_completedCount < 2)
        {
            return;
        }
        
        if (_completeCallback != null)
        {
            _completeCallback();
        }
        
        base.Completed();
    }
}
