/*
 * Shows a board that slides in with a title, an explanation image and, on most boards, a character
 * who speaks a list of lines. Open adds the scene through SceneManager with a SceneParam.
 * InitWithParam turns the explanation into an ExplanationData entry and starts loading the image.
 * StartScene then calls Show, either at once or after startDelay, and Show tweens the board in and
 * slides the character in with the first line. Each tap on the button root plays the next line;
 * once no lines are left, Complete marks the explanation read, tweens the board out, and
 * OnPlayRemove calls onComplete before Remove. Init and Format reset the shared state
 * (_sceneParam, _data, _serifIndex) between uses.
 */
using System;
using UnityEngine;
using Beltelio;
using Obtero.Assets;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Service;
using Holoville.HOTween;

/// <summary>
/// 各機能の説明ボード表示シーンのコード。
/// </summary>
public class ExplanationBoardScene : SceneRoot
{
    /// <summary>
    /// ボードルート。
    /// </summary>
    [SerializeField]
    private Transform _boardRoot;

    /// <summary>
    /// キャラ台詞表示用インスタンス。
    /// </summary>
    [SerializeField]
    private CharacterTalker _character;

    /// <summary>
    /// 戻るボタンのルート。
    /// ボードの表示演出が終わるまで非表示にしておくために使う。
    /// </summary>
    [SerializeField]
    private GameObject _buttonRoot;

    /// <summary>
    /// タイトルラベル。
    /// </summary>
    [SerializeField]
    private UILabel _titleLabel;

    /// <summary>
    /// 説明画像テクスチャ。
    /// </summary>
    [SerializeField]
    private UITexture _contentTexture;

    /// <summary>
    /// 「てさぐり ボタン」テキスト。
    /// ボードの表示演出が終わるまで非表示にしておくために使う。
    /// </summary>
    [SerializeField]
    private ColorObjectLoop _nextText;

    /// <summary>
    /// シーンパラメータ。
    /// </summary>
    private ExplanationBoardScene.SceneParam _sceneParam;

    /// <summary>
    /// Set by InitWithParam from GetExplanationData and cleared by Format. It stays null when the
    /// explanation has no entry, and Show then logs an error and does nothing.
    /// </summary>
    private ExplanationData _data;

    /// <summary>
    /// 次に出力するセリフのインデックス。
    /// </summary>
    private int _serifIndex;

    #region シーンパラメータ

    /// <summary>
    /// Called by OnPlayRemove after the exit tween ends and before the scene is removed.
    /// </summary>
    public delegate void CompleteDelegate();

    /// <summary>
    /// シーンパラメータクラス。
    /// </summary>
    public class SceneParam
    {
        // =====================================================================
        // field
        // =====================================================================

        /// <summary>
        /// 表示する説明の属性。
        /// </summary>
        public TutorialManager.Explanation explanation;

        /// <summary>
        /// シーンを閉じる時に入る、任意のコールバック関数。
        /// </summary>
        public CompleteDelegate onComplete;

        /// <summary>
        /// 再生開始までの遅延秒数。
        /// </summary>
        public float startDelay;

        // =====================================================================
        // public method
        // =====================================================================

        public SceneParam(
            TutorialManager.Explanation explanation, CompleteDelegate onComplete = null, float startDelay = 0.1f)
        {
            // startDelay defaults to 0.1 seconds. StartScene only delays Show when the value is
            // above zero, so passing 0 shows the board at once.
            this.explanation = explanation;
            this.onComplete = onComplete;
            this.startDelay = startDelay;
        }
    }

    #endregion

    #region 説明データ

    /// <summary>
    /// Read-only description of one board. It holds the title, the texture name (which also builds
    /// the tap-hint sprite name), the speaking character type (None means no character), the id
    /// used to look up the character's name, and the lines in play order.
    /// </summary>
    private class ExplanationData
    {
        public readonly string title;
        public readonly string textureName;
        public readonly CharacterType characterType;
        public readonly int id;
        /// <summary>
        /// messages[0] is spoken during the slide-in, and each tap plays one later entry. Because
        /// Show sets _serifIndex to 1, a list of length 1 makes the first tap close the board.
        /// </summary>
        public readonly string[] messages;

        public ExplanationData(
            string title, string textureName, CharacterType characterType, int id, params string[] messages)
        {
            this.title = title;
            this.textureName = textureName;
            this.characterType = characterType;
            this.id = id;
            this.messages = messages;
        }
    }

    #endregion

    #region ボード演出関連データ

    /// <summary>
    /// ボードの非表示位置。
    /// </summary>
    private static readonly Vector3 POS_BOARD_OUT = new Vector3(0f, 1136f, 0f);

    /// <summary>
    /// ボードの出現にかかる秒数。
    /// </summary>
    private const float _appearDuration = 0.5f;

    /// <summary>
    /// ボードの出現イージング。
    /// </summary>
    private const EaseType _appearEase = EaseType.EaseInOutBack;

    /// <summary>
    /// キャラ表示の遅延。
    /// </summary>
    private const float _appearCharacterDelay = 0.5f;

    /// <summary>
    /// ボードの退場にかかる秒数。
    /// </summary>
    private const float _removeDuration = 0.5f;

    /// <summary>
    /// ボードの退場イージング。
    /// </summary>
    private const EaseType _removeEase = EaseType.EaseOutCubic;

    #endregion

    /// <summary>
    /// 説明ボードシーンを開く。
    /// </summary>
    /// <param name="explanation"></param>
    public static void Open(TutorialManager.Explanation explanation)
    {
        // Takes the constructor defaults: no completion callback and a 0.1 second start delay.
        var param = new SceneParam(explanation);

        Open(param);
    }

    /// <summary>
    /// 説明ボードシーンを開く。
    /// </summary>
    /// <param name="sceneParam"></param>
    public static void Open(SceneParam sceneParam)
    {
        // Passes the parameter by the name sceneParam; this class reads it back in InitWithParam
        // and casts it to SceneParam.
        Singleton<SceneManager>.Instance.AddScene<ExplanationBoardScene>(sceneParam: sceneParam);
    }

    /// <summary>
    /// Adds two things at runtime. One is the UIButtonMessage that sends taps on the button root to
    /// OnTapComplete by method name. The other is one UISprite child under the hint text, which
    /// OnAppearBoard later finds with GetComponentInChildren and renames.
    /// </summary>
    public override void Awake()
    {
        base.Awake();
        // The scene file wired the button under the button root to OnTapComplete.
        UIButtonMessage m = _buttonRoot.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapComplete";
        // The scene file put the tap hint's sprite under the next text; a board without a character shows it.
        NGUITools.AddChild<UISprite>(_nextText.gameObject);
    }

    /// <summary>
    /// Resets a reused instance so nothing can be tapped before the entry animation ends: the
    /// button and hint are hidden, the line index is 0 and the board is off-screen.
    /// </summary>
    public override void Init()
    {
        base.Init();

        _buttonRoot.SetActive(false);
        _nextText.gameObject.SetActive(false);
        _serifIndex = 0;
        _boardRoot.localPosition = POS_BOARD_OUT;
    }

    public override void InitWithParam(object sceneParam)
    {
        base.InitWithParam(sceneParam);

        // Any other kind of parameter leaves _sceneParam and _data as they are, so Show later logs
        // an error instead of showing a board.
        if (sceneParam != null && sceneParam is SceneParam)
        {
            _sceneParam = (SceneParam)sceneParam;

            _data = GetExplanationData(_sceneParam.explanation);
            if (_data == null)
            {
                // Returning here skips the title and the image. _data stays null, so Show refuses
                // to run.
                Debug.LogError("尚未對應的Explanation: " + _sceneParam.explanation);
                return;
            }

            _titleLabel.text = _data.title;
            
            // AssetInfo maps the texture name to a bundle and an asset name. The load runs
            // asynchronously, and the texture is sized to its native pixels only when the load
            // succeeds.
            var info = AssetInfo.FromExplanationName(_data.textureName);
            _contentTexture.Show(info.AssetBundleName, info.AssetName).OnCompleted(op =>
            {
                if (op.Success) _contentTexture.MakePixelPerfect();
            });
        }
    }

    public override void InitAsync(Action onComplete)
    {
        // The base InitAsync, and so its onComplete, runs only from the shield's callback, so the
        // alpha shield is up before the scene finishes initialising. Format hides it again.
        Singleton<ShieldManager>.Instance.DisplayAlphaShield(() => base.InitAsync(onComplete));
    }

    public override void StartScene()
    {
        // With the default 0.1, Show is called by name via Invoke 0.1 seconds later. With 0 or a
        // negative delay, Show runs synchronously before base.StartScene.
        if (_sceneParam != null && 0f < _sceneParam.startDelay)
        {
            Invoke("Show", _sceneParam.startDelay);
        }
        else
        {
            Show();
        }

        base.StartScene();
    }

    public override void Format()
    {
        base.Format();

        // Clearing these stops a reused instance from replaying the previous explanation. The
        // shield shown in InitAsync is also faded out here over 0.1 seconds.
        _data = null;
        _sceneParam = null;

        // シールド消去
        Beltelio.Singleton<ShieldManager>.Instance.HideAlphaShield(0.1f);
    }

    /// <summary>
    /// 説明ボードを表示する。
    /// </summary>
    private void Show()
    {
        // パラメータに不備はないか。
        if (_sceneParam == null ||
            _sceneParam.explanation == TutorialManager.Explanation.None ||
            _data == null)
        {
            // This also catches a failed lookup in InitWithParam, because _data stays null in that
            // case.
            Debug.LogError("不正確的參數");
            return;
        }

        _buttonRoot.gameObject.SetActive(false);

        // Put back at the start point even if Init already did it, so the tween below always
        // starts from off-screen.
        _boardRoot.localPosition = POS_BOARD_OUT;

        // Boards without a character skip this block; OnAppearBoard enables their button instead.
        if (IsShowingCharacter())
        {
            string name = null;
            SpriteNameUtil.ColorType colorType = SpriteNameUtil.ColorType.Default;

            switch (_data.characterType)
            {
                // A Cutie takes its name from GetCutie(id) and gets a pink balloon. An NPC takes
                // its name from npcs[id] and keeps the default color. Any other type leaves the
                // name null.
                case CharacterType.Cutie:
                    // キュートの場合
                    name = Obtero.Common.MasterDataManager.GetCutie(_data.id).name;
                    colorType = SpriteNameUtil.ColorType.Pink;
                    break;
                case CharacterType.Npc:
                    // NPCの場合
                    name = Obtero.Common.MasterDataManager.npcs[_data.id].name;
                    break;
            }

            // _serifIndex is 0 here after Init, so the first line is spoken during the slide-in.
            _character.SetUp(_data.id, name, _data.messages[_serifIndex]);
            _character.SetBalloonColor(colorType);
            _character.SlideReady();
            // The button is shown only after the first line finishes playing, so a tap cannot
            // advance before the opening line ends.
            _character.SlideIn(_appearCharacterDelay, () =>
            {
                _character.PlayMessage(() =>
                {
                    _buttonRoot.SetActive(true);
                });
            });
        }

        _serifIndex = 1;

        // ボードイン演出
        var tweenParams = new TweenParms();
        // Tweens from POS_BOARD_OUT to the origin in 0.5 seconds with EaseInOutBack, then calls
        // OnAppearBoard.
        tweenParams.Prop("localPosition", Vector3.zero);
        tweenParams.Ease(_appearEase);
        tweenParams.OnComplete(OnAppearBoard);
        HOTween.To(_boardRoot, _appearDuration, tweenParams);
    }

    /// <summary>
    /// ボードが現れた時に呼ばれる。
    /// </summary>
    private void OnAppearBoard()
    {
        // For boards without a character, this is the only place the button is shown, and the tap
        // hint appears with it.
        if (!IsShowingCharacter())
        {
            // 「てさぐり ボタン」テキストの表示
            var sprite = _nextText.GetComponentInChildren<UISprite>(true);
            // The sprite name comes from the texture name. For example, "fishing_boss" gives
            // "btn_txt_touch_fishing_boss".
            sprite.spriteName = "btn_txt_touch_" + _data.textureName;
            sprite.MakePixelPerfect();
            _nextText.gameObject.SetActive(true);
            _nextText.StartLoop();
            
            _buttonRoot.SetActive(true);
        }
    }

    /// <summary>
    /// キャラが表示される場合にtrue。
    /// </summary>
    /// <returns></returns>
    private bool IsShowingCharacter()
    {
        // Reads _data, so it is only valid after InitWithParam found an entry, which Show checks
        // first.
        return (_data.characterType != CharacterType.None);
    }

    /// <summary>
    /// 戻るボタンが入力されたら呼ばれる。
    /// </summary>
    private void OnTapComplete()
    {
        // Compares the next index with the line count. With two lines and _serifIndex 1, one more
        // line plays; with _serifIndex 2, the board closes.
        if (_serifIndex < _data.messages.Length)
        {
            // まだメッセージが残っている場合
            PlayMessage();
        }
        else
        {
            // 終了
            Complete();
        }
    }

    /// <summary>
    /// メッセーを再生。
    /// </summary>
    private void PlayMessage()
    {
        // Hidden while the line plays, so taps during playback are ignored. The callback shows the
        // button again.
        _buttonRoot.SetActive(false);

        _character.PlayMessage(_data.messages[_serifIndex], () =>
        {
            _buttonRoot.SetActive(true);
        });

        // Incremented after the call, because the line to play was read with the old index.
        ++_serifIndex;
    }

    /// <summary>
    /// 完了。
    /// </summary>
    private void Complete()
    {
        // Marks the explanation read as soon as the last tap arrives, before the exit animation
        // begins.
        Singleton<TutorialManager>.Instance.ReadExplanation(_sceneParam.explanation);

        _buttonRoot.SetActive(false);
        _nextText.gameObject.SetActive(false);
        _nextText.StopLoop();
        
        PlayRemove();
    }

    /// <summary>
    /// 退場演出を再生する。
    /// </summary>
    private void PlayRemove()
    {
        // The character slides out alongside the board with the same duration and ease. It has no
        // callback, so only the board tween's completion drives teardown.
        _character.SlideOut(_removeDuration, null, _removeEase);

        var tweenParams = new TweenParms();
        tweenParams.Prop("localPosition", POS_BOARD_OUT);
        tweenParams.Ease(_removeEase);
        tweenParams.OnComplete(OnPlayRemove);
        HOTween.To(_boardRoot, _removeDuration, tweenParams);
    }

    /// <summary>
    /// 退場演出にかかった。
    /// </summary>
    private void OnPlayRemove()
    {
        // コールバック
        if (_sceneParam != null && _sceneParam.onComplete != null)
        {
            // The caller's callback runs before Remove, while this scene still exists.
            _sceneParam.onComplete();
        }

        Remove();
    }

    #region 各機能の説明データ

    /// <summary>
    /// 説明に応じたデータを返す。
    /// </summary>
    /// <param name="explanation"></param>
    /// <returns></returns>
    private ExplanationData GetExplanationData(TutorialManager.Explanation explanation)
    {
        // Builds a fresh entry on each call, looking up the localized strings at that moment.
        // None, and any value not listed, falls to the default and returns null.
        switch (explanation)
        {
            case TutorialManager.Explanation.PracticeFacility:
                return new ExplanationData(Localization.instance.Get("explanation_board_practice_facility_title"), "practice_facility", CharacterType.Cutie, 201,
                    Localization.instance.Get("explanation_board_practice_facility_0"),
                    Localization.instance.Get("explanation_board_practice_facility_1"));

            case TutorialManager.Explanation.Rankup:
                return new ExplanationData(Localization.instance.Get("explanation_board_rankup_title"), "rankup", CharacterType.Cutie, 201,
                    Localization.instance.Get("explanation_board_rankup_0"),
                    Localization.instance.Get("explanation_board_rankup_1"),
                    Localization.instance.Get("explanation_board_rankup_2"));

            case TutorialManager.Explanation.SchoolGuide :
                return new ExplanationData(Localization.instance.Get("explanation_board_school_guide_title"), "school_guide", CharacterType.Npc, 116,
                    Localization.instance.Get("explanation_board_school_guide_0"),
                    Localization.instance.Get("explanation_board_school_guide_1"));

            case TutorialManager.Explanation.Friend:
                return new ExplanationData(Localization.instance.Get("explanation_board_friend_title"), "friend", CharacterType.Cutie, 201,
                    Localization.instance.Get("explanation_board_friend_0"),
                    Localization.instance.Get("explanation_board_friend_1"),
                    Localization.instance.Get("explanation_board_friend_2"));

            case TutorialManager.Explanation.PositionWish:
                return new ExplanationData(Localization.instance.Get("explanation_board_position_wish_title"), "position_wish", CharacterType.Npc,  101,
                    Localization.instance.Get("explanation_board_position_wish_0"),
                    Localization.instance.Get("explanation_board_position_wish_1"));

            case TutorialManager.Explanation.OrderWish:
                return new ExplanationData(Localization.instance.Get("explanation_board_order_wish_title"), "order_wish", CharacterType.Npc, 101,
                    Localization.instance.Get("explanation_board_order_wish_0"));

            case TutorialManager.Explanation.MinigameBatting:
                return new ExplanationData(Localization.instance.Get("explanation_board_minigame_batting_title"), "minigame_batting", CharacterType.Npc, 101,
                    Localization.instance.Get("explanation_board_minigame_batting"));

            case TutorialManager.Explanation.MinigameSnow:
                return new ExplanationData(Localization.instance.Get("explanation_board_minigame_snowball_title"), "minigame_snowball", CharacterType.Npc, 101,
                    Localization.instance.Get("explanation_board_minigame_snowball"));

            case TutorialManager.Explanation.FishingNormal:
                return new ExplanationData(Localization.instance.Get("explanation_board_fishing_normal_title"), "fishing_normal", CharacterType.Cutie, 201,
                    Localization.instance.Get("explanation_board_fishing_normal"));

            case TutorialManager.Explanation.FishingBoss:
                // No character, so the id is never used to look up a name. The single entry lets
                // the first tap after the board appears close it.
                return new ExplanationData(Localization.instance.Get("explanation_board_fishing_boss_title"), "fishing_boss", CharacterType.None, 0,
                    string.Empty);

            case TutorialManager.Explanation.MinigameKnock:
                return new ExplanationData(Localization.instance.Get("explanation_board_minigame_knock_title"), "minigame_knock", CharacterType.Npc, 101,
                    Localization.instance.Get("explanation_board_minigame_knock"));

            case TutorialManager.Explanation.MinigameHomerun:
                return new ExplanationData(Localization.instance.Get("explanation_board_minigame_homerun_title"), "minigame_homerun", CharacterType.Cutie, 201,
                    Localization.instance.Get("explanation_board_minigame_homerun"));

            case TutorialManager.Explanation.Mission:
                return new ExplanationData(Localization.instance.Get("explanation_board_mission_title"), "mission", CharacterType.Cutie, 201,
                    Localization.instance.Get("explanation_board_mission_0"));

            case TutorialManager.Explanation.Cutie:
                return new ExplanationData(Localization.instance.Get("explanation_board_cutie_title"), "cutie", CharacterType.Cutie, 201,
                    Localization.instance.Get("explanation_board_cutie_0"));

            case TutorialManager.Explanation.SkillNote:
                return new ExplanationData(Localization.instance.Get("explanation_board_skillnote_title"), "skillnote", CharacterType.Cutie, 201,
                    Localization.instance.Get("explanation_board_skillnote_0"));

            case TutorialManager.Explanation.Showdown:
                return new ExplanationData(Localization.instance.Get("explanation_board_minigame_showdown_title"), "minigame_showdown", CharacterType.Cutie, 201,
                    Localization.instance.Get("explanation_board_minigame_showdown"));

            case TutorialManager.Explanation.Corps:
                return new ExplanationData(Localization.instance.Get("explanation_board_event_corps_title"), "event_corps", CharacterType.Cutie, 201,
                    Localization.instance.Get("explanation_board_event_corps"));

            case TutorialManager.Explanation.MinigameCorps:
                return new ExplanationData(Localization.instance.Get("explanation_board_minigame_corps_title"), "minigame_corps", CharacterType.Cutie, 201,
                    Localization.instance.Get("explanation_board_minigame_corps"));

            case TutorialManager.Explanation.Duel:
                return new ExplanationData(Localization.instance.Get("explanation_board_event_duel_title"), "event_duel", CharacterType.Cutie, 201,
                    Localization.instance.Get("explanation_board_event_duel"));

            case TutorialManager.Explanation.MinigameDuelPitching:
                return new ExplanationData(Localization.instance.Get("explanation_board_minigame_duel_title"), "minigame_duel_pitching", CharacterType.Cutie, 201,
                    Localization.instance.Get("explanation_board_minigame_duel"));

            case TutorialManager.Explanation.AnimationSkip:
                return new ExplanationData(Localization.instance.Get("explanation_board_animation_skip_title"), "animation_skip", CharacterType.Cutie, 201,
                    Localization.instance.Get("explanation_board_animation_skip_message"));

            case TutorialManager.Explanation.Cycling:
                return new ExplanationData(Localization.instance.Get("explanation_board_event_cycling_title"), "event_cycling", CharacterType.Cutie, 201,
                    Localization.instance.Get("explanation_board_event_cycling_message"));

            case TutorialManager.Explanation.RemoveSkill:
                return new ExplanationData(Localization.instance.Get("explanation_board_remove_skill_title"), "remove_skill", CharacterType.Cutie, 201,
                    Localization.instance.Get("explanation_board_remove_skill_0"),
                    Localization.instance.Get("explanation_board_remove_skill_1"));

            default:
                return null;
        }
    }

    #endregion
}
