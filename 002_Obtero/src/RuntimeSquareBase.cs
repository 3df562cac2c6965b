/*
 * Gives runtime board squares their shared behaviour: copying position, depth and neighbours from
 * a layout square, computing draw depths and positions for one or two avatars, playing the change
 * effect, and running the talk tied to the square. SetUp must run before the other members, since
 * they read the controller, square data and callbacks it stores. OnEnter and OnLeave are empty
 * hooks, while OnPass and OnStop end by invoking the stored finished callbacks. PrepareTalk may
 * cache a story, which GetStory then returns once.
 */
using UnityEngine;
using System;

using Beltelio;
using static Obtero.Const;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;

public abstract class RuntimeSquareBase : SquareBase
{
    /// <summary>
    /// Offsets inside a square's band of ten solid depths; see GetFrontAvatarDepth for a worked
    /// value.
    /// </summary>
    protected const int _avatarDepthOffset = 9;
    protected const int _avatarBackDepthOffset = 2;
    /// <summary>
    /// Solid widget groups and avatars are drawn from 2000 up, above the flat range that starts at
    /// the 1000 sprite base.
    /// </summary>
    protected const int _minSolidWidgetDepth = 2000;

    /// <summary>
    /// Horizontal shift of each avatar from the square centre when two avatars share a square.
    /// </summary>
    const int _sideDeltaX = 34;

    [HideInInspector]
    public SquareData.SquareType squareType;

    [HideInInspector]
    public SquareData squareData;

    [SerializeField] protected UIWidget[] _flatWidgets        = new UIWidget[0];
    [SerializeField] protected UIWidgetGroup[] _solidWidgetGroups;

    protected PracticeController _practiceController;
    protected Action _onPassFinished;
    protected Action _onStopFinished;
    private StoryData _nextStory;
    public virtual UISprite icon { get { return null; } }

    public override int depth
    {
        get{ return base.depth; }
        // Each square owns ten depth slots. With depth 4, the base sets the square sprite to 1040,
        // flat widget i gets 1041 + i and solid group i gets 2040 + i. Flat widgets stay inside
        // their square's slots only for up to nine entries.
        set
        {
            base.depth = value;
            for (int i = 0; i < _flatWidgets.Length; i++)
            {
                _flatWidgets[i].depth = depth * 10 + i + 1 + _minSpriteDepth;
            }
            for (int i = 0; i < _solidWidgetGroups.Length; i++)
            {
                int widgetDepth = depth * 10 + i + _minSolidWidgetDepth;
                _solidWidgetGroups[i].SetDepth(widgetDepth);
            }
        }
    }

    public BaseAvatarAnimation.Direction previousDirection
    {
        // Direction from this square toward the previous square; nextDirection does the same
        // toward the next square.
        get { return GetDirectioin(this.transform.localPosition, previousSquarePosition); }
    }

    public BaseAvatarAnimation.Direction nextDirection
    {
        get { return GetDirectioin(this.transform.localPosition, nextSquarePosition); }
    }

    public virtual bool showPreviewDice { get { return false; } }

    public virtual bool alwayCallOnPass { get { return false; } }

    public virtual bool isForceStop { get { return false; } }

    public virtual bool ignoreCameraFix { get { return false; } }

    /// <summary>
    /// Copies placement from the layout square and stores the controller, index and callbacks. The
    /// depth assignment goes through the override above, so the widgets are re-layered too.
    /// </summary>
    public virtual void SetUp(
        PracticeController practiceController,
        int index,
        SquareBase square,
        SquareData squareData,
        Action onPassFinished,
        Action onStopFinished
        )
    {
        transform.localPosition = square.transform.localPosition;
        this.depth = square.depth;
        this.stairs = square.stairs;
        this.previousSquarePosition = square.previousSquarePosition;
        this.nextSquarePosition = square.nextSquarePosition;

        _practiceController = practiceController;
        this.squareData  = squareData;
        _squareIndex     = index;
        squareType       = squareData.type;
        _onPassFinished  = onPassFinished;
        _onStopFinished  = onStopFinished;
    }

    private BaseAvatarAnimation.Direction GetDirectioin(Vector3 vec1, Vector3 vec2)
    {
        // A larger target x means Right and a larger target y means Back, and ties fall to Left
        // and Front. For example, from (0,0), a target of (180,90) gives BackRight and (-180,-90)
        // gives FrontLeft.
        if (vec1.x < vec2.x)
        {
            if (vec1.y < vec2.y)
            {
                return BaseAvatarAnimation.Direction.BackRight;
            }
            else
            {
                return BaseAvatarAnimation.Direction.FrontRight;
            }
        }
        else
        {
            if (vec1.y < vec2.y)
            {
                return BaseAvatarAnimation.Direction.BackLeft;
            }
            else
            {
                return BaseAvatarAnimation.Direction.FrontLeft;
            }
        }
    }

    public void SetFlatWidgetsDisplay(bool display)
    {
        foreach (UIWidget widget in _flatWidgets)
        {
            widget.gameObject.SetActive(display);
        }
    }

    public void SetSolidWidgetsDisplay(bool display)
    {
        foreach (UIWidgetGroup widgetGroup in _solidWidgetGroups)
        {
            widgetGroup.gameObject.SetActive(display);
        }
    }

    public void ChangeSquare()
    {
        // The smoke pool is created on first use with two objects and grows when short; each
        // effect returns itself to the pool when it finishes playing.
        var prefab = _practiceController.cardSmokeAnimation.GetAnimationPrefab();
        if ( ! Singleton<PoolingManager>.Instance.IsPooling<ContinueSmoke>())
        {
            Singleton<PoolingManager>.Instance.AddPoolingObject<ContinueSmoke>((ContinueSmoke)prefab, 2, PoolingManager.ShortageBehaviour.Add, true);
        }
        ContinueSmoke smokeEffect = Singleton<PoolingManager>.Instance.GetPoolingObject<ContinueSmoke>();
        smokeEffect.transform.parent = transform;
        smokeEffect.transform.localScale = new Vector3(0.5f, 0.5f, 1);
        smokeEffect.transform.localPosition = Vector3.zero;

        int count = _solidWidgetGroups.Length;
        // Smoke sits one below the first solid group, or one above the square sprite when there
        // are no solid groups.
        int smokeDepth = (count > 0) ? _solidWidgetGroups[0].CurrentDepth - 1 : squareSprite.depth + 1;
        smokeEffect.depth = smokeDepth;
        smokeEffect.Play(() =>
        {
            Singleton<PoolingManager>.Instance.ReleasePoolingObject(smokeEffect);
        });

        // The SquareChange clip plays only on squares that carry an Animation component.
        if (this.GetComponent<Animation>() != null)
        {
            this.GetComponent<Animation>().Play("SquareChange");
        }
    }

    public virtual Vector3 GetCameraPosition(bool isStop)
    {
        return GetCenterPosition();
    }

    public virtual Vector3 GetAvatarPosition(bool isStop = false)
    {
        // With a second avatar, the main one moves to the right side and the left side is left for
        // the option avatar.
        bool twoAvatars = _practiceController.avatar.hasOptionAvatar;
        if (twoAvatars)
        {
            return GetAvatarPositionInSide(Side.Right);
        }
        else
        {
            return GetCenterPosition();
        }
    }

    public virtual Vector3 GetOptionAvatarPosition(bool isStop = false)
    {
        Vector3 pos = GetAvatarPositionInSide(Side.Left);
        // z rises by one; for depth 4 the option avatar gets z -13, against -14 at the centre.
        pos.z++;
        return pos;
    }

    public enum Side
    {
        Left,
        Right
    }

    protected Vector3 GetAvatarPositionInSide(Side side, bool isMainAvatar = false)
    {
        // Left subtracts and Right adds _sideDeltaX (34) to the centre's x; y and z are unchanged.
        int delta = (side == Side.Left) ? -_sideDeltaX : _sideDeltaX;
        Vector3 sideDelta = new Vector3(delta, 0, 0);
        return GetCenterPosition() + sideDelta;
    }

    protected Vector3 GetCenterPosition()
    {
        // z is derived from depth: depth 4 gives -14, so a higher depth gives a lower z.
        return new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, -(this.depth + 10));
    }

    public int GetAvatarDepth()
    {
        // The main avatar takes the front depth when the path continues right, and the option
        // avatar takes it when the path continues left; the other one takes the back depth.
        if (nextDirection == BaseAvatarAnimation.Direction.BackRight
         || nextDirection == BaseAvatarAnimation.Direction.FrontRight
            )
        {
            return GetFrontAvatarDepth();
        }
        else
        {
            return GetBackAvatarDepth();
        }
    }

    public virtual int GetOptionAvatarDepth()
    {
        if (nextDirection == BaseAvatarAnimation.Direction.BackLeft
        || nextDirection == BaseAvatarAnimation.Direction.FrontLeft
           )
        {
            return GetFrontAvatarDepth();
        }
        else
        {
            return GetBackAvatarDepth();
        }
    }

    public int GetFrontAvatarDepth()
    {
        // Example: depth 4 gives 40 + 9 + 2000 = 2049, and the back depth is 2047; both are above
        // solid groups 0 to 6 of the same square.
        return depth * 10 + _avatarDepthOffset + _minSolidWidgetDepth;
    }

    public int GetBackAvatarDepth()
    {
        return GetFrontAvatarDepth() - _avatarBackDepthOffset;
    }

    public virtual void OnEnter(bool isStop = false)
    {
    }

    public virtual void OnPass()
    {
        _onPassFinished();
    }

    public virtual void PrepareStop() {
    }

    public virtual void OnStop()
    {
        // Saves resume data, keeps the avatar still and plays the square's talk. TalkPlay gets no
        // completion callback, so _onStopFinished runs as soon as TalkPlay returns.
        PracticeService.New().SaveResumeData();
        _practiceController.StayAvatar();
        TalkPlay();
        _onStopFinished();
    }

    public virtual void OnLeave()
    {
    }

    protected void PrepareTalk()
    {
        if (MyUserData.Instance.IsInFirstTutorial())
        {
            // 初回チュートリアルではセリフを見落としやすいので操作案内は出さない
            return;
        }

        int mainAvatarId = _practiceController.playerAvatarId;
        // The story is cached so that the next GetStory call returns this same object instead of
        // reading it again.
        _nextStory = squareData.GetTypedAttrs<SquareAttrsBase>().GetStory();
        if (null != _nextStory)
        {
            // Starts from the player's own avatar and switches to the first speaker whose
            // character differs; the second condition stops later speakers from replacing that
            // choice.
            foreach (var serif in _nextStory.storySerifs)
            {
                // Any line standing on the right ends the method before the talker is shown, even
                // if a speaker was already picked.
                if (serif.standing == CharacterStanding.Right)
                {
                    return;
                }

                if (serif.actualCharacterId != mainAvatarId
                &&  mainAvatarId == _practiceController.playerAvatarId
                    )
                {
                    mainAvatarId = serif.actualCharacterId;
                }
            }
        }
        _practiceController.ShowTalker(mainAvatarId);
    }

    protected void TalkPlay(TalkBase.TalkCompleteDelegate onComplete = null, TalkBase.CompleteType completeType = TalkBase.CompleteType.None)
    {
        StoryData story = GetStory();
        TalkPlay(story, onComplete, completeType);
    }

    protected void TalkPlay(StoryData story, TalkBase.TalkCompleteDelegate onComplete = null, TalkBase.CompleteType completeType = TalkBase.CompleteType.None, TalkSceneBase.Background background = TalkSceneBase.Background.Default)
    {
        _practiceController.TalkPlay(story, onComplete, completeType, null, TalkSceneBase.CloseType.Auto, null, background);
    }

    protected void TalkPlay(TalkBase.TalkCompleteDelegate onComplete, TalkBase.CompleteType completeType, TalkBase.TalkCompleteDelegate onTalkComplete, TalkSceneBase.CloseType windowCloseType, PlayerMinimumData companionPlayer = null)
    {
        _practiceController.TalkPlay(GetStory(), onComplete, completeType, onTalkComplete, windowCloseType, companionPlayer);
    }

    protected StoryData GetStory()
    {
        // A story cached by PrepareTalk is handed out once and then cleared; after that the story
        // is read from the square attributes again.
        if (_nextStory != null)
        {
            StoryData story = _nextStory;
            _nextStory = null;
            return story;
        }
        else
        {
            return squareData.GetTypedAttrs<SquareAttrsBase>().GetStory();
        }
    }

    // UIWidget.depthはint型
    // デバイスによってはintの最大値より大きい値をセットするとsetするとマイナス扱いになってしまう
    // そのままでも表示には問題ないが、海のwidgetがA<B<B<Aの表示順になる問題が起きるためmaxで補正する
    protected void ConvertToMaxArray(int[] numbers)
    {
        // numbers must hold at least one entry, since numbers[0] is read before the loop. Example:
        // {3, 7, 5} becomes {7, 7, 7}.
        int count = numbers.Length;
        int max = numbers[0];
        for (int i = 1; i < count; ++i)
        {
            if (numbers[i] > max)
            {
                max = numbers[i];
            }
        }
        for (int j = 0; j < count; ++j)
        {
            numbers[j] = max;
        }
    }

    public virtual void SwitchAnimationState(bool isActivate)
    {
    }
}
