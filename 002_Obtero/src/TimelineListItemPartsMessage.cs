/*
 * Lays out one message bubble in the timeline. SetParam resets every balloon sprite, measures the
 * text and wraps it when it is too wide or taller than one line. It then picks a normal or
 * weather-effect balloon and sizes it to the text plus an optional button. The balloonBodySprite
 * and balloonTailSprite properties show the sprite they point at and hide the previous one, so
 * only the chosen balloon is visible. A second, boosted weather icon appears only for skill
 * messages whose weather matches the current game.
 */
using Beltelio;
using Obtero;
using static Obtero.Const;
using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;
using UnityEngine;
/// <summary>
/// メッセージのListItem
/// </summary>
public class TimelineListItemPartsMessage : TimelineListItemPartsBase
{
    /// <summary>
    /// The balloon number is put into these formats; for example, number 2 gives img_balloon_body_2
    /// and img_balloon_tail_2.
    /// </summary>
    private const string BALLON_BODY_SPRITE_NAME_FORMAT = "img_balloon_body_{0}";
    private const string BALLON_TAIL_SPRITE_NAME_FORMAT = "img_balloon_tail_{0}";
    private const string BUTTON_SPRITE_NAME_FORMAT = "btn_{0}";

    /// <summary>
    /// SetBallonSprite copies OFFSET_HEIGHT or EFFECT_MESSAGE_OFFSET_HEIGHT into _messageOffset for
    /// normal and effect balloons, and BUTTON_OFFSET_HEIGHT is added below the button sprite.
    /// </summary>
    private const int BUTTON_OFFSET_HEIGHT = 10;
    private const int OFFSET_HEIGHT = 44;
    private const int EFFECT_MESSAGE_OFFSET_HEIGHT = 64;
    private const int OFFSET_WIDTH = 52;

    /// <summary>
    /// Text wider than this wraps at this width, or at MAX_SKILL_MESSAGE_WIDTH for skill messages.
    /// </summary>
    private const int MAX_MESSAGE_WIDTH = 326;

    private const int MAX_SKILL_MESSAGE_WIDTH = 290; // 輪郭の丸みを含む 

    /// <summary>
    /// A text taller than this counts as more than one line and is wrapped as well.
    /// </summary>
    private const int MIN_LINE_HEIGHT = 31;
    
    private const int WEATHER_ATTRIBUTE_BALLON_NUM = 3;

    #region Serialize
    [SerializeField]
    private int _messageAnchorPosX = 46;
    [SerializeField]
    private UILabel _text;
    [SerializeField]
    private UISprite _backgroundSprite;
    [SerializeField]
    private UISprite _backgroundSpriteArrow;
    [SerializeField]
    private UISprite _effectBalloonBodySprite; 
    [SerializeField]
    private UISprite _effectBalloonTailSprite;  
    [SerializeField]
    private UISpriteAnimation _actionIconAnimation;
    /// <summary>
    /// At 0 the text sits at _messageAnchorPosX; otherwise the sign times the text width is added.
    /// For example, sign -1, width 200 and anchor 46 give x = -154.
    /// </summary>
    [SerializeField]
    private int _messageAnchorPosXOffsetSign;
    /// <summary>
    /// SetBallonSprite overwrites this on every SetParam, so the serialized value only matters
    /// before the first call.
    /// </summary>
    [SerializeField]
    private int _messageOffset;
    [SerializeField]
    private UISprite _weatherIcon;
    [SerializeField]
    private UISprite _weatherBoostedIcon;
    [SerializeField]
    private GameObject _buttonRoot;
    [SerializeField]
    private GameObject _skillDetailButton;
    [SerializeField]
    private UIDragScrollView _skillDragScrollView;
    #endregion

    public override void Awake()
    {
        base.Awake();
        // as the prefab wired; its link button carried its sprite and collider
        WireTaps(new GameObject[] { _buttonRoot, _skillDetailButton }, new string[] { "OnClickButton", "OnClickSkillDetailButton" });
        // Adds the UISprite and BoxCollider that SetParam reads from the link button, but only
        // when the sprite is missing.
        if (_buttonRoot.GetComponent<UISprite>() == null) { _buttonRoot.AddComponent<UISprite>(); _buttonRoot.AddComponent<BoxCollider>(); }
    }

    #region Variable
    private UISprite _balloonBodySprite;
    private UISprite _balloonTailSprite;

    /// <summary>
    /// Setting a new sprite hides the previous one and shows the new one. Assigning the same sprite
    /// does nothing, and assigning null only hides the previous one.
    /// </summary>
    private UISprite balloonBodySprite
    {
        set
        {
            if (_balloonBodySprite == value)
            {
                return;
            }

            if (_balloonBodySprite != null)
            {
                _balloonBodySprite.gameObject.SetActive(false);
            }

            if (value != null)
            {
                value.gameObject.SetActive(true);
            }

            _balloonBodySprite = value;

        }
        get
        {
            return _balloonBodySprite;
        }
    }

    /// <summary>
    /// Same show/hide swap as balloonBodySprite, for the tail.
    /// </summary>
    private UISprite balloonTailSprite
    {
        set
        {
            if (_balloonTailSprite == value)
            {
                return;
            }

            if (_balloonTailSprite != null)
            {
                _balloonTailSprite.gameObject.SetActive(false);
            }

            if (value != null)
            {
                value.gameObject.SetActive(true);
            }

            _balloonTailSprite = value;

        }
        get
        {
            return _balloonTailSprite;
        }
    }
    #endregion

    #region Override
    public override int GetHeight()
    {
        // Falls back to the plain background when no balloon body is selected. The height is the
        // item's own y offset plus that sprite's height.
        var sprite = balloonBodySprite != null ? balloonBodySprite : _backgroundSprite;
        return (int)transform.localPosition.y + sprite.height;
    }

    public override void SetParam(TimelineListItem listItem, TimelineListItem.TimelineListItemParam param)
    {
        base.SetParam(listItem, param);
        // Hides every balloon and clears both properties, so a reused item never keeps the
        // previous message's balloon.
        Init();

        //まず横幅を基準に設定して、新しい横幅がピボットの位置を
        //またぐ可能性がある場合は横幅を無制限にして取得する
        _text.overflowMethod = UILabel.Overflow.ResizeFreely;

        var actionParam = param.actionParam as TimelineListItem.MessageActionParam;
        // The message is wrapped in fixed markup tags before it is measured.
        _text.text = "[000000]" + actionParam.message + "[-]";

        // In-gameチュートリアル中の場合、独演バフは sunny に決め打ち
        if (MyUserData.Instance.IsInGameTutorial() && (int)GameActionType.UseSkill == actionParam.actionType)
        {
            // This writes into the shared param, so later reads such as SetBallonSprite and the
            // skill detail dialog see the changed attribute.
            actionParam.weatherAttribute = WeatherAttribute.Sunny;
        }
        // 天候機能が無効な場合は天候なし
        if (!ApplicationLogic.IsEnableGameFunction(ApplicationLogic.GameFunction.Enable_Revive_Weather))
        {
            actionParam.weatherAttribute = WeatherAttribute.None;
        }

        // A skill message needs skill data and a non-negative phase. It controls the detail
        // button, the wrap width and whether x is repositioned.
        var isSkillMessage = actionParam.skillData != null && actionParam.phase >= 0;
        if (_skillDetailButton != null
            && _skillDragScrollView !=null)
        {
            _skillDragScrollView.ReEnable();
            _skillDetailButton.SetActive(isSkillMessage);
        }

        if (actionParam.weatherAttribute != WeatherAttribute.None)
        {
            // Three leading spaces are prepended whenever a weather attribute is set, so they
            // count in the width measured below.
            string _imageIcon = "   ";
            _text.text = _imageIcon + _text.text;
        }

        var textWidth = _text.width;
        if (textWidth > MAX_MESSAGE_WIDTH || _text.height > MIN_LINE_HEIGHT)
        {
            //行数が多い場合はWidthを折りかえせるように制限
            _text.overflowMethod = UILabel.Overflow.ResizeHeight;
            _text.width = isSkillMessage ? MAX_SKILL_MESSAGE_WIDTH : MAX_MESSAGE_WIDTH;
            textWidth = _text.width;
            _text.AssumeNaturalSize();
        }

        // Chooses the balloon and the _messageOffset that the height step below relies on.
        SetBallonSprite(actionParam);

        var buttonHeight = 0;
        if (actionParam.onClickButton != null)
        {
            _buttonRoot.SetActive(true);

            var sprite = _buttonRoot.GetComponent<UISprite>();

            sprite.spriteName = string.Format(BUTTON_SPRITE_NAME_FORMAT, actionParam.buttonNumber);
            sprite.MakePixelPerfect();

            // The button adds its own height plus 10 to the balloon and lifts the text by the same
            // amount.
            buttonHeight = sprite.height + BUTTON_OFFSET_HEIGHT;

            var boxCollider = _buttonRoot.GetComponent<BoxCollider>();

            // sprite.height / 2 is integer division, so an odd height such as 45 gives a centre of
            // 22.
            boxCollider.center = new Vector3(0f, (float)(sprite.height / 2));
            boxCollider.size = new Vector3((float)sprite.width, (float)sprite.height);

        }
        else
        {
            _buttonRoot.SetActive(false);
        }

        //背景Spriteの高さ調整
        var spriteHeight = _text.height + _messageOffset;
        // Example: text height 62 with a normal balloon gives 62 + 44 = 106, and a 40-high button
        // adds 50, for a balloon body 156 high.
        balloonBodySprite.height = spriteHeight + buttonHeight;

        if (!string.IsNullOrEmpty(actionParam.spriteAnimNamePrefix))
        {
            _actionIconAnimation.namePrefix = actionParam.spriteAnimNamePrefix;
            _actionIconAnimation.gameObject.SetActive(true);
        }
        else
        {
            _actionIconAnimation.gameObject.SetActive(false);
        }

        //テキストの位置のYは背景の高さを2で割った値にボタンの高さを足した値をセットする
        var pos = _text.transform.localPosition;
        // With the same numbers, the text's y is 106 / 2 + 50 = 103.
        pos.y = spriteHeight / 2 + buttonHeight;

        // Skill messages keep whatever x the text already had.
        if (!isSkillMessage)
        {
            if (_messageAnchorPosXOffsetSign == 0)
            {
                pos.x = _messageAnchorPosX;
            }
            else
            {
                //指定された符号と幅の組み合わせでオフセットをかける
                pos.x = _messageAnchorPosX + _messageAnchorPosXOffsetSign * textWidth;
            }
        }
        _text.transform.localPosition = pos;

        Weather.SetWeatherIcon(_weatherIcon, actionParam.weatherAttribute, Weather.IconSize.Item_30);

        // 天候ボーナスを発動中ならアイコン表示
        WeatherAttribute boostedWeather = WeatherAttribute.None;
        // Only skill-use messages can get a boosted icon, and only when their attribute matches
        // the selected game's weather (or during the tutorial); every other message passes None to
        // the helper.
        if (actionParam.actionType == (int)GameActionType.UseSkill)
        {
            boostedWeather = actionParam.weatherAttribute;

            var state = GameServiceGenerated.New().GetState();
            // 今の試合内容と違っていたら表示しない
            if (state == null || state.selectedGame == null || 
                state.selectedGame.data.weatherAttribute != actionParam.weatherAttribute)
            {
                boostedWeather = WeatherAttribute.None;
            }

            // In-gameチュートリアル中の場合、独演バフは sunny に決め打ち
            if (MyUserData.Instance.IsInGameTutorial())
            {
                boostedWeather = WeatherAttribute.Sunny;
            }
        }
        Weather.SetWeatherIcon(_weatherBoostedIcon, boostedWeather, Weather.IconSize.Chara_60);
    }
    #endregion

    #region For Use
    private void Init()
    {
        if (_backgroundSprite != null)
        {
            _backgroundSprite.gameObject.SetActive(false);
        }
        if (_backgroundSpriteArrow != null)
        {
            _backgroundSpriteArrow.gameObject.SetActive(false);
        }
        if (_effectBalloonBodySprite != null)
        {
            _effectBalloonBodySprite.gameObject.SetActive(false);
        }
        if (_effectBalloonTailSprite != null)
        {
            _effectBalloonTailSprite.gameObject.SetActive(false);
        }
        balloonBodySprite = null;
        balloonTailSprite = null;
    }

    private void SetBallonSprite(TimelineListItem.MessageActionParam param)
    {
        // A backgroundNumber of 0 or less falls back to balloon 1.
        var balloonNumber = 0 < param.backgroundNumber ? param.backgroundNumber : 1;

        balloonBodySprite = _backgroundSprite;
        balloonTailSprite = _backgroundSpriteArrow;
        _messageOffset = OFFSET_HEIGHT;

        // 独演（天候発動）かどうか
        if (param.UsedSkillMatchedToGameWehather())
        {
            // The effect balloon always uses WEATHER_ATTRIBUTE_BALLON_NUM and the larger offset,
            // whatever backgroundNumber holds.
            balloonNumber = WEATHER_ATTRIBUTE_BALLON_NUM;
            balloonBodySprite = _effectBalloonBodySprite;
            balloonTailSprite = _effectBalloonTailSprite;
            _messageOffset = EFFECT_MESSAGE_OFFSET_HEIGHT;
        }

        // If the chosen prefab lacks either sprite, the names stay as they were, while the
        // properties still point at what was just assigned.
        if (balloonBodySprite == null || balloonTailSprite == null)
        {
            return;
        }

        balloonBodySprite.spriteName = string.Format(BALLON_BODY_SPRITE_NAME_FORMAT, balloonNumber);
        balloonTailSprite.spriteName = string.Format(BALLON_TAIL_SPRITE_NAME_FORMAT, balloonNumber);
    }

    private void OnClickButton()
    {
        // The callback is read at tap time from the item's current param, after checking that it
        // is a message param.
        if (listItem != null && listItem.param != null &&
            listItem.param.actionParam is TimelineListItem.MessageActionParam)
        {
            var actionParam = (TimelineListItem.MessageActionParam)listItem.param.actionParam;
            if (actionParam.onClickButton != null)
            {
                actionParam.onClickButton(listItem.param);
            }
        }
    }

    private void OnClickSkillDetailButton()
    {
        if (listItem != null && listItem.param != null &&
            listItem.param.actionParam is TimelineListItem.MessageActionParam)
        {
            var actionParam = (TimelineListItem.MessageActionParam)listItem.param.actionParam;

            var scene = SceneManager.Instance;
            var positionType = FieldingPositionType.None;
            AbilityEntity abilityEntity = null;
            var skillData = actionParam.skillData;
            var isDeveloped = false;
            var deckNum = 0;
            System.Action onCloseEvent = null;
            var isSkillLevelUp = false;
            System.Action onLevelUpEvent = null;
            int phase = actionParam.phase;
            Obtero.Const.WeatherAttribute attr = actionParam.weatherAttribute;
            // Only the skill data, phase and weather attribute come from the message; every other
            // argument is None, null, false or 0.
            scene.AddScene<SkillDetailDialogWindow>(null, new SkillDetailDialogWindow.Param(
                positionType, abilityEntity, skillData, isDeveloped, deckNum, onCloseEvent, isSkillLevelUp, onLevelUpEvent, phase, null, null, attr, false));
        }
    }
    #endregion
}
