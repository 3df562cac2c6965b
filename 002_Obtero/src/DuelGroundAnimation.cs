/*
 * Plays looping animations for opponent avatars on the duel ground. Setup gives avatars to pair
 * animations two at a time, then the rest to single animations one each, plus an optional
 * tire-running avatar. Hide and Show move the object off screen and back while stopping or
 * replaying the animations. A scene-change hook and Format also stop everything.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;
using System.Collections.Generic;

public class DuelGroundAnimation : BaseScript
{
	[SerializeField]
    private List<DuelPairAnimation> _pairAnimations;
    [SerializeField]
    private List<DuelSingleAnimation> _singleAnimations;
    [SerializeField]
    private DuelTireRunningAnimation _tireRunningAnimaion;

    /// <summary>
    /// Captured in Awake so Show can restore the position set in the scene.
    /// </summary>
    private Vector3 _defaultPosition;
    private readonly Vector3 _hidePosition = new Vector3(0f, -2000f, 0f);

    public DuelTireRunningAnimation tireRunningAnimaion { get { return _tireRunningAnimaion; } }

    public override void Awake() {
        base.Awake();
        _defaultPosition = transform.localPosition;
    }

    public void Setup(List<DuelAvatar> avatars, DuelAvatar _tireAvatar)
    {
        Debug.Log("in ground animation");
        // Removed before adding so repeated Setup calls leave only one registration.
        SceneManager.Instance.RemoveOnStartChangeScene(OnStartChangeScene);
        SceneManager.Instance.AddOnStartChangeScene(OnStartChangeScene);

        // With five avatars and two pair animations, the pairs get avatars (0,1) and (2,3). With
        // three avatars, the second pair gets avatar 2 and a null partner.
        for (int i = 0; i < _pairAnimations.Count && i * 2 < avatars.Count; i++)
        {
            var avatar = avatars[i * 2];
            DuelAvatar pairAvatar = null;
            var nextNumber = i * 2 + 1;

            if (nextNumber < avatars.Count)
            {
                pairAvatar = avatars[nextNumber];
            }

            _pairAnimations[i].Setup(avatar, pairAvatar);
            _pairAnimations[i].Play();
        }

        // Singles always start after every pair slot: with two pair animations the first single
        // gets avatar 4, even if fewer pairs were filled.
        for(int i = 0, singleStartIndex = _pairAnimations.Count * 2; i < _singleAnimations.Count && i + singleStartIndex < avatars.Count; i++)
        {
            var avatar = avatars[i + singleStartIndex];
            _singleAnimations[i].Setup(avatar);
            _singleAnimations[i].Play();
        }

        // ボーナスタイムの設定
        if(_tireAvatar != null) {
            _tireRunningAnimaion.Setup(_tireAvatar);
            _tireRunningAnimaion.Play();
        }
    }

    public void Play()
    {
        foreach(var pa in _pairAnimations)
        {
            pa.ResetThenPlay();
        }

        foreach(var sa in _singleAnimations)
        {
            sa.ResetThenPlay();
        }

        // The tire animation plays here even when Setup gave it no avatar.
        _tireRunningAnimaion.Play();
    }

    public void StopAll()
    {
        foreach(var pa in _pairAnimations)
        {
            pa.Stop();
        }

        foreach(var sa in _singleAnimations)
        {
            sa.Stop();
        }
        _tireRunningAnimaion.Stop();
    }

    void OnStartChangeScene()
    {
        // Unregisters itself, so the handler runs once per registration.
        SceneManager.Instance.RemoveOnStartChangeScene(OnStartChangeScene);
        StopAll();
    }

    public override void Format()
    {
        SceneManager.Instance.RemoveOnStartChangeScene(OnStartChangeScene);
        StopAll();
        base.Format();
    }

    public void Hide()
    {
        // Hidden by moving off screen rather than by deactivating the object.
        transform.localPosition = _hidePosition;
        StopAll();
    }

    public void Show()
    {
        transform.localPosition = _defaultPosition;
        Play();
    }
}
