/*
 * Clones a light effect and an item icon from prefabs in Awake and parents them under their
 * containers. Every LateUpdate it copies the icon's world position, local scale and local rotation
 * onto the cover, light container and change-light transforms, so those effects follow the icon
 * while it animates. Setup hides the light, and Light fades it in over 0.3 seconds. The transforms
 * are cached in Awake, so Awake has to run before Setup, Light or the first LateUpdate.
 */
using Beltelio;
using Beltelio.Util;
using UnityEngine;

public class ExtensionThumbnail : Beltelio.Scene.BaseScript
{
    [SerializeField] private GameObject _itemCotnainer;

    // エフェクト
    [SerializeField] private ColorObject _itemCover;
    [SerializeField] private GameObject _changeLight;
    [SerializeField] private GameObject _lightContainer;
    [SerializeField] private ColorObject _lightPrefab;

    // アイテム取得
    [SerializeField] private ItemIcon _itemIconPrefab;

    // プロパティ
    public ItemIcon itemIcon { get { return _itemIcon; } }

    // 見た目系
    private ColorObject _light;
    private ItemIcon _itemIcon;

    // トランスフォーム
    private Transform _itemIconTransform;
    private Transform _itemCoverTransform;
    private Transform _lightContainerTransform;
    private Transform _changeLightTransform;

    public override void Awake()
    {
        base.Awake();

        // エフェクト
        _light = _lightPrefab.CloneGameObject<ColorObject>(null);
        _light.transform.parent = _lightContainer.transform;
        _light.transform.localPosition = Vector3.zero;
        _light.transform.localScale = Vector3.one;

        // アイテムアイコン
        _itemIcon = _itemIconPrefab.CloneGameObject<ItemIcon>(null);
        _itemIconTransform = _itemIcon.transform;
        _itemIconTransform.parent = _itemCotnainer.transform;
        _itemIconTransform.localPosition = Vector3.zero;
        _itemIconTransform.localScale = Vector3.one;
        // This is the NGUI draw depth, which orders the icon against the other widgets.
        _itemIcon.depth = 25;

        // カバー
        _itemCoverTransform = _itemCover.transform;

        // エフェクト
        _lightContainerTransform = _lightContainer.transform;

        // ライト
        _changeLightTransform = _changeLight.transform;
    }

    /// <summary>セットアップ</summary>
    public void Setup()
    {
        _lightContainer.gameObject.SetActive(false);
        // Alpha starts at 0 so that a later Light fades in from fully transparent.
        _light.alpha = 0f;
    }

    public void Light()
    {
        _lightContainer.gameObject.SetActive(true);
        // Resetting alpha before the fade makes a repeated Light call restart the 0.3 second fade
        // from invisible.
        _light.alpha = 0f;
        _light.ChangeAlpha(1f, 0.3f);
    }

    private void LateUpdate()
    {
        // LateUpdate runs after Update and animations, so the copy uses the icon's pose for this
        // frame. Scale and rotation are copied as local values, so they match the icon visually
        // only while the parents share scale and rotation.
        _itemCoverTransform.position = _itemIconTransform.position;
        _itemCoverTransform.localScale = _itemIconTransform.localScale;
        _itemCoverTransform.localRotation = _itemIconTransform.localRotation;

        _lightContainerTransform.position = _itemIconTransform.position;
        _lightContainerTransform.localScale = _itemIconTransform.localScale;
        _lightContainerTransform.localRotation = _itemIconTransform.localRotation;

        _changeLightTransform.position = _itemIconTransform.position;
        _changeLightTransform.localScale = _itemIconTransform.localScale;
        _changeLightTransform.localRotation = _itemIconTransform.localRotation;
    }
}
