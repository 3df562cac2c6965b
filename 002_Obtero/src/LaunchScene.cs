/*
 * Scene whose one override turns the Android back button into a quit confirmation.
 */
using Beltelio;
using Obtero.Common;
using Obtero.Models.Data;
using SmoothMoves;
using UnityEngine;

public class LaunchScene : SceneRoot
{
    public override void OnAndroidBackButton()
    {
        Singleton<SystemMessageManager>.Instance.ConfirmApplicationQuit();
    }
}
