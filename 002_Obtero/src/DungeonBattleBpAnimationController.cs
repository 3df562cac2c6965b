/*
 * Plays the sequence that gathers equipment and BP card bonuses into the party's BP number, counts
 * it up to the final value, and flies it to a target point. StartShowBp copies positions and
 * sprites from the caller's HUD references and starts CoShowBp. CoShowBp runs the timed steps,
 * calls the completion callback, and destroys the object 0.6 s later. InitialBpAnimation should
 * run first: it hides the parts and reads gameItemBpRatio, which StartShowBp uses to decide
 * whether the equipment number shows.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;

public class DungeonBattleBpAnimationController : MonoBehaviour
{
    [SerializeField]
    GameObject _partyEffect;
    [SerializeField]
    NumberImage _equipNum;
    [SerializeField]
    GameObject _equipNumUnit;

    [SerializeField]
    GameObject _equipEffect;
    [SerializeField]
    Transform _equipAnimationRoot;

    [SerializeField]
    UISprite _bpCardNum;
    [SerializeField]
    GameObject _bpCardNumUnit;
    [SerializeField]
    Transform _bpCardAnimationRoot;

    [SerializeField]
    GameObject _bpNumberRoot;
    [SerializeField]
    NumberImageTweener _bpNumberImage;
    [SerializeField]
    GameObject _bpNumberUnit;

    [SerializeField]
    GameObject _bpCardEffect;
    [SerializeField]
    Transform _effectRoot;

    [SerializeField]
    Transform _bpTargetPos;

    int _bpNumber;
    Vector3 _bpDisplayPosition;

    float _gameItemBpRatio;
    System.Action _onComplete;

    int _finalBp;

    bool _bpCardActive;

    public Vector3 bpDisplayPostion { get { return _bpDisplayPosition; } set { _bpDisplayPosition = value; } }

    void Awake()
    {
        // as the prefab filled it: the BP number's root carried its appear and up clips
        _bpNumberRoot.AddComponent<Animation>();
    }

    public void InitialBpAnimation()
    {
        // Every part starts hidden; CoShowBp turns on only the parts that apply.
        _partyEffect.SetActive(false);
        _equipNum.gameObject.SetActive(false);
        _equipEffect.SetActive(false);
        _bpCardNum.gameObject.SetActive(false);
        _bpCardEffect.SetActive(false);
        _bpNumberImage.gameObject.SetActive(false);
        _bpNumberUnit.SetActive(false);
        _effectRoot.gameObject.SetActive(false);
        _gameItemBpRatio = DungeonLogic.GetState().gameItemBpRatio;
    }

    public void StartShowBp(int initBp, int finalBp, UILabel partyNumRef,NumberImage equipNumRef,UISprite bpCardNumRef, Vector3 bpPosition, System.Action onComplete)
    {
        _bpNumber = initBp;
        _finalBp = finalBp;
        /* initialize */
        _bpDisplayPosition = bpPosition;
        _bpNumberImage.SetNumber(_bpNumber);
        _bpNumberRoot.transform.position = _bpDisplayPosition;
        // The number root is placed at bpPosition and then nudged 50 left and 20 up in local
        // space. That final world position becomes the point the bonuses fly to.
        _bpNumberRoot.transform.localPosition += new Vector3(-50f, 20, 0f);
        _bpDisplayPosition = this._bpNumberRoot.transform.position;
        _bpNumberRoot.transform.localScale = Vector3.one;


        /*  equip num */
        _equipNum.SetNumber(_gameItemBpRatio, null);
        // The equipment bonus shows only when its ratio is above 1, so 1.0 hides it and 1.5 shows
        // it.
        this._equipNum.gameObject.SetActive(_gameItemBpRatio > 1f);
        this._equipAnimationRoot.position = equipNumRef.transform.position;
        this._equipNum.transform.position = equipNumRef.transform.position;

        /* bp card num */
        this._bpCardAnimationRoot.gameObject.SetActive(false);
        // The caller's x2 icon maps to one card sprite; any other sprite name maps to the other.
        this._bpCardNum.spriteName = (bpCardNumRef.spriteName == "foot_mega_icon_x2")?"num_2_2":"num_2_3";
        // Taken from the caller's card icon, so a hidden card on the HUD also skips the card
        // number, unit, effect and flight here.
        this._bpCardActive = bpCardNumRef.isActiveAndEnabled;
        this._bpCardNum.gameObject.SetActive(_bpCardActive);
        this._bpCardNumUnit.SetActive(_bpCardActive);
        this._bpCardAnimationRoot.position = bpCardNumRef.transform.position;
        this._bpCardNum.transform.position = bpCardNumRef.transform.position;
        this._bpCardAnimationRoot.localPosition += new Vector3(55f, 15f, 0f);

        /* party effect */
        _partyEffect.transform.localScale = Vector3.one;

        /* Start   */
        _onComplete = onComplete;
        StartCoroutine(CoShowBp());
    }

    IEnumerator CoShowBp()
    {
        // equipment show
        _equipEffect.SetActive(false);
        _equipNumUnit.SetActive(false);
        _bpCardEffect.SetActive(false);


        yield return new WaitForSeconds(0.5f);
        // Effects appear 0.5 s in, and only for the parts that are active.
        _equipEffect.SetActive(_equipNum.isActiveAndEnabled);
        _equipNumUnit.SetActive(_equipNum.isActiveAndEnabled);
        _bpCardEffect.SetActive(_bpCardActive);
        _bpCardAnimationRoot.gameObject.SetActive(_bpCardActive);

        // bp show
        _bpNumberImage.gameObject.SetActive(true);
        _bpNumberUnit.SetActive(true);

        Animation bpNumAnim =this._bpNumberRoot.gameObject.GetComponent<Animation>();
        bpNumAnim.Play("DungeonBpAppear");
        // The bonuses fly to the number and grow to double scale over exactly the appear clip's
        // length. Waiting that length plus 0.05 s lets both finish before they are hidden.
        float clipLength = bpNumAnim.GetClip("DungeonBpAppear").length;

        HOTween.To(_equipAnimationRoot, clipLength, new TweenParms().Prop("position", _bpDisplayPosition).Prop("localScale", Vector3.one * 2.0f).Ease(EaseType.EaseInBack));
        HOTween.To(_bpCardAnimationRoot, clipLength, new TweenParms().Prop("position", _bpDisplayPosition).Prop("localScale", Vector3.one * 2.0f).Ease(EaseType.EaseInBack));
        yield return new WaitForSeconds(clipLength+0.05f);
        
        this._equipNum.gameObject.SetActive(false);
        this._equipNumUnit.SetActive(false);

        this._bpCardNum.gameObject.SetActive(false);
        this._bpCardNumUnit.SetActive(false);

        // bp up
        Obtero.Models.State.DungeonState state = DungeonLogic.GetState();
        float bpUpRatio = state.GetBpUpRatioToFinal();
        // The party effect shows only when there is more than one player.
        if (state.partyPlayerCount > 1)
        {
            this._partyEffect.SetActive(true);
        }
        // Only a ratio above 1 counts the number up to _finalBp in 0.1 s and plays the up clip.
        // Otherwise the number stays at initBp.
        if (bpUpRatio > 1f)
        {
            _bpNumber = _finalBp;
            _bpNumberImage.TweenTo(_bpNumber, 0.1f, EaseType.Linear, NumberImageTweener.ResetType.Complete);
            bpNumAnim.Play("DungeonBpUp");
            yield return new WaitForSeconds(0.15f);
        }

        // The number shrinks to 0.65 scale while it flies to the target over 0.4 s, and the wait
        // that follows matches that duration.
        HOTween.To(_bpNumberRoot.transform, 0.4f, new TweenParms().Prop("position", _bpTargetPos.position).Prop("localScale", Vector3.one * 0.65f).Ease(EaseType.EaseInQuint));
        
        yield return new WaitForSeconds(0.4f);

        /*  finish anim */
        _effectRoot.gameObject.SetActive(true);
        // The finish effect is placed where the number ended. onComplete runs right after the
        // number is hidden, and the object is destroyed 0.6 s later.
        _effectRoot.position = _bpNumberImage.transform.position;

        _bpNumberRoot.SetActive(false);
        if (_onComplete != null)
        {
            _onComplete();
        }

        yield return new WaitForSeconds(0.6f);
        Destroy(gameObject);
    }
}
