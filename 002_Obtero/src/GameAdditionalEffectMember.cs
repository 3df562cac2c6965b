using System.Collections;
using UnityEngine;

/// <summary>
/// Serializable avatar holder for an added effect; gameObject refers to its avatar container.
/// </summary>
[System.Serializable]
public class GameAdditionalEffectMember : RestoreableAvatarContainer
{
    public GameObject gameObject { get { return _avatarContainer.gameObject; } }

    public void Play()
    {
        // Without an avatar nothing plays; the coroutine runs on the avatar's own MonoBehaviour.
        if (playerAvatar == null) return;
        playerAvatar.StartCoroutine(CoPlay());
    }

    public IEnumerator CoPlay()
    {
        yield return null;
    }
}
