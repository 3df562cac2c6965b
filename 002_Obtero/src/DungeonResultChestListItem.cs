/*
 * Shows one dropped item as a chest of its grade that opens to reveal the item icon. PlayAnimation
 * runs the chest animation, hides both chest sprites after 1 s and shows the icon. isPlaying stays
 * true while the animation plays or until 0.1 s after the reveal. SetResult skips straight to the
 * revealed icon.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 宝箱リザルト表示
/// </summary>
public class DungeonResultChestListItem : MonoBehaviour
{
  [SerializeField]
  private UISprite _chestClose;
  [SerializeField]
  private UISprite _chestOpen;
  [SerializeField]
  private Animation _chestAnimation;
  [SerializeField]
  private ItemIcon _dropItemIcon;

  private Obtero.Models.Data.DungeonDropItemData _dropItem;

  private bool _isPlayingAnimation;
  public bool isPlaying
  {
    get
    {
      return _chestAnimation.isPlaying || _isPlayingAnimation;
    }
  }

  public void SetUp(Obtero.Models.Data.DungeonDropItemData dropItem)
  {
    _dropItem = dropItem;
    _chestClose.spriteName = string.Format("chest_grade{0}_close", _dropItem.grade);
    _chestClose.MakePixelPerfect();
    _chestOpen.spriteName = string.Format("chest_grade{0}_open", _dropItem.grade);
    _chestOpen.MakePixelPerfect();
    _dropItemIcon.SetData(dropItem);
    _dropItemIcon.gameObject.SetActive(false);
  }

  public void PlayAnimation()
  {
    StartCoroutine(CoPlayAnimation());
  }

  private IEnumerator CoPlayAnimation()
  {
    _isPlayingAnimation = true;
    _chestAnimation.Play();
    yield return new WaitForSeconds(1.0f);
    _chestOpen.gameObject.SetActive(false);
    _chestClose.gameObject.SetActive(false);
    _dropItemIcon.gameObject.SetActive(true);
    yield return new WaitForSeconds(0.1f);
    _isPlayingAnimation = false;
  }

  public void SetResult()
  {
    _isPlayingAnimation = false;
    gameObject.SetActive(true);
    _chestAnimation.Stop();
    _chestAnimation.gameObject.SetActive(false);
    _dropItemIcon.gameObject.SetActive(true);
  }
}
