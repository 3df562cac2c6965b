/*
 * Sends a car across the scene on a loop. Each run jumps to the start point, shows the car, moves
 * it linearly to the end point in runTime, then hides it until the next run. Runs begin cycleTime
 * apart, measured start to start.
 */
using UnityEngine;
using HOTween = Holoville.HOTween.HOTween;
using EaseType = Holoville.HOTween.EaseType;

public class PracticeCar : MonoBehaviour {
    [SerializeField]
    private Transform _fromPosition; //スタートする位置
    [SerializeField]
    private Transform _toPosition; //終点の位置
    [SerializeField]
    private float _runTime; //実際に走る所用時間
    [SerializeField]
    private float _cycleTime; //走り抜けた後に再度走行を開始するまでの時間
    [SerializeField]
    private GameObject _disableRoot;

    private Transform _cacheTransform;
    private bool _isRunning;
    private float _nextTime;

    void Awake() {
		_cacheTransform = transform;
        SetImageActive(false);

        // cycleTime is raised to at least runTime. With runTime 2 and cycleTime 5, the car is
        // shown for 2 s and hidden for 3 s.
        if(_cycleTime < _runTime) {
            Debug.LogWarning("cycleTime must greater or equal than runTime");
            _cycleTime = _runTime;
        }
        _nextTime = Time.time + _cycleTime;
    }

    void Update() {
        if(Time.time > _nextTime && !_isRunning) {
			Run();
        }
    }

	private void Run () {
		if (_isRunning) return;
        //位置
		_cacheTransform.localPosition = _fromPosition.localPosition;
        //表示
        SetImageActive(true);
		_isRunning = true;
		HOTween.To(
			_cacheTransform,
			_runTime,
			new Holoville.HOTween.TweenParms().
				Prop("localPosition", _toPosition.localPosition).
				Ease(EaseType.Linear).
				OnComplete(RunCompleted)
		);
		_nextTime = Time.time + _cycleTime;
	}
	
	private void RunCompleted() {
		_isRunning = false;
		SetImageActive(false);
	}

    private void SetImageActive(bool isActive) {
        _disableRoot.SetActive(isActive);
    }

    public void Pause() {
        // Disabling the component stops Update, so no new run starts; after Resume, a run that
        // fell due in the meantime starts at once.
        enabled = false;
    }

    public void Resume() {
        enabled = true;
    }
}
