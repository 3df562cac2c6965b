/*
 * Plays short sound-word animations at a world position, with one animation per onomatope type,
 * picked by the enum's integer value. Play places the chosen animation, shifts it by a per-type
 * offset plus the caller's offset, and starts a coroutine that shows it, waits for it to finish
 * and hides it again.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DungeonAttackOnomatope : MonoBehaviour
{
    static readonly Vector3 KAKIN_OFFSET = new Vector3(0f, 250f, 0f);
    static readonly Vector3 BISHI_OFFSET = new Vector3(-115f, 230f, 0f);
    static readonly Vector3 BASHI_OFFSET = new Vector3(70f, -50f, 0f);

    [SerializeField]
    List<Animation> _onomatopes;

    void Awake()
    {
        // as the scene file filled: a sound word's animation for each onomatope type, in the type's order
        _onomatopes = new List<Animation>();
        foreach (DungeonSettings.OnomatopeType type in System.Enum.GetValues(typeof(DungeonSettings.OnomatopeType))) _onomatopes.Add(NGUITools.AddChild<Animation>(gameObject));
    }

    public void Play(Vector3 pos, DungeonSettings.OnomatopeType type, Vector3 offset = new Vector3())
    {
        // The cast relies on the list holding one entry per type in enum order. An index past the
        // list's end throws.
        Animation onomatopeAnim = _onomatopes[(int)type];
        // A null slot makes the call do nothing.
        if (onomatopeAnim != null)
        {
            Transform onomatope = onomatopeAnim.transform;
            onomatope.position = pos;

            switch (type)
            {
                case DungeonSettings.OnomatopeType.Kakin:
                    // Offsets are added in local space after the world position is set. A type
                    // without a case here gets no offset, not even the caller's.
                    onomatope.localPosition += KAKIN_OFFSET + offset;
                    break;
                case DungeonSettings.OnomatopeType.Bishi:
                    onomatope.localPosition += BISHI_OFFSET + offset;
                    break;
                case DungeonSettings.OnomatopeType.Bashi:
                    onomatope.localPosition += BASHI_OFFSET + offset;
                    break;
            }

            StartCoroutine(PlayAnimation(onomatopeAnim));
        }
    }

    IEnumerator PlayAnimation(Animation anim)
    {
        yield return new WaitForEndOfFrame();

        anim.gameObject.SetActive(true);
        anim.Play();

        // The object stays active only while the clip plays and is hidden again once it stops.
        yield return new WaitWhile(() => anim.isPlaying);

        anim.gameObject.SetActive(false);
    }
}
