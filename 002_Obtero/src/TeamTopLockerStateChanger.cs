/*
 * Moves, shows or hides its own object according to three preset states, each with a position and
 * an active flag set in the inspector. ToLeft, ToCenter and ToRight apply a state either by
 * snapping the local position or, while playing and active, by tweening it. During a tween,
 * isSliding reports true until it ends, and other scripts poll isSliding to wait for a slide to
 * finish.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// 指定したゲームオブジェクトを編集モードから動かすための物
/// </summary>
[ExecuteInEditMode]
public class TeamTopLockerStateChanger : MonoBehaviour
{
    public enum State
    {
        /// <summary>
        /// The values are serialized as integers, so reordering members changes the states saved in
        /// scenes.
        /// </summary>
        Left = 0,
        Center,
        Right,
    }

    [SerializeField]
    private State _currentState;
    /// <summary>
    /// 位置を動かすか
    /// </summary>
    [SerializeField]
    private bool _changePositionEnabled;
    /// <summary>
    /// 位置変更時にモーションをつけるか
    /// </summary>
    [SerializeField]
    private bool _tweenPositionOnChangeState;
    [SerializeField, Range(0.1f, 10)]
    private float _durationTweenPosition = 0.3f;
    /// <summary>
    /// 表示を変更するか
    /// </summary>
    [SerializeField]
    private bool _changeActiveEnabled;
    [SerializeField]
    private StateParameter _stateOnLeft;
    [SerializeField]
    private StateParameter _stateOnCenter;
    [SerializeField]
    private StateParameter _stateOnRight;

    private bool _isSliding = false;
    public bool isSliding
    {
        get { return _isSliding; }
    }
    
    
    public void ToLeft()
    {
        ChangeState(State.Left);
    }

    public void ToCenter()
    {
        ChangeState(State.Center);
    }

    public void ToRight()
    {
        ChangeState(State.Right);
    }
    
    private void ChangeState(State to, bool force = false)
    {
        // A move to the current state does nothing unless force is true.
        if(!force && _currentState == to)
        {
            return;
        }
        
        StateParameter sp = null;
        switch(to)
        {
        case State.Left:
            sp = _stateOnLeft;
            break;
        case State.Center:
            sp = _stateOnCenter;
            break;
        case State.Right:
            sp = _stateOnRight;
            break;
        }
        
        // The active flag is applied before positioning, so an object switched off here snaps
        // instead of tweening, because activeInHierarchy is then false.
        if(_changeActiveEnabled)
        {
            this.gameObject.SetActive(sp.active);
        }
        
        if(_changePositionEnabled)
        {
            if(_tweenPositionOnChangeState && this.gameObject.activeInHierarchy && Application.isPlaying)
            {
                TweenPosition(sp.position);
            }
            else
            {
                this.transform.localPosition = sp.position;
            }
        }
        _currentState = to;
    }
    
    private void TweenPosition(Vector3 to)
    {
        // Stopping by name works only because the coroutine is also started by name; this keeps
        // one slide running at a time.
        StopCoroutine("CoTweenPosition");
        StartCoroutine("CoTweenPosition", to);
    }
    
    private IEnumerator CoTweenPosition(Vector3 to)
    {
        // Finishing tweens already on this transform lets the new slide start from where the old
        // one would end. isSliding stays true for the frame waited here and until the new tween
        // completes.
        Holoville.HOTween.HOTween.Complete(transform);
        _isSliding = true;
        yield return 0;
        Holoville.HOTween.HOTween.To(
            transform,
            _durationTweenPosition,
            new Holoville.HOTween.TweenParms()
            .Prop("localPosition", to)
            .Ease(Holoville.HOTween.EaseType.EaseInOutExpo)
            .OnComplete(() => _isSliding = false));
    }

    [Serializable]
    public class StateParameter
    {
        [SerializeField]
        private Vector3 _position = Vector3.zero;
        [SerializeField]
        private bool _active = true;
        
        public Vector3 position
        {
            get { return _position; }
        }
        public bool active
        {
            get { return _active; }
        }
    }
}
