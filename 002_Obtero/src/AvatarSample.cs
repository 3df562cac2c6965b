/*
 * Previews one avatar animation prefab at an adjustable scale. SetUp clones the player, NPC or
 * cutie prefab under the animation root, activates the copy and applies the slider's scale at
 * once. Dragging the slider rescales the latest copy and updates the scale label.
 */
using Beltelio;
using Beltelio.Util;
using UnityEngine;

public class AvatarSample : SceneRoot {
    public enum AnimationType
    {
        Player,
        Npc,
        Cutie
    }

    public UISlider slider;
    public UILabel scale;         // 大きさ変化を知らせるためのラベルです。
    public UILabel label;

    [SerializeField] PlayerAvatarAnimation  _playerPrefab;
    [SerializeField] NpcAvatarAnimation     _npcPrefab;
    [SerializeField] CutieAvatarAnimation   _cutiePrefab;

    [SerializeField] GameObject _animationRoot;

    AnimationType       _currentAnimationType;
    BaseAvatarAnimation _currentInstance;
    int                 npcIndex;

    public override void Init() {
        base.Init();
        _currentAnimationType = AnimationType.Player;
    }

    // 動的に、表示したいAnimationTypeプレハブをInstantiateするメソッドです。
    public void SetUp(AnimationType animationType) {
        _currentAnimationType = animationType;

        switch(animationType) {
            case AnimationType.Player:
                _currentInstance = ObjectUtil.CloneGameObject<PlayerAvatarAnimation>(_playerPrefab, _animationRoot.transform);
                break;
            case AnimationType.Npc:
                _currentInstance = ObjectUtil.CloneGameObject<NpcAvatarAnimation>(_npcPrefab, _animationRoot.transform);
                break;
            case AnimationType.Cutie:
                _currentInstance = ObjectUtil.CloneGameObject<CutieAvatarAnimation>(_cutiePrefab, _animationRoot.transform);
                break;
        }
        _currentInstance.gameObject.SetActive(true);

        OnSliderChange();
    }
        

    // sliderをドラッグさせて値が変更された
    public void OnSliderChange() {
        
        // 初期x0.5から、左に行くほど小さく、右に行くほど大きく動かす式です。
        float value = (slider.value + 0.125f) / 0.125f * 0.5f;
        // The formula works out to 4 * slider + 0.5: slider 0 gives 0.5, 0.25 gives 1.5 and 1
        // gives 4.5, applied equally on all three axes.
        if(this._currentInstance != null) {
            this._currentInstance.gameObject.transform.localScale = new Vector3(value, value, value);
        }

        // The label is updated even when no copy exists yet.
        this.scale.text = "x" + value;

    }
}
