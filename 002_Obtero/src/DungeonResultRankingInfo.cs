/*
 * Shows one ranking panel of the result screen: a before rank and an after rank as plain numbers,
 * plus a total point that can be tweened to a target or set directly. A PersonalBP panel with a
 * face icon also renders the player's avatar face from the current dungeon state.
 */
using System.Collections.Generic;
using Holoville.HOTween;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using UnityEngine;

public class DungeonResultRankingInfo : MonoBehaviour
{
  public delegate void CompleteAnimation();

  public enum RankingType
  {
    PersonalBP,
    TeamBP,
    Floor
  }

  [SerializeField]
  private NumberImage _beforeRanking;

  [SerializeField]
  private NumberImage _afterRanking;

  [SerializeField]
  private NumberImageTweener _totalPoint;

  [SerializeField]
  private AvatarFaceIcon _faceIcon;

  [SerializeField]
  private RankingType _type;

  public void SetUp(long beforeRanking, long afterRanking, long totalPoint)
  {
    this._beforeRanking.SetNumber(beforeRanking);
    this._afterRanking.SetNumber(afterRanking);
    this._totalPoint.SetNumber(totalPoint);
    // The face is set up in the render callback, once RenderAvatarFaces has produced an atlas for
    // the single-entry list.
    if (this._faceIcon != null && this._type == RankingType.PersonalBP)
    {
      var data = DungeonLogic.GetState();
      var avatarAnimationList = new List<PlayerAvatarAnimationData>();
      avatarAnimationList.Add(data.playerAvatarAnimationData);
      Beltelio.Singleton<RenderManager>.Instance.RenderAvatarFaces(((UIAtlas atlas) =>
      {
        this._faceIcon.SetUp(atlas, data.playerAvatarAnimationData, BaseAvatarAnimation.Face.Normal);
      }), avatarAnimationList);
    }
  }

  public void PlayPointAnimation(long targetValue, float animationTime, CompleteAnimation onComplete)
  {
    // Tweens from the number currently shown, which SetUp put there, to targetValue, and calls
    // back when done.
    this._totalPoint.TweenTo(targetValue, animationTime, EaseType.Linear, NumberImageTweener.ResetType.Complete, () =>
    {
      if (onComplete != null)
      {
        onComplete();
      }
    }, null);
  }

  public void SetResult(long resultValue)
  {
    this._totalPoint.Stop();
    this._totalPoint.SetNumber(resultValue);
  }
}
