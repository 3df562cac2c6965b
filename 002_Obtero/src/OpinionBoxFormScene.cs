/*
 * Runs a three-page opinion form: pick categories, type the text, then confirm and send. The three
 * pages lie 1000 apart on x under _tweenRoot, and a tween slides between them. _phase records the
 * page shown, and every tap and back press checks it. The draft (the category bits and the text)
 * is cached as JSON: on start the user may resume a cached draft, then a coroutine saves it every
 * frame that it changes, until a successful send ends the loop and deletes the cache. Init and
 * Format add and remove the event hooks in pairs.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Holoville.HOTween;
using Beltelio;
using Obtero.Service;
using Obtero.Models.Data;

public class OpinionBoxFormScene : SceneRoot
{
    /// <summary>
    /// One row pairs a toggle, its label and its category; StartScene writes the label from the
    /// category.
    /// </summary>
    [Serializable]
    public class CheckBoxAndCategory
    {
        [SerializeField]
        public UIToggle checkBox;

        [SerializeField]
        public UILabel label;

        [SerializeField]
        public Category category;
    }

    /// <summary>
    /// Bit flags, so the checked categories OR into one int: Inquiry and Game give 2 | 4 = 6.
    /// </summary>
    [Flags]
    public enum Category
    {
        None = 0,

        Other = 1 << 0,
        Inquiry = 1 << 1,
        Game = 1 << 2,
        Skill = 1 << 3,
        Event = 1 << 4,
        Item = 1 << 5,
        Cutie = 1 << 6,
        Matching = 1 << 7
    }

    public enum Phase
    {
        Category,
        Input,
        Confirm
    }

    private class CacheData : IExportable
    {
        /// <summary>
        /// The Category bits as an int, the same value that is sent to the server.
        /// </summary>
        public int categories = 0; // Category
        public string text = string.Empty;
    }

    /// <summary>
    /// Moving the root left by 1000 or 2000 brings the input page or the confirm page into view.
    /// </summary>
    private static readonly Vector3 _categoryPosition = new Vector3(0.00f, 0.00f, 0.00f);
    private static readonly Vector3 _inputPosition = new Vector3(-1000.00f, 0.00f, 0.00f);
    private static readonly Vector3 _confirmPosition = new Vector3(-2000.00f, 0.00f, 0.00f);

    [SerializeField]
    private Transform _tweenRoot;

    [SerializeField]
    private List<CheckBoxAndCategory> _checkBoxs;

    private UIToggle _inquiryCheckBox;

    [SerializeField]
    private OpinionBoxFormInput _input;

    [SerializeField]
    private OpinionBoxFormConfirmPanel _confirm;

    [SerializeField]
    private GameObject _popShield;

    [SerializeField]
    private PopObject _completePopUp;

    [SerializeField]
    private PopObject _inquiryPopUp;

    private JsonCacheManager<CacheData> _cacheManager = new JsonCacheManager<CacheData>("opinion_box_cache");
    private Phase _phase;
    private CacheData _cacheData;
    /// <summary>
    /// Set once the resume choice is made and cleared on a successful send; it drives the save
    /// loop.
    /// </summary>
    private bool _cacheEnabled;

    public override void Awake()
    {
        // The header, navigation and footer come with this scene, as its scene file named them.
        relativeScenes = new string[] { "CommonScene" };
        base.Awake();
    }

    public static string CategoryToLabelText(Category category)
    {
        // Example: Category.Skill reads the key "opinion_category_skill".
        return Localization.instance.Get("opinion_category_" + category.ToString().ToLower());
    }

    private UIToggle inquiryCheckBox
    {
        get
        {
            // Searched lazily for the first row with Inquiry; if no row has it, the field stays
            // null and is searched again on the next read.
            if (_inquiryCheckBox == null)
            {
                foreach (var checkBoxAndCategory in _checkBoxs)
                {
                    if (checkBoxAndCategory.category == Category.Inquiry)
                    {
                        _inquiryCheckBox = checkBoxAndCategory.checkBox;
                        break;
                    }
                }
            }
            return _inquiryCheckBox;
        }
    }

    public override void Init()
    {
        _phase = Phase.Category;
        _tweenRoot.localPosition = _categoryPosition;

        _popShield.gameObject.SetActive(false);

        _input.Init();

        // Removed again in Format.
        EventDelegate.Add(inquiryCheckBox.onChange, OnChangeInquiryCheck);

        base.Init();
    }

    public override void Format()
    {
        EventDelegate.Remove(inquiryCheckBox.onChange, OnChangeInquiryCheck);
        _input.Format();
        base.Format();
    }

    public override void StartScene()
    {
        base.StartScene();

        foreach (var checkBoxAndCategory in _checkBoxs)
        {
            checkBoxAndCategory.label.text = CategoryToLabelText(checkBoxAndCategory.category);
            // Clears handlers that the category toggles were set up with. Inquiry's handler is
            // added again after this loop.
            checkBoxAndCategory.checkBox.onChange.Clear();
        }
        EventDelegate.Add(inquiryCheckBox.onChange, OnChangeInquiryCheck);

        StartCoroutine(CoStartScene());
    }

    void TrySaveCache()
    {
        // Nothing is saved before CoStartScene has settled the draft object.
        if (_cacheData == null)
            return;

        var categories = Category.None;
        foreach (var checkBoxAndCategory in _checkBoxs)
        {
            if (checkBoxAndCategory.checkBox.value)
            {
                categories |= checkBoxAndCategory.category;
            }
        }

        // Writes only when the categories or the text differ from the last save, so idle frames
        // cost no file write.
        if (_cacheData.categories == (int)categories && _cacheData.text == _input.value)
        {
            return;
        }

        _cacheData.text = _input.value;
        _cacheData.categories = (int)categories;
        _cacheManager.TrySave(_cacheData);
    }

    IEnumerator CoStartScene()
    {
        var waitFrame = true;
        var hasCache = false;
        var shouldResume = false;

        if (_cacheManager.TryLoad(out _cacheData))
        {
            // A cache with no categories counts as no draft, even if it holds text.
            hasCache = (_cacheData.categories != 0);
        }

        if (hasCache)
        {
            SystemMessageManager.Instance.OpenDialog(
                Localization.instance.Get("opinion_box_resume_from_cache_title"),
                Localization.instance.Get("opinion_box_resume_from_cache_body"),
                button1: SystemMessageManager.DialogButtonType.No,
                onClickedButton1: () =>
                    {
                        // "No" deletes the stored draft; "Yes" keeps it and restores it below.
                        _cacheManager.TryRemove();
                        waitFrame = false;
                        shouldResume = false;
                    },
                seButton1: SeId.Button,
                button2: SystemMessageManager.DialogButtonType.Yes,
                onClickedButton2: () =>
                    {
                        waitFrame = false;
                        shouldResume = true;
                    },
                seButton2: SeId.Button
                );

            // Polls each frame until a dialog button is pressed.
            while (waitFrame)
            {
                yield return null;
            }
        }

        if (shouldResume)
        {
            foreach (var checkBoxAndCategory in _checkBoxs)
            {
                // Example: cached 6 with Game (4) gives 6 & 4 = 4, so the box is checked; with
                // Skill (8) it gives 0, so the box is unchecked.
                var hasFlag = (_cacheData.categories & (int)checkBoxAndCategory.category) == (int)checkBoxAndCategory.category;
                checkBoxAndCategory.checkBox.value = hasFlag;
            }
            // Setting the value also resets the input's scroll position.
            _input.value = _cacheData.text;
        }
        else
        {
            // A fresh, empty draft, so the first change differs from it and gets saved.
            _cacheData = new CacheData();
        }

        _cacheEnabled = true;

        // Each pass yields first and then saves, and the loop ends at the condition check after
        // _cacheEnabled is cleared.
        while (_cacheEnabled)
        {
            yield return null;
            TrySaveCache();
        }
    }

    void TweenToCategory()
    {
        // The clear shield blocks taps while the page slides and is hidden when the tween
        // completes.
        ShieldManager.Instance.DisplayClearShield();
        _phase = Phase.Category;
        HOTween.To(_tweenRoot, 0.15f, new TweenParms()
            .Prop("localPosition", _categoryPosition)
            .Ease(EaseType.EaseInOutSine)
            .OnComplete(() => ShieldManager.Instance.HideClearShield()));
    }

    void TweenToInput()
    {
        ShieldManager.Instance.DisplayClearShield();
        _phase = Phase.Input;
        HOTween.To(_tweenRoot, 0.15f, new TweenParms()
            .Prop("localPosition", _inputPosition)
            .Ease(EaseType.EaseInOutSine)
            .OnComplete(() => ShieldManager.Instance.HideClearShield()));
    }

    void TweenToConfirm()
    {
        ShieldManager.Instance.DisplayClearShield();

        // The confirm page is filled before the slide, so its layout runs while it moves into
        // view.
        _confirm.CopyToConfirm(_checkBoxs, _input.value);
        _phase = Phase.Confirm;
        HOTween.To(_tweenRoot, 0.15f, new TweenParms()
            .Prop("localPosition", _confirmPosition)
            .Ease(EaseType.EaseInOutSine)
            .OnComplete(() => ShieldManager.Instance.HideClearShield()));
    }

    public void OnChangeInquiryCheck()
    {
        // Reacts only when Inquiry becomes checked on the category page. Unchecking it in the
        // popup callback raises onChange again, which returns here because the value is false.
        if (_phase != Phase.Category || !inquiryCheckBox.value)
        {
            return;
        }

        ShieldManager.Instance.DisplayClearShield();
        _popShield.gameObject.SetActive(true);

        _inquiryPopUp.PopUp(() =>
        {
            // The callback unticks Inquiry and hides the clear shield; _popShield stays up until
            // PopDownInquiryPopUp.
            inquiryCheckBox.value = false;
            ShieldManager.Instance.HideClearShield();
        });
    }

    public void OnTapCategoryDecideButton()
    {
        if (_phase != Phase.Category)
        {
            return;
        }

        // At least one category must be checked before the input page opens.
        var isSomeChecked = false;
        foreach (var checkBoxAndCategory in _checkBoxs)
        {
            if (checkBoxAndCategory.checkBox.value)
            {
                isSomeChecked = true;
                break;
            }
        }

        if (!isSomeChecked)
        {
            SystemMessageManager.Instance.OpenDialog(
                Localization.instance.Get("opinion_error_title"),
                Localization.instance.Get("opinion_error_message_category_empty")
                );

            return;
        }

        TweenToInput();
    }

    public void OnTapConfirmButton()
    {
        // Ignored while the text input is open; it must be closed first.
        if (_phase != Phase.Input || _input.isOpenInput)
        {
            return;
        }

        // Whitespace alone is rejected: "   " trims to length 0.
        if (String.IsNullOrEmpty(_input.value) || _input.value.Trim().Length < 1)
        {
            SystemMessageManager.Instance.OpenDialog(
                Localization.instance.Get("opinion_error_title"),
                Localization.instance.Get("opinion_error_message_input_empty")
                );

            return;
        }

        // Text over the limit shows the error with the limit filled in.
        if (!_input.isValid)
        {
            SystemMessageManager.Instance.OpenDialog(
                Localization.instance.Get("opinion_error_title"),
                string.Format(Localization.instance.Get("opinion_error_message_input_over"), OpinionBoxFormInput.characterLimit)
                );

            return;
        }

        TweenToConfirm();
    }

    public void OnTapSendDemandButton()
    {
        if (_phase != Phase.Confirm)
        {
            Debug.Log(_phase);
            return;
        }

        // The shield stays up during the request; the error path hides it, and on success the
        // completion popup's callback hides it.
        ShieldManager.Instance.DisplayClearShield();

        var categories = Category.None;
        foreach (var checkBoxAndCategory in _checkBoxs)
        {
            if (checkBoxAndCategory.checkBox.value)
            {
                categories |= checkBoxAndCategory.category;
            }
        }

        OpinionBoxServiceGenerated.New().Register(
            (int)categories,
            _input.value,
            () =>
            {
                // Stops the save loop and deletes the draft once the server accepts the opinion.
                _cacheEnabled = false;
                _cacheManager.TryRemove();

                _popShield.gameObject.SetActive(true);
                _completePopUp.PopUp(() => ShieldManager.Instance.HideClearShield());
            },
            meta =>
            {
                ShieldManager.Instance.HideClearShield();
                SystemMessageManager.Instance.HandleError(meta);
            });
    }

    public void PopDownCompletePopUp()
    {
        ShieldManager.Instance.DisplayClearShield();

        // After the popup closes, the shield is removed and the scene goes back.
        _completePopUp.PopDown(() =>
        {
            _popShield.gameObject.SetActive(false);
            ShieldManager.Instance.HideClearShield();
            SceneManager.Instance.BackScene();
        });
    }

    public void PopDownInquiryPopUp()
    {
        ShieldManager.Instance.DisplayClearShield();
        _inquiryPopUp.PopDown(() =>
        {
            _popShield.gameObject.SetActive(false);
            ShieldManager.Instance.HideClearShield();
        });
    }

    public void OnTapSendInquiryMail()
    {
        SceneManager.Instance.ChangeScene<HelpDetailScene>
        (
            HelpSectionLargeData.AnchorName.Support,
            isAddHistory : true
        );
    }

    public override void OnGlobalNaviBack()
    {
        // Back steps one page at a time: Confirm goes to Input; on Input an open text input is
        // closed first, and a second press goes to Category; on Category the scene is left.
        if (_phase == Phase.Confirm)
        {
            TweenToInput();
        }
        else if (_phase == Phase.Input)
        {
            if (_input.isOpenInput)
            {
                _input.OnCloseInput();
                return;
            }

            TweenToCategory();
        }
        else
        {
            SceneManager.Instance.BackScene();
        }
    }

    public override string GetHeader()
    {
        return Localization.instance.Get("header_opinion_box");
    }

    public override HeaderType GetHeaderType()
    {
        return HeaderType.TitleWithBackground;
    }

    protected override NaviType GetNaviType()
    {
        return NaviType.NaviWithBack;
    }

    public override NaviTab GetNaviTab()
    {
        return NaviTab.Town;
    }
}
