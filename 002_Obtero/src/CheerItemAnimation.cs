/*
 * Drives one cheer item. Setup picks a red or blue sprite named after the serialized _type. Play
 * runs the attached Animation, waits for it to finish, waits 0.8 seconds more, then switches its
 * own GameObject off so the owner can switch it on again for the next cheer.
 */
using Beltelio.Scene;
using UnityEngine;

using static Obtero.Const;
using System.Collections;

/// <summary>
/// 応援メッセージのアニメーション
/// </summary>
public class CheerItemAnimation : BaseScript {

    private IEnumerator _coPlay;

    private Animation _animation;

    [SerializeField]
    private UISprite _sprite;

    [SerializeField]
    private Type _type;

    /// <summary>
    /// 敵であると数も多く、視認性の観点から色を変えることを決めた。
    /// </summary>
    public void Setup(bool isRed)
    {
        if (isRed)
        {
            // The sprite name is the prefix plus the enum member's name, for example
            // "redyell_ganbare" or "blueyell_ganbare".
            _sprite.spriteName = "redyell_" + _type.ToString();
        }
        else
        {
            _sprite.spriteName = "blueyell_" + _type.ToString(); 
        }
    }    

    public void Play()
    {
        // Restarting cancels any pending hide from an earlier play.
        if (_coPlay != null)
        {
            StopCoroutine(_coPlay);
        }

        if (_animation == null)
        {
            // The Animation component is looked up on the first Play and then cached.
            _animation = GetComponent<Animation>();
        }

        _coPlay = CoPlay();

        StartCoroutine(_coPlay);
    }

    private IEnumerator CoPlay()
    {
        _animation.Play();

        while (_animation.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
        
        yield return new WaitForSeconds(0.8f);

        this.gameObject.SetActive(false);
    }

    private enum Type : int
    {
        fight,
        ganbare,
        oo,
        waiwai,
        yatta
    }

}
