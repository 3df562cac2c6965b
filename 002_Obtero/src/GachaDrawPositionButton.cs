/*
 * Shows the saved gacha draw position on a button. A tap opens a position-select dialog, and its
 * result is written back to MyUserData and to the button sprite. SetUp must be called to show the
 * starting position.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Service;
using static Obtero.Const;

/// <summary>
/// Button that shows the saved draw position and opens a dialog to change it.
/// </summary>
// The button carried a collider for its tap.
[RequireComponent(typeof(BoxCollider))]
public class GachaDrawPositionButton : BaseScript
{
    [SerializeField]
    private UISprite _positionSprite;

    public void SetUp()
    {
        SetPosition(MyUserData.Instance.gachaDrawPositionType);
    }

    private void SetPosition(FieldingPositionType position)
    {
        // Anything but Pitcher shows the fielder sprite; MakePixelPerfect resizes the sprite to
        // match.
        _positionSprite.spriteName = (position == FieldingPositionType.Pitcher) ? "btn_position_pitcher" : "btn_position_fielder";
        _positionSprite.MakePixelPerfect();
    }

    private void OnClick()
    {
        Beltelio.Singleton<SceneManager>.Instance
            .AddScene<GachaPositionSelectDialogWindow>(
                null,
                new GachaPositionSelectDialogWindow.Param(
                    MyUserData.Instance.gachaDrawPositionType,
                    delegate(FieldingPositionType selectPosition)
                    {
                        // The callback returns early when isDestroiedObject is true, before
                        // touching user data or the sprite.
                        if (isDestroiedObject)
                        {
                            return;
                        }

                        // None means no position was chosen, so the saved position and the sprite
                        // stay unchanged.
                        if (selectPosition != FieldingPositionType.None)
                        {
                            MyUserData.Instance.gachaDrawPositionType = selectPosition;
                            SetPosition(selectPosition);
                        }
                    }
                ),
                false
            );
    }
}
