/*
 * Base for a tournament tree slot: it holds the line sprites, collider and button, and SetUp
 * colors the sprites and sets clickability and button visibility from a TournamentItemParam.
 * Subclasses keep their own param, call base.SetUp last and override OnClickTournamentItem, which
 * does nothing here. GetGameStartTimeIndex turns the slot's line and offset into a start-time
 * index.
 */
using UnityEngine;
using static Obtero.Const;
using Obtero.Common;

public class TournamentItem : MonoBehaviour
{
    private static int GameStartTimeIndexOffset = -2;

    public class TournamentItemParam
    {
        /// <summary>
        /// isButtonEnabled is stored as isButtonVisible; both flags default to false.
        /// </summary>
        public TournamentItemParam(Color v1Color, Color v2Color, Color hColor, bool isClickable = false, bool isButtonEnabled = false)
        {
            this.v1Color = v1Color;
            this.v2Color = v2Color;
            this.hColor = hColor;
            this.isClickable = isClickable;
            this.isButtonVisible = isButtonEnabled;
        }

        public Color v1Color { get; set; }
        public Color v2Color { get; set; }
        public Color hColor { get; set; }
        public bool isClickable { get; set; }
        public bool isButtonVisible { get; set; }
    }

    public delegate void OnClickItem(TournamentItemParam param);
    
    [SerializeField] protected BoxCollider _boxCollider;
    [SerializeField] protected UISprite _v1;
    [SerializeField] protected UISprite _v2;
    [SerializeField] protected UISprite _h;
    [SerializeField] protected Button _button;
    [SerializeField] protected UIButtonMessage _buttonMessage;
    [SerializeField] protected int _line = 1;

    public int startTimeOffset { get; set; }

    public int GetGameStartTimeIndex() {
        return _line + startTimeOffset + GameStartTimeIndexOffset;
    }

    public virtual void SetUp(TournamentItemParam param) 
    {
        // A null param greys all three sprites and turns clicks off, but leaves the button's
        // visibility as it was.
        if (param == null) {
            if (_v1 != null) {
                _v1.color = ColorSelector.GetColorByName("img_koshien_tournament_line_lose");
            }
            if (_v2 != null) {
                _v2.color = ColorSelector.GetColorByName("img_koshien_tournament_line_lose");
            }
            if (_h != null) {
                _h.color = ColorSelector.GetColorByName("img_koshien_tournament_line_lose");
            }
            if (_boxCollider != null) {
                _boxCollider.enabled = false;
                if (_button != null) {
                    _button.IsEnabled = false;
                }
            }
            return;
        }
        
        if (_v1 != null) {
            _v1.color = param.v1Color;
        }
        if (_v2 != null) {
            _v2.color = param.v2Color;
        }
        if (_h != null) {
            _h.color = param.hColor;
        }
        // The button's enabled state follows clickability only where a collider exists; its
        // visibility is set separately below.
        if (_boxCollider != null) {
            _boxCollider.enabled = param.isClickable;
            if (_button != null) {
                _button.IsEnabled = param.isClickable;
            }
        }
        if (_button != null) {
            _button.gameObject.SetActive(param.isButtonVisible);
        }
    }
    protected virtual void OnClickTournamentItem() {
    }
}
