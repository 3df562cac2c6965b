/*
 * Switches every highlight sprite animation on or off together, and exposes the Button they
 * decorate.
 */
using UnityEngine;

public class HighlightButton : MonoBehaviour{
  [SerializeField] public Button button;

  [SerializeField] private SpriteAnimationRealTime[] _spriteAnimationRealTime;

  public void EnableHighlight(bool isEnable) {
    foreach (SpriteAnimationRealTime animation in _spriteAnimationRealTime) {
      animation.enabled = isEnable;
    }
  }
}
