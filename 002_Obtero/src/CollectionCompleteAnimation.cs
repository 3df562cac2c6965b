/*
 * Plays the animation for a completed collection task. Play resets every effect, fills one icon
 * slot for each of the task's collection items, hides the spare slots, realigns, then starts the
 * timed coroutine. In that coroutine the text shrinks in, the impact, shake, sound and light flash
 * play, and _onShowComplete fires. Then the item containers fade in, the particles and the text
 * clip play, everything fades out and is hidden, and _onComplete fires. Each callback is cleared
 * after it runs, so it fires at most once per Play.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Obtero.Models.Data;
using Obtero.Common;
using Obtero.Assets;
using Beltelio;

/// <summary>
/// コレクション達成時のアニメーション
/// </summary>
public class CollectionCompleteAnimation : BaseGameAnimation {

    public delegate void OnComplete();

    [SerializeField]
    private UISprite _goodsSprite;

    [SerializeField]
    private ColorObject _lightEffect;

    [SerializeField]
    private ParticleSystem _shine;

    [SerializeField]
    private ParticleSystem _spark;

    [SerializeField]
    private ParticleSystem _impact;

    [SerializeField]
    private UIAtlas _commonAtlas;

    [SerializeField]
    private MotionObject _goodsGetText;

    [SerializeField]
    private AlignObject _goodsAligner;

    [SerializeField]
    private UISprite[] _goodsIcons;

    [SerializeField]
    private ColorObject[] _goodsContainers;

    [SerializeField]
    private MotionObject _base;

    private OnComplete _onShowComplete;
    private OnComplete _onComplete;

    /// <summary>
    /// 初期化
    /// </summary>
    private void InitAnimation() {
        // Returns every effect to its start state: hidden, cleared, light at scale 0.2, text at
        // scale 12 and containers at alpha 0. This way a replay does not start from the last frame
        // of the previous run.
        _lightEffect.gameObject.SetActive(false);
        _lightEffect.alpha = 0;
        _lightEffect.transform.localScale = new Vector3(0.2f, 0.2f, 0.2f);
        _shine.gameObject.SetActive(false);
        _shine.Clear();
        _spark.gameObject.SetActive(false);
        _spark.Clear();
        _goodsGetText.gameObject.SetActive(false);
        _goodsGetText.alpha = 1;
        _goodsGetText.gameObject.transform.localScale = new Vector3(12f, 12f, 1f);
        _impact.gameObject.SetActive(false);
        _impact.Clear();
        _base.gameObject.transform.localPosition = new Vector3( 0, 0, 0 );
    
        for( int i=0; i<_goodsContainers.Length; i++ ) {
            _goodsContainers[ i ].gameObject.SetActive( false );
            _goodsContainers[ i ].alpha = 0;
        }
    }

	/// <summary>
	/// 再生
	/// </summary>
    public void Play( int collectionTaskId, OnComplete onShowComplete, OnComplete completeCallback) {
        _onShowComplete = onShowComplete;
        _onComplete = completeCallback;
        InitAnimation();

        // Goes from the task id to its collection and then to the collection's item list through
        // the master data.
        CollectionTaskData taskData = MasterDataManager.GetCollectionTask( collectionTaskId );
        CollectionData data = taskData.GetCollection();
        List<CollectionItemData> list = data.GetCollectionItemList();
        
        // _goodsContainers is indexed with the same i as _goodsIcons, so it must be at least as
        // long as _goodsIcons.
        for( int i=0; i<_goodsIcons.Length; i++ ) {

            // For example, 3 items and 5 slots: slots 0 to 2 show item icons and slots 3 and 4 are
            // hidden.
            if( i < list.Count ) {
                _goodsContainers[ i ].gameObject.SetActive( true );
                _goodsIcons[ i ].Show( MasterDataManager.GetItem( list[ i ].itemId ) );
            } else {
                _goodsContainers[ i ].gameObject.SetActive( false );
            }
        }
        // Called after the slots have been switched on or off, so it works on the final set of
        // active containers.
        _goodsAligner.Reposition();

        StartCoroutine( CoPlayAnimation() );
    }

	/// <summary>
	/// アニメーション処理
	/// </summary>
	private IEnumerator CoPlayAnimation () {

        //0.1sec
        yield return new WaitForSeconds (0.1f);

        // Starts at 0.1 s. The text shrinks from the scale 12 set in InitAnimation down to 1.
        _goodsGetText.gameObject.SetActive( true );
        HOTween.To( _goodsGetText.gameObject.transform, 0.1f, new TweenParms()
            .Prop( "localScale", new Vector3( 1, 1, 1 ) )
            .Ease( EaseType.EaseOutCubic ) );

        //0.1sec
        yield return new WaitForSeconds( 0.1f );

        // Starts at 0.2 s.
        _impact.gameObject.SetActive( true );
        _impact.Play();		// 発光
        _base.Shake( 20, null, 0.1f );

		SoundManager.Instance.PlaySE( SeId.FacilityLvlup );

        _lightEffect.gameObject.SetActive( true );
        _lightEffect.ChangeAlpha( 1, 0.5f, null, Holoville.HOTween.EaseType.Linear );
        HOTween.To( _lightEffect.gameObject.transform, 0.15f, new TweenParms()
            .Prop( "localScale", new Vector3( 1.2f, 1.2f, 1 ) )
            .Ease( EaseType.EaseOutCubic ) );
		
        //0.15sec
        yield return new WaitForSeconds( 0.15f );

        // Fires at 0.35 s, before the items fade in. Setting it to null makes it fire only once.
        if( _onShowComplete != null ) {
            _onShowComplete.Invoke();
            _onShowComplete = null;
        }

        // The fade-in applies only to containers that Play left active; slots hidden because they
        // had no item stay hidden.
        for( int i=0; i<_goodsContainers.Length; i++ ) {
            if( !_goodsContainers[ i ].gameObject.activeSelf ) continue;
            _goodsContainers[ i ].ChangeAlpha( 1, 0.3f, null, Holoville.HOTween.EaseType.Linear );
        }

        _shine.gameObject.SetActive( true );
        _shine.Play();

        _spark.gameObject.SetActive( true );
        _spark.Play();		// 光る

        //0.3sec
        yield return new WaitForSeconds( 0.3f );

        // At 0.65 s, plays the clip named "CollectionComplete" on the text's Animation component.
        _goodsGetText.GetComponent<Animation>().Play( "CollectionComplete" );

        //1.5sec
        yield return new WaitForSeconds( 1.5f );

        // At 2.15 s, everything fades out over 0.2 s. This loop covers every container, including
        // the ones that were kept hidden.
        _lightEffect.ChangeAlpha( 0, 0.2f, null, Holoville.HOTween.EaseType.Linear );
        _goodsGetText.ChangeAlpha( 0, 0.2f, null, Holoville.HOTween.EaseType.Linear );
        for( int i=0; i<_goodsContainers.Length; i++ ) {
            _goodsContainers[ i ].ChangeAlpha( 0, 0.2f, null, Holoville.HOTween.EaseType.Linear );
        }
		
        //0.2sec
        yield return new WaitForSeconds( 0.2f );

        // At 2.35 s, when the fade has finished, everything is hidden.
        _spark.gameObject.SetActive( false );
        _shine.gameObject.SetActive( false );
        _lightEffect.gameObject.SetActive( false );
        _goodsGetText.gameObject.SetActive( false );
        for( int i=0; i<_goodsContainers.Length; i++ ) {
            _goodsContainers[ i ].gameObject.SetActive( false );
        }

        //0.2sec
        yield return new WaitForSeconds( 0.2f );
        //UITweenの抜き差しタイミング以外でのエフェクト終了時行動を呼び出す
        if( _onComplete != null ) {
            // Fires at 2.55 s and is then cleared.
            _onComplete.Invoke();
            _onComplete = null;
        }
	}
}
