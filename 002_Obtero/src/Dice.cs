/*
 * Die that the player taps to throw. SetUp stores three callbacks, and Ready arms the die with its
 * result. A press or Roll plays the throw animation and waits for it to end. It then shows the
 * face for the result and fires the jump-finished callback; half a second later it resets the die
 * and fires the rolled callback. While the die is armed, a looping roll sound plays, started and
 * stopped by the isReady setter. Pause and Resume save and restore the armed state, the shadow and
 * the sprite animation.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Obtero.Models;
using Holoville.HOTween;


// The die carried the BoxCollider that takes its press and the Animation of its throw.
[RequireComponent(typeof(BoxCollider), typeof(Animation))]
public class Dice : MonoBehaviour 
{
    #region delegates

    public delegate void OnRollStart();

    public delegate void OnJumpFinish();

    public delegate void OnRolled();

    #endregion

    #region fields

    [SerializeField]
    UISprite sprite;

    [SerializeField]
    UISpriteAnimation spriteAnimation;

    [SerializeField]
    UISprite shadow;
    [SerializeField]
    GameObject spriteContainer;

    [SerializeField]
    MotionObject _bgMotion;

    bool _isReady;
    protected int _dots;

    /// <summary>
    /// The sprite container's position, captured on each roll and restored by Reset.
    /// </summary>
    Vector3 defaultPosition;
    bool _canTap = true;

    protected OnRollStart _onRollStart;
    protected OnJumpFinish _onJumpFinish;
    protected OnRolled _onRolled;

    PauseInfo pauseInfo;

    #endregion

    #region properties

    protected virtual string diceAnimationName
    {
        get { return "Dice"; }
    }

    public bool isReady
    {
        get { return _isReady; }
        private set
        {
            // The loop sound changes only on a real transition: true to false stops it, false to
            // true starts it, and setting the same value again does nothing.
            if (_isReady)
            {
                if (!value)
                    Beltelio.Singleton<SoundManager>.Instance.StopLoopSE();
            }
            else
            {
                if (value)
                    Beltelio.Singleton<SoundManager>.Instance.PlayLoopSE(SeId.RollDice);
            }
            _isReady = value;
        }
    }

    // スポットライトの対象
    public Transform spotlightTarget
    {
        get { return sprite.transform; }
    }

    #endregion

    #region public methods

    public void SetUp(OnRollStart onRollStart, OnJumpFinish onJumpFinish, OnRolled onRolled)
    {
        isReady = false;
        _onRollStart = onRollStart;
        _onJumpFinish = onJumpFinish;
        _onRolled = onRolled;

    }

    public void Reset()
    {
        spriteContainer.transform.localPosition = defaultPosition;
        isReady = false;
        gameObject.SetActive(true);
        spriteAnimation.enabled = false;
        sprite.gameObject.SetActive(true);
        shadow.gameObject.SetActive(false);
    }

    /// <summary>
    /// The result is given before the throw; the die only shows it once the throw animation ends.
    /// </summary>
    public virtual void Ready(int dots)
    {
        CanTap(true);
        this.isReady = true;
        shadow.gameObject.SetActive(false);
        spriteAnimation.enabled = true;
        _dots = dots;
    }

    public void CanTap(bool canTap)
    {
        _canTap = canTap;
    }

    public void OnPress(bool isPress)
    {
        // Only a press-down counts, and only while taps are allowed; Roll then does nothing unless
        // the die is armed.
        if (isPress && _canTap)
        {
            Roll(_dots);
        }
    }

    public void Roll(int dots)
    {
        // An unarmed die ignores the roll, so a second press during a throw cannot restart it.
        if (!isReady)
            return;
        // Disarming first stops the loop sound and blocks repeat rolls; any saved pause state is
        // dropped too.
        this.isReady = false;
        pauseInfo = null;
        _dots = dots;
        if (_onRollStart != null)
        {
            _onRollStart();
        }
        shadow.gameObject.SetActive(true);

        defaultPosition = new Vector3(
            spriteContainer.transform.localPosition.x,
            spriteContainer.transform.localPosition.y,
            spriteContainer.transform.localPosition.z);

        Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.ThrowDice);
        GetComponent<Animation>().Play(diceAnimationName);

        if (_bgMotion != null)
        {
            // The background jumps to 1.1 scale and eases back to 1 over 0.2 seconds.
            _bgMotion.transform.localScale = Vector3.one * 1.1f;
            HOTween.To(_bgMotion.transform, .2f, new TweenParms()
                .Prop("localScale", Vector3.one)
                .Ease(EaseType.EaseOutBack));
        }

        StartCoroutine(CoWaitRolled());
    }

    void Bounded()
    {
        Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.BoundDice);
    }

    IEnumerator CoWaitRolled()
    {
        var animation = GetComponent<Animation>();

        // Checks once per frame until the legacy Animation stops.
        while (animation.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        Rolled();
    }

    protected void Rolled()
    {
        // Zero means no result, and Shot sets _dots back to zero after each roll. With zero, no
        // face is shown and no callbacks run.
        if (_dots == 0)
        {
            UnityEngine.Debug.LogError("invalid dots");
            return;
        }

        shadow.gameObject.SetActive(true);
        spriteAnimation.enabled = false;
        // The face sprite is named from the result; for example, 4 gives "dice_4".
        sprite.spriteName = "dice_" + _dots;
        sprite.MakePixelPerfect();

        GetComponent<Animation>().Stop(diceAnimationName);
        if (_onJumpFinish != null)
        {
            _onJumpFinish();
        }
        // Shot is called by name, so renaming it would break this call without any compile error.
        Invoke("Shot", 0.5f);
    }

    protected virtual void Shot()
    {
        Reset();
        _onRolled();
        _dots = 0;
    }

    public void Pause()
    {
        // Only an armed, waiting die can be paused; calling Pause during a throw does nothing.
        if (!isReady)
            return;

        pauseInfo = new PauseInfo(isReady, shadow.gameObject.activeSelf, spriteAnimation.enabled);
        isReady = false;
        spriteAnimation.enabled = false;
        shadow.gameObject.SetActive(false);
    }

    public void Resume()
    {
        // Resume does nothing unless a Pause saved state earlier.
        if (pauseInfo != null)
        {
            // Setting isReady back to true restarts the loop sound.
            isReady = pauseInfo.isReady;
            spriteAnimation.enabled = pauseInfo.isRolling;
            shadow.gameObject.SetActive(pauseInfo.isShadow); ;
            pauseInfo = null;
        }
    }
    #endregion

    #region class
    class PauseInfo
    {
        public bool isReady;
        public bool isShadow;
        public bool isRolling;

        public PauseInfo(bool isReady, bool isShadow, bool isRolling)
        {
            this.isReady = isReady;
            this.isShadow = isShadow;
            this.isRolling = isRolling;
        }
    }

    #endregion
}
