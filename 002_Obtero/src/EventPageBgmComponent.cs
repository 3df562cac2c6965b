using UnityEngine;
using System;

/// <summary>
/// イベントページで設定するBGM再生用コンポーネント
/// UnityScript側が全部Unity4.5以上の機能を使わないように
/// sharedなGameObjectの機能を使うクラスをC#にしています
/// </summary>
public class EventPageBgmComponent : MonoBehaviour
{
    /// <summary>
    /// 再生用Delegate ここにUnityScriptのSceneSoundManager.Instance.PlayBgmを入れて使う。
    /// </summary>
    public Action PlayBgmDelegate;
    
    public AudioClip audioClip;

	/// <summary>
	/// 再生用メソッド
	/// </summary>
    public void PlayBgm()
    {
        // Does nothing until a delegate has been assigned.
        if( PlayBgmDelegate != null )
        {
            PlayBgmDelegate();
        }
    }

}
