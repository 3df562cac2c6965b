/*
 * Scene that plays the animation for applying an extension or a converted item. Init reads the
 * shared extension state and its selected item, and InitWithParam copies the incoming SceneParam
 * into fields. InitAsync then hands all of this to StrengthenAnimation with two callbacks, which
 * write the selection back into the state and return to the previous scene. StartScene lifts the
 * shield and either shows the animation-skip explanation first or plays at once.
 */
using Obtero;
using Obtero.Models.Data;
using Obtero.Service;
using Obtero.Util;
using UnityEngine;

/// <summary>
/// 適用アニメーションシーン
/// </summary>
public class SubmitExtensionAnimationScene : SceneRoot
{
    [SerializeField] private StrengthenAnimation _submitExtensionAnimation;

    private UserGameItemLargeData _selectedGameItem;
    private UserGameItemLargeData _submitedGameItem;
    private UserGameItemLargeData _convertGameItem;
    private UserExtensionLargeData _userExtension;

    /// <summary>
    /// This state object is shared with other scenes. The callbacks write the selection into it
    /// before calling BackScene.
    /// </summary>
    private Obtero.Models.State.ExtensionState _state;

    // スキルアップ
    private bool _isNormalSkillLevelUp;
    private bool _isActiveSkillLevelUp;

    private bool _isInTutorial;
    private bool _isHideSubButton;

    public override void InitAsync(System.Action onComplete)
    {
        if (_selectedGameItem != null && _submitedGameItem != null)
        {
            // When the sub button is hidden, this stays null and is passed to Setup as null.
            StrengthenAnimation.OnCompleteDelegate subCallback = null;
            if (!_isHideSubButton)
            {
                subCallback = () =>
                {
                    // The sub path keeps the submitted item selected and clears the extension
                    // before going back.
                    _state.selectedGameItem = _submitedGameItem;
                    _state.selectedExtension = null;
                    Beltelio.Singleton<SceneManager>.Instance.BackScene();
                };
            }

            _submitExtensionAnimation.Setup(
                _selectedGameItem,
                _convertGameItem,
                _userExtension,
                _submitedGameItem,
                () =>
                {
                    // The main path clears both the item and the extension selection before going
                    // back.
                    _state.selectedGameItem = null;
                    _state.selectedExtension = null;
                    Beltelio.Singleton<SceneManager>.Instance.BackScene();
                },
                subCallback,
                _isNormalSkillLevelUp,
                _isActiveSkillLevelUp);
        }

        // The base call runs whether or not the animation was set up. Setup is skipped when either
        // the selected item from Init or the submitted item from InitWithParam is null.
        base.InitAsync(onComplete);
    }

    public override void Init()
    {
        base.Init();

        _state = ExtensionServiceGenerated.New().GetState();
        _selectedGameItem = _state.selectedGameItem;
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        // A null or other-typed parameter leaves every field at its default: null data and false
        // flags.
        var param = sceneParam as SceneParam;
        if (param != null)
        {
            _submitedGameItem = param.submitedGameItem;
            _convertGameItem = param.convertGameItem;
            _userExtension = param.userExtension;
            _isNormalSkillLevelUp = param.isNormalSkillLevelUp;
            _isActiveSkillLevelUp = param.isActiveSkillLevelup;
            _isInTutorial = param.isInTutorial;
            _isHideSubButton = param.isHideSubButton;
        }
    }

    public override void StartScene()
    {
        base.StartScene();

        Beltelio.Singleton<ShieldManager>.Instance.HideAlphaShield(0f, () =>
        {
            // スキップ説明見たかどうか; チュートリアル中は見せない
            var explan = TutorialManager.Explanation.AnimationSkip;
            var read = Beltelio.Singleton<TutorialManager>.Instance.HasReadExplanation(explan);
            // On a first viewing outside the tutorial the explanation board opens, and closing it
            // plays with skipping allowed.
            if (read == false && !_isInTutorial)
            {
                var param = new ExplanationBoardScene.SceneParam(
                    explan,
                    () => Play(false),
                    0.1f
                );
                ExplanationBoardScene.Open(param);
            }
            else
            {
                // In the tutorial skipping is disabled. After the explanation has already been
                // read, skipping is allowed.
                Play(_isInTutorial);
            }
        });
    }

    private void Play(bool unableSkip = false)
    {
        Beltelio.Singleton<SoundManager>.Instance.PlaySE(SeId.SubmitExtension);
        _submitExtensionAnimation.Play(unableSkip);
    }

    public override void Format()
    {
        base.Format();
    }

    #region パラメータ
    /// <summary>
    /// This carries the inputs for InitWithParam. The submitted item is required for the animation
    /// to be set up.
    /// </summary>
    public class SceneParam
    {
        public UserGameItemLargeData submitedGameItem
        {
            get; set;
        }

        public UserGameItemLargeData convertGameItem
        {
            get; set;
        }

        public UserExtensionLargeData userExtension
        {
            get; set;
        }

        public bool isNormalSkillLevelUp
        {
            get;
            set;
        }

        public bool isActiveSkillLevelup
        {
            get;
            set;
        }

        public bool isInTutorial
        {
            get;
            set;
        }

        public bool isHideSubButton
        {
            get;
            set;
        }
    }
    #endregion パラメータ
}
