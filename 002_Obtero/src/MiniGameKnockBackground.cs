/*
 * Drives the crowd of mob sprites behind the knock mini-game. Setup puts every mob into its
 * standing sprite. Joy and Down each stop any running crowd coroutine, swap all sprites, play a
 * clip and wait for it, then restore the standing sprite and play a follow-up clip.
 */
using System.Collections;
using Beltelio.Scene;
using UnityEngine;

public class MiniGameKnockBackground : BaseScript 
{
    /* ------------------------------------------------------------
        Private Field
    ------------------------------------------------------------ */
    // モブ
    [SerializeField]
    private UISprite[] _mobs;

    // 演出用のアニメーション
    [SerializeField]
    private Animation _animation;

    /* ------------------------------------------------------------
        Public Method
    ------------------------------------------------------------ */
    public void Setup()
    {
        // 立ちモブに変更
        foreach (var mob in _mobs)
        {
            // Null slots in the array are skipped here and in both coroutines.
            if (mob != null)
            {
                mob.spriteName = "mob_1";
            }
        }
    }

    // モブのジャンプ
    public void Joy()
    {
        // Stopping first means that a Down started during a Joy cuts the Joy off before its
        // sprites are restored; the new coroutine then sets its own sprites.
        StopAllCoroutines();
        StartCoroutine(CoJoy());
    }

    // Joyのコルーチン
    private IEnumerator CoJoy()
    {
        foreach (var mob in _mobs)
        {
            if (mob != null)
            {
                mob.spriteName = "mob_2";
            }
        }

        _animation.Play("MiniGameKnockMobsJump");

        // Polls each frame until the Animation component stops playing, then restores the sprites.
        while (_animation.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        foreach (var mob in _mobs)
        {
            if (mob != null)
            {
                mob.spriteName = "mob_1";
            }
        }

        _animation.Play("MiniGameKnockMobsLanding");
    }

    /// <summary>
    /// モブたちが倒れるのをセット
    /// </summary>
    public void Down()
    {
        StopAllCoroutines();
        StartCoroutine(CoDown());
    }

    /// <summary>
    /// モブたちが倒れるのをセットのコルーチン
    /// </summary>
    /// <returns>The down.</returns>
    private IEnumerator CoDown()
    {
        foreach (var mob in _mobs)
        {
            if (mob != null)
            {
                mob.spriteName = "mob_3";
            }
        }

        _animation.Play("MiniGameKnockMobsDown");

        while (_animation.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }
     
        foreach (var mob in _mobs)
        {
            if (mob != null)
            {
                mob.spriteName = "mob_1";
            }
        }

        _animation.Play("MiniGameKnockMobsUp");
    }
}
