/*
 * Animates two item icons through a merge sequence: the base item, and either a converted item or
 * the extension being applied. Awake makes sure Animation components exist, records the default
 * positions, and creates the light and both icons. Setup fills the icons and resets their pose
 * through ItemSetting. The caller then drives Hit, then Merge with stages 0, 1 and 2, each of
 * which invokes its callback after its clip ends. Finish stops everything, removes the extension
 * icon and shows the resulting item. Callbacks are stored in fields, so a second Hit or Merge
 * before the first ends replaces the stored callback. LevelUp is a separate flash-and-jump
 * sequence.
 */
using Holoville.HOTween;
using Beltelio.Util;
using Obtero.Models.Data;
using Obtero.Util;
using System.Collections;
using UnityEngine;

public class StrengthenThumbnail : Beltelio.Scene.BaseScript
{
    public delegate void OnHitDelegate();

    [SerializeField] private GameObject _itemThumbnailContainer;
    [SerializeField] private GameObject _extensionThumbnailContainer;

    [SerializeField] private MotionObject _itemMotion;
    [SerializeField] private MotionObject _extensionMotion;

    [SerializeField] private ColorObject _itemCoverColor;
    [SerializeField] private ColorObject _extensionColor;

    [SerializeField] private GameObject _lightContainer;
    [SerializeField] private GameObject _lightPrefab;

    [SerializeField] private ItemIcon _itemIconPrefab;

    [SerializeField] private GameObject _motionContainer;

    private UserGameItemLargeData _changeItemData;

    private Vector3 _defaultItemPosition;
    private Vector3 _defaultExtensionPosition;
    private Vector3 _defaultPosition;

    private ItemIcon _itemThumbnail;
    private ItemIcon _extensionThumbnail;

    private GameObject _light;

    /// <summary>
    /// Each call to Hit overwrites this, and it is invoked once the hit clip stops playing.
    /// </summary>
    private OnHitDelegate _onHitCallback = null;
    public delegate void OnSparkDelegate();

    private OnSparkDelegate _onSparkCallback = null;

    public override void Awake()
    {
        base.Awake();
        // The prefab's motions, its item container and this object each carried their Animation.
        foreach (GameObject go in new GameObject[] { gameObject, _itemMotion.gameObject, _extensionMotion.gameObject, _itemThumbnailContainer }) if (go.GetComponent<Animation>() == null) go.AddComponent<Animation>();

        // These are captured before any clip moves the containers, so ItemSetting can put them
        // back.
        _defaultItemPosition = _itemThumbnailContainer.transform.localPosition;
        _defaultExtensionPosition = _extensionThumbnailContainer.transform.localPosition;
        _defaultPosition = transform.localPosition;

        // Effect
        _light = Instantiate(_lightPrefab) as GameObject;
        _light.transform.parent = _lightContainer.transform;
        _light.transform.localPosition = Vector3.zero;
        _light.transform.localScale = Vector3.one;

        // Item
        _itemThumbnail = _itemIconPrefab.CloneGameObject<ItemIcon>(null);
        _itemThumbnail.transform.parent = _itemMotion.transform;
        _itemThumbnail.transform.localPosition = Vector3.zero;
        _itemThumbnail.transform.localScale = Vector3.one;
        // The base item uses depth 35 against 25 for the extension icon, so it draws on top where
        // they overlap.
        _itemThumbnail.depth = 35;

        _extensionThumbnail = _itemIconPrefab.CloneGameObject<ItemIcon>(null);
        _extensionThumbnail.transform.parent = _extensionMotion.transform;
        _extensionThumbnail.transform.localPosition = Vector3.zero;
        _extensionThumbnail.transform.localScale = Vector3.one;
        _extensionThumbnail.depth = 25;
    }

    /// <summary>
    /// セットアップ
    /// </summary>
    /// <param name="itemData"></param>
    /// <param name="convertData"></param>
    /// <param name="extensionData"></param>
    /// <param name="changeItemData"></param>
    public void Setup(
        UserGameItemLargeData itemData,
        UserGameItemLargeData convertData,
        UserExtensionLargeData extensionData,
        UserGameItemLargeData changeItemData)
    {
        // This is kept for Finish, which switches the base icon to show this item.
        _changeItemData = changeItemData;

        // アイテムセットアップ
        _itemThumbnail.SetGameItemData(itemData, 1);

        // 派生アイテムと拡張どちらかのみが渡ってくる
        if (convertData != null)
        {
            // If both are given, the converted item wins. If both are null, the extension icon
            // keeps whatever it showed before.
            _extensionThumbnail.SetGameItemData(convertData, 1);
        }
        else if (extensionData != null)
        {
            _extensionThumbnail.SetExtensionData(extensionData);
        }

        ItemSetting();
    }

    /// <summary>
    /// サムネイル表示の初期化
    /// </summary>
    private void ItemSetting()
    {
        // ------------------------------------------------
        // 初期化
        _itemThumbnailContainer.transform.localPosition = _defaultItemPosition;
        _extensionThumbnailContainer.transform.localPosition = _defaultExtensionPosition;
        _extensionThumbnailContainer.gameObject.SetActive(true);

        _itemCoverColor.gameObject.SetActive(false);
        _itemCoverColor.alpha = 0f;
        _extensionColor.gameObject.SetActive(false);
        _extensionColor.alpha = 0f;

        // The clips are stopped first so the Play calls below restart them instead of continuing.
        _itemMotion.GetComponent<Animation>().Stop();
        _extensionMotion.GetComponent<Animation>().Stop();

        _itemThumbnail.transform.localPosition = Vector3.zero;
        _lightContainer.gameObject.SetActive(false);

        // アイコンを表示
        _itemMotion.GetComponent<Animation>().Play("TrainingThumbnailShow");
        // A normalizedTime of 0.5 starts the item icon halfway through the show clip, while the
        // extension icon starts from the beginning at 0.
        _itemMotion.GetComponent<Animation>()["TrainingThumbnailShow"].normalizedTime = 0.5f;
        _extensionMotion.GetComponent<Animation>().Play("TrainingThumbnailShow");
        _extensionMotion.GetComponent<Animation>()["TrainingThumbnailShow"].normalizedTime = 0.0f;

        transform.localPosition = _defaultPosition;
    }

    /// <summary>ヒットアニメーション</summary>
    public void Hit(OnHitDelegate onHitCallback)
    {
        _onHitCallback = onHitCallback;

        StartCoroutine(CoHitAnimatioin());
    }

    private IEnumerator CoHitAnimatioin()
    {
        // The show clips are stopped so their keyframes do not override the position tweens below.
        _itemMotion.GetComponent<Animation>().Stop();
        _extensionMotion.GetComponent<Animation>().Stop();

        // Both icons slide to their local origin over 0.3 seconds while the hit clip plays on this
        // object.
        HOTween.To(_itemMotion.transform, 0.3f,
            new TweenParms()
                .Prop("localPosition", Vector3.zero));

        HOTween.To(_extensionMotion.transform, 0.3f,
            new TweenParms()
                .Prop("localPosition", Vector3.zero));

        var animation = GetComponent<Animation>();
        animation.Play("ItemMergeHitAnimation");

        // This polls once per frame until the hit clip ends, and only then is the callback
        // invoked.
        while (animation.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        if (_onHitCallback != null)
        {
            _onHitCallback();
        }
    }

    /// <summary>マージ</summary>
    public void Merge(int index, OnSparkDelegate onSparkCallback)
    {
        _onSparkCallback = onSparkCallback;

        StartCoroutine(CoMergeAnimation(index));
    }

    /// <summary>
    /// Only the values 0, 1 and 2 start a clip. For any other value the loop waits only on a clip
    /// already playing, and may invoke the callback at once.
    /// </summary>
    private IEnumerator CoMergeAnimation(int i)
    {
        var animation = GetComponent<Animation>();

        if (i == 0)
        {
            // The shake starts only in the first stage and keeps running through the later stages
            // until Stop calls ShakeStop.
            _itemMotion.Setup();
            _itemMotion.ShakeLoop(5f, 0.01f);
            _extensionMotion.Setup();
            _extensionMotion.ShakeLoop(5f, 0.01f);
            animation.Play("ItemMergeSparkFirstAnimation");
        }
        else if (i == 1)
        {
            animation.Play("ItemMergeSparkSecondAnimation");
        }
        else if (i == 2)
        {
            animation.Play("ItemMergeSparkThirdAnimation");
        }

        while (animation.isPlaying)
        {
            yield return new WaitForEndOfFrame();
        }

        if (_onSparkCallback != null)
        {
            _onSparkCallback();
        }

        // After the third stage the cover over the item fades in over 1.5 seconds.
        if (i == 2)
        {
            _itemCoverColor.gameObject.SetActive(true);
            _itemCoverColor.ChangeAlpha(1f, 1.5f);
        }
    }

    /// <summary>停止</summary>
    private void Stop()
    {
        // This halts the Hit, Merge and LevelUp coroutines, so the callback of an interrupted Hit
        // or Merge never fires.
        StopAllCoroutines();

        var animation = GetComponent<Animation>();

        if (animation.isPlaying)
        {
            animation.Stop();
        }

        _itemMotion.ShakeStop();
        _extensionMotion.ShakeStop();
    }

    /// <summary>完了</summary>
    public void Finish()
    {
        Stop();

        transform.localPosition = new Vector3(0f, 50f, 0f);
        _itemThumbnailContainer.transform.localPosition = Vector3.zero;

        _motionContainer.transform.localPosition = Vector3.zero;
        _motionContainer.transform.localRotation = Quaternion.Euler(Vector3.zero);

        // カバー非表示
        _itemCoverColor.gameObject.SetActive(false);

        // 拡張は消す
        _extensionThumbnailContainer.gameObject.SetActive(false);

        _lightContainer.gameObject.SetActive(true);
        // This swaps the base icon to the result item stored by Setup, while the light is shown
        // around it.
        _itemThumbnail.SetGameItemData(_changeItemData, 1);

        _itemMotion.GetComponent<Animation>().Play("TrainingThumbnailShow");
    }

    #region レベルアップ用

    /// <summary> レベルアップ演出 </summary>
    public void LevelUp()
    {
        StartCoroutine(ColevelupAnimatioin());
    }

    public IEnumerator ColevelupAnimatioin()
    {
        // The sequence fades in over 0.3 seconds, holds for 1 second, fades out over 0.5 seconds,
        // waits 1 second and then hides.
        _itemCoverColor.alpha = 0f;
        _itemCoverColor.gameObject.SetActive(true);
        _itemCoverColor.ChangeAlpha(1f, 0.3f);
        yield return new WaitForSeconds(1f);

        // 戻す
        _itemCoverColor.ChangeAlpha(0f, 0.5f);
        yield return new WaitForSeconds(1f);
        _itemCoverColor.gameObject.SetActive(false);

        // The show clip is stopped so it cannot fight the jump, and it is replayed once the jump
        // ends.
        _itemMotion.GetComponent<Animation>().Stop("TrainingThumbnailShow");

        // 跳ねる
        var itemThumbnailContainerAnimation = _itemThumbnailContainer.GetComponent<Animation>();
        itemThumbnailContainerAnimation.Play("TrainingThumbnailJump");
        while (itemThumbnailContainerAnimation.IsPlaying("TrainingThumbnailJump"))
        {
            yield return new WaitForEndOfFrame();
        }

        // 戻りのアニメーションを再生
        _itemMotion.GetComponent<Animation>().Play("TrainingThumbnailShow");
    }

    #endregion レベルアップ用
}
