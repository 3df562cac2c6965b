/*
 * Shows a framed bar with an optional title. Setup applies a Param's atlas, sprite names and text
 * to three serialized widgets. It hides the whole bar when no border sprite is named, and hides
 * only the title parts when either the title background name or the title text is empty.
 * UpdateTitle later changes just the label text, and OnDisable drops both sprites' atlas
 * references.
 */
using UnityEngine;

public class BarWithTitle : MonoBehaviour
{
    [SerializeField]
    private UISprite _borderSprite;

    [SerializeField]
    private UISprite _titleBackgroundSprite;

    [SerializeField]
    private UILabel _titleLabel;

    [System.Serializable]
    public class Param
    {
        public UIAtlas atlas;
        public string borderSpriteName;
        public string titleBackgroundSpriteName;
        public string titleText;
    }

    /// <summary>
    /// 与えられたパラメータに沿って表示をUIに反映
    /// </summary>
    public void Setup(Param param)
    {
        // A null param leaves the bar exactly as it was, including whether it is active.
        if(param == null)
        {
            return;
        }

        if( string.IsNullOrEmpty( param.borderSpriteName ) )
        {
            //枠のスプライト名が無いので消す
            gameObject.SetActive(false);
            return;
        }

        //表示してあげる
        gameObject.SetActive(true);

        _borderSprite.atlas = param.atlas;
        _titleBackgroundSprite.atlas = param.atlas;

        _borderSprite.spriteName = param.borderSpriteName;

        // Both title pieces are needed: a background name with empty text, or text with no
        // background name, hides the background and the label together.
        if( string.IsNullOrEmpty( param.titleBackgroundSpriteName ) || string.IsNullOrEmpty( param.titleText ) )
        {
            _titleBackgroundSprite.gameObject.SetActive(false);
            _titleLabel.gameObject.SetActive(false);
        }
        else
        {
            _titleBackgroundSprite.gameObject.SetActive(true);
            _titleLabel.gameObject.SetActive(true);
            _titleBackgroundSprite.spriteName = param.titleBackgroundSpriteName;
            _titleLabel.text = param.titleText;
        }
    }

    public void UpdateTitle(string text)
    {
        _titleLabel.text = text;
    }
    public void OnDisable()
    {
        _borderSprite.atlas = null;
        _titleBackgroundSprite.atlas = null;
    }
}
