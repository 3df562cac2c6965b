/*
 * Swaps the on-screen places of two avatars with a timed move, then reports completion once both
 * have arrived. SetUpCutie must run before Play: it puts the main avatar at the side position and
 * the sub avatar at the centre, so Play's tweens exchange them. TweenTo keeps every running tween
 * in a shared list, and that list decides when the tap-blocking shield is shown and hidden.
 */
using System.Collections.Generic;
using Obtero.Common;
using Beltelio;
using Obtero.Models.Data;
using Obtero;
using Holoville.HOTween;
using Holoville.HOTween.Core;
using UnityEngine;

//! @brief キューティーのチェンジアニメーション
public class CutieChangeAnimation : BaseGameAnimation 
{
    private CutieAvatarAnimation _mainCutie;
    private CutieAvatarAnimation _subCutie;

    private static readonly UnityEngine.Vector3 MainCutiePosition = new UnityEngine.Vector3( 0.0f, 0.0f, 0.0f );
    private static readonly UnityEngine.Vector3 SubCutiePosition  = new UnityEngine.Vector3( -200.0f, 0.0f, 0.0f );

    private List<Tweener> _tweeners = new List<Tweener>();

    public void SetUpCutie( CutieAvatarAnimation mainCutie, CutieAvatarAnimation subCutie )
    {
        _mainCutie = mainCutie;
        _subCutie  = subCutie;
        _mainCutie.transform.localPosition = SubCutiePosition;
        _subCutie.transform.localPosition  = MainCutiePosition;
        
        _mainCutie.direction = BaseAvatarAnimation.Direction.FrontRight;
        _subCutie.direction  = BaseAvatarAnimation.Direction.FrontLeft;
    }
    
    public override void Play(OnBaseGameAnimationComplete callback, params object[] args)
    {
        base.Play(callback, args);

        // Counts down once per finished tween, so the callback fires a single time, after the
        // second of the two moves ends.
        int playCount = 2;
        TweenTo( () => {
                // On arrival, each avatar's facing is reversed from the one SetUpCutie gave it.
                _mainCutie.direction = BaseAvatarAnimation.Direction.FrontLeft;
                playCount--;
                if( playCount == 0 && callback != null ) {
                    callback();
                }
            }, _mainCutie.gameObject, 0.5f, MainCutiePosition
        );
        TweenTo( () => {
                _subCutie.direction = BaseAvatarAnimation.Direction.FrontRight;
                playCount--;
                if( playCount == 0 && callback != null ) {
                    callback();
                }
            }, _subCutie.gameObject, 0.5f, SubCutiePosition
        );
    }

    public void TweenTo( OnBaseGameAnimationComplete callback, GameObject target, float duration, Vector3 targetPosition ) 
    {
        // 移動前にシールドを表示しておく
        // タップをできなくしておく
        if ( _tweeners.Count == 0 ) {
            ShieldManager.Instance.DisplayClearShield( null );
        }
        // 移動終了時のリスナを登録しておく
        Tweener tweener = null;
        tweener = HOTween.To(target.transform, duration, new TweenParms()
                .Prop("localPosition", targetPosition) 
                .Ease(EaseType.EaseInCubic)          
                .OnComplete(() => { 
                        _tweeners.Remove( tweener );
                        if( _tweeners.Count == 0 ) {
                            // すべて動き終わったらタップできるようにする
                            ShieldManager.Instance.HideClearShield( null );
                        }
                        if (callback != null) {
                            callback();
                        }
                    }
                )
        );
        _tweeners.Add( tweener );
    }
}
