/*
 * Exposes OnClick for a UI event; it asks the shared SoundManager to play the sound-effect id set
 * in the inspector.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;

/// <summary>
/// ボタンをクリック直後にクリックSEを再生する
/// </summary>
public class OnclickButton : BaseScript
{
    [SerializeField]
    private int _playSoundId = 5;

    public void OnClick()
    {
        Singleton<SoundManager>.Instance.PlaySE(_playSoundId, 0);
    }
}
