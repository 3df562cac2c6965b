/*
 * Success scene for the team multi raid, built on the practice success base. InitAsync loads the
 * asset bundle atlas first and continues base initialization either way, reporting a load error on
 * failure. The static helpers play the scene and optionally expand it once shown. When expansion
 * completes, the stored callback runs once, the minigame UI and snowball fight scenes are removed,
 * and the raid result scene is added.
 */
using System;
using UnityEngine;
using Beltelio;
using Obtero;
using Obtero.Models.State;
using Obtero.Models.Data;
using Obtero.Common;
using Obtero.Service;
using static Obtero.Const;
using Obtero.Assets;

public class TeamMultiRaidSuccessScene : PracticeSuccessSceneBase
{
	public override void InitAsync(Action onComplete)
	{
        LoadAssetBundleAtlas(
            delegate(bool success)
            {
                if (success)
                {
                    base.InitAsync(onComplete);
                }
                else
                {
                    Singleton<SystemMessageManager>.Instance.HandleError(
                        Metadata.CreateError (ErrorData.ErrorId.ClientCantLoadAssetBundle));

                    base.InitAsync(onComplete);
                }
            }
        );
	}

    public static void PlayAndExpand(OnComplete onExpandComplete = null)
    {
        Play(delegate()
            {
                Expand(onExpandComplete);
            }
        );
    }
    public static void Play(OnComplete onShowComplete = null)
    {
        Play<TeamMultiRaidSuccessScene>(onShowComplete);
    }
    public static void Expand(OnComplete onExpandComplete = null)
    {
        Expand<TeamMultiRaidSuccessScene>(onExpandComplete);
    }

	protected override void OnExpandComplete ()
	{
		base.OnExpandComplete ();

        if (onExpandComplete != null)
        {
            onExpandComplete();
            // Cleared after the call so a later completion does not run it again.
            onExpandComplete = null;
        }

        Singleton<SceneManager>.Instance.RemoveScene<MiniGameUIScene>();
        Singleton<SceneManager>.Instance.RemoveScene<MiniGameSnowBallFightScene>();
        Singleton<SceneManager>.Instance.AddScene<TeamMultiRaidResultScene>();
	}
}
