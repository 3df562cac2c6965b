/*
 * Drives a small cut-in panel for the homerun minigame. Setup hides the slide and balloon and
 * turns on one background sprite chosen by the current minigame difficulty. Show fills the balloon
 * text, slides the panel in, waits 0.4 seconds and shakes the balloon. Hide removes the balloon,
 * slides the panel out and deactivates the whole object after 0.4 seconds. The shared _isPlaying
 * flag is true while either coroutine runs.
 */
using UnityEngine;
using System.Collections;

public class MiniGameHomerunCutinSmall : MiniGameHomerunCutinShow
{
    [SerializeField] private SlideInOutObject _slide;
    [SerializeField] private GameObject[] _backgroundSprites;
    [SerializeField] private MotionObject _balloon;
    [SerializeField] private UILabel _balloonSerif;
    [System.NonSerialized] public GameObject derbyFacePrefab;
    Transform _faceContainer;
    public Transform characterContainer;
    public override void SetupAvatar()
    {
        // The face is cloned only once, and only after derbyFacePrefab has been assigned, so
        // repeated calls reuse the first clone.
        if( _faceContainer == null && derbyFacePrefab != null )
        {
            _faceContainer = Beltelio.Util.ObjectUtil.CloneGameObject( derbyFacePrefab, characterContainer ).transform;
            _faceContainer.localPosition = Vector3.zero;
            _faceContainer.localScale = Vector3.one;
        }
    }
    public void Setup()
    {
        Obtero.Models.State.PracticeState state = Obtero.Service.PracticeServiceGenerated.New().GetState();
        int level = state.miniGame.difficulty;
        _slide.gameObject.SetActive( false );
        _balloon.gameObject.SetActive( false );
        foreach( GameObject g in _backgroundSprites )
        {
            g.SetActive( false );
        }
        // Difficulty 2 and 3 pick the second and third sprite; any other value, such as 0 or 1,
        // falls back to the first, so the array needs at least three entries.
        switch ( level )
        {
            case 2:
                _backgroundSprites[1].SetActive( true );
                break;
            case 3:
                _backgroundSprites[2].SetActive( true );
                break;
            default:
                _backgroundSprites[0].SetActive( true );
                break;
        }
    }
    public override void Show()
    {
        _balloonSerif.text = levelupSerif;
        StartCoroutine( CoShow() );
    }
    IEnumerator CoShow()
    {
        _isPlaying = true;
        _slide.gameObject.SetActive( true );
        _slide.SlideOut( true );
        _slide.SlideIn( false );
        yield return new WaitForSeconds( 0.4f );
        _balloon.gameObject.SetActive( true );
        _balloon.Setup();
        _balloon.Shake( 20.0f, null, 0.1f );
        _isPlaying = false;
    }
    public override void Hide()
    {
        StartCoroutine( CoHide() );
    }
    IEnumerator CoHide()
    {
        _isPlaying = true;
        _balloon.gameObject.SetActive( false );
        _slide.gameObject.SetActive( true );
        _slide.SlideOut( false );
        yield return new WaitForSeconds( 0.4f );
        gameObject.SetActive( false );
        _isPlaying = false;
    }

}
