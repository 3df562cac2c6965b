/*
 * Background for a mini-game scene. SetAtlas points every listed sprite at one atlas, and ShowWin
 * and Reset are empty hooks for subclasses.
 */
using UnityEngine;

public class MiniGameBackGround : Beltelio.Scene.BaseScript {

    [SerializeField]
    private UISprite[] _sprites;
    [SerializeField]
    protected Animation _animation;

    #region Accesor

    public bool isPlaying {
        get { return _animation.isPlaying; }
    }

    #endregion

    #region Public

    public virtual void SetAtlas(UIAtlas atlas) {
        foreach (UISprite sprite in _sprites) {
            sprite.atlas = atlas;
        }
    }

    public virtual void ShowWin() {
    }

    public virtual void Reset() {
    }

    #endregion
}
