/*
 * Wraps an avatar container that can be played on the player avatar and padded into a list. Play
 * starts CoPlay as a coroutine hosted by the player avatar. Fill grows a list of members, giving
 * each new one its own widget child under a parent.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class GameAdditionalEffectMember : RestoreableAvatarContainer
{
    public GameObject gameObject { get { return _avatarContainer.gameObject; } }

    public void Play()
    {
        // With no player avatar there is no object to host the coroutine, so Play returns without
        // doing anything.
        if (playerAvatar == null) return;
        playerAvatar.StartCoroutine(CoPlay());
    }

    public IEnumerator CoPlay()
    {
        yield return null;
    }

    /// <summary>The scene file's avatar containers up to the count, under the parent, each its own render queue widget.</summary>
    public static void Fill(System.Collections.Generic.List<GameAdditionalEffectMember> members, Transform parent, int count)
    {
        // Starts at the current count, so existing members are kept; a count at or below
        // members.Count adds nothing, and the list is never shrunk.
        for (int i = members.Count; i < count; i++)
        {
            var member = new GameAdditionalEffectMember();
            member._avatarRenderQueue = NGUITools.AddChild<UIWidget>(parent.gameObject);
            member._avatarContainer = member._avatarRenderQueue.transform;
            members.Add(member);
        }
    }
}
