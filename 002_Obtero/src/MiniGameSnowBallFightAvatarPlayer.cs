/*
 * Adds the player's own figure on top of the friend base: left-arm ready and throw poses, a
 * visible snowball and snow particle when hit, and a chance-time sequence driven through a
 * MiniGameChanceTimeEffect and the inherited shake.
 */
using UnityEngine;

public class MiniGameSnowBallFightAvatarPlayer : MiniGameSnowBallFightAvatarFriend
{
  [SerializeField]
  private Transform _snowBall;
  [SerializeField]
  private ParticleSystem _snowEffect;
  [SerializeField]
  private MiniGameChanceTimeEffect _chanceTimeEffect;

  public void Ready()
  {
    _avatar.Play( PlayerAvatarAnimation.AnimationName.PitchingSnowballReadyLeftArm, BaseAvatarAnimation.Direction.BackRight );
  }

  public void Throw()
  {
    _avatar.Play( PlayerAvatarAnimation.AnimationName.PitchingSummaryLeftArm, BaseAvatarAnimation.Direction.BackRight );
  }

  protected override System.Collections.IEnumerator CoHit()
  {
    // The snowball and particle are shown before the base hit runs, and Reset hides them again.
    _snowBall.gameObject.SetActive( true );
    _snowEffect.gameObject.SetActive( true );
    _snowEffect.Play();

    yield return StartCoroutine( base.CoHit() );
  }

  public System.Collections.IEnumerator CoStartChanceTime()
  {
    // The skill-up pose starts only after Charge has been yielded.
    yield return _chanceTimeEffect.Charge();

    _avatar.Play( PlayerAvatarAnimation.AnimationName.SkillUp, BaseAvatarAnimation.Direction.BackRight );
    while( _avatar.isPlaying ) yield return new WaitForEndOfFrame();

    // The sequence ends in the ready pose so the next throw can follow.
    _avatar.Play( PlayerAvatarAnimation.AnimationName.PitchingSnowballReadyLeftArm, BaseAvatarAnimation.Direction.BackRight );
  }

  public System.Collections.IEnumerator CoReadyChanceTime()
  {
    //待機スパーク表示
    _chanceTimeEffect.WaitSpark();
    //揺れ開始
    _motion.Setup();
    _motion.ShakeLoop(20f, 0.01f);

    // The whole sequence takes 1.3 s; ShakeStop and Stop end the loops started above.
    yield return new WaitForSeconds( 0.8f );

    _chanceTimeEffect.FlashSpark();


    yield return new WaitForSeconds( 0.5f );

    _motion.ShakeStop();

    _chanceTimeEffect.Stop();
  }

  public override void Reset()
  {
    // The base Reset stops any running hit first, and then the snowball and particle are hidden.
    base.Reset();

    _snowBall.gameObject.SetActive( false );
    _snowEffect.gameObject.SetActive( false );
  }
}
