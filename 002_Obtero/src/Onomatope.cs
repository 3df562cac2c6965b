/*
 * Shows onomatopoeia text objects that shake in a loop while a looping sound effect plays. Awake
 * calls Setup on each motion. Init starts the sound chosen by _soundType, then shows the motions
 * all at once (Single) or one by one (Multiple), each shaking with strength _vibration. Format
 * fades the looping sound out over 0.3 s, then stops and hides every motion.
 */
using UnityEngine;
using System.Collections;
using Beltelio;
using Beltelio.Scene;

/// <summary>
/// オノマトペ管理クラス
/// </summary>
public class Onomatope : BaseScript {
    //オノマトペタイプ
    public enum ShowType {
        Single,              //一度に登場する
        Multiple,           //一度ずつ登場する
    }

    [SerializeField]
    ShowType _showType;

    [SerializeField]
    MotionObject[] _motions;

    [SerializeField]
    SEType _soundType;

    enum SEType {
        Common,
        Dungeon,
    }

    //ゆれの強度
    [SerializeField]
    float _vibration = 20;

    //初期化
    public override void Awake() {
        base.Awake();
        foreach( var motion in _motions ) {
            motion.Setup();
        }
    }

    public override void Init() {
        base.Init();


        // The loop keeps playing until Format calls StopFadeLoopSE.
        switch( _soundType ) {
            case SEType.Common:
                SoundManager.Instance.PlayLoopSE (SeId.Seismic);
                break;
            case SEType.Dungeon:
                SoundManager.Instance.PlayLoopSE (SeId.DungeonWarning);
                break;
        }

        //単体表示
        if( _showType == ShowType.Single ) {
            foreach( var motion in _motions ) {
                motion.gameObject.SetActive( true );
                motion.ShakeLoop( _vibration, 0.01f );
            }

        //複数表示
        } else {
            // Multiple staggers the motions 0.05 s apart. For example, 4 motions appear at 0,
            // 0.05, 0.10 and 0.15 s.
            StartCoroutine( CoShowMultiple() );
        }

    }

    private IEnumerator CoShowMultiple() {
        for( int i=0;i<_motions.Length;i++ ){
            _motions[ i ].gameObject.SetActive( true );
            _motions[ i ].ShakeLoop( _vibration, 0.01f );
            yield return new WaitForSeconds( 0.05f );
        }

    }

    public override void Format() {
        base.Format();
        SoundManager.Instance.StopFadeLoopSE (0.3f);

        // Each motion is stopped before it is hidden, so its shake loop does not carry into the
        // next Init.
        foreach( var shakeMotion in _motions ) {
            shakeMotion.Stop();
            shakeMotion.gameObject.SetActive( false );
        }
    }
}
