/*
 * Lets the user build a capture pose: a pooled avatar plays a chosen animation in a chosen facing
 * direction, a stop time is picked, and these are saved as pose data under a name the user enters.
 * SetUp calls Release first, then borrows the avatar, fills the animation list and hooks the time
 * input and slider. Release unhooks the handlers and returns the avatar to the pool. The input and
 * slider stay in step through _currentAnimationLength, and previews and saves read the stop time
 * back from the text input.
 */
using UnityEngine;
using Beltelio;

public class CaptureAvatarExporterCreatePauseView : CaptureAvatarExporterViewBase{
	#region SerializeField
	[SerializeField] UILabel _directionLabel;
	[SerializeField] GameObject _avatarRoot;
	[SerializeField] UIWidget _avatarDepth;
	[SerializeField] ListContainer _listContainer;
	[SerializeField] UIInput _timeInput;
	[SerializeField] UISlider _timeSlider;
	[SerializeField] GameObject[] _animationUIList;
	#endregion
	#region Member
	PlayerAvatarAnimation _playerAvatarInstance;
	PlayerAvatarAnimation.AnimationName _currentAnimation;
	float _currentAnimationLength;
	bool _inPauseing;
	#endregion
	#region ISelectMenu implementation
	public override bool CanShowMenu(){
		// The menu entry is offered only while this view's GameObject is inactive.
		return !gameObject.activeSelf;
	}
	public override string GetMenuName(){
		return "製作姿勢";
	}
	public override void BeforeChangeView(CallbackBeforeChangeView callBack){
		// Allows the view change at once, with no checks.
		callBack(true);
	}
	#endregion
	#region IHogeView
	public override void SetUp(){
		// Releasing first means a repeated SetUp returns the previous avatar to the pool and does
		// not register the input handlers twice.
		Release();
		LoadingManager.Instance.DisplayLoading();
		_playerAvatarInstance = PoolingManager.Instance.GetPoolingObject<PlayerAvatarAnimation>();
		_playerAvatarInstance.gameObject.SetActive(true);
		_playerAvatarInstance.transform.parent = _avatarRoot.transform;
		_playerAvatarInstance.transform.localScale = Vector3.one;
		_playerAvatarInstance.transform.localPosition = Vector3.zero;
		_playerAvatarInstance.gameObject.layer = _avatarRoot.layer;
		_playerAvatarInstance.renderQueueAdjuster.targetWidget = _avatarDepth;
		_playerAvatarInstance.direction = BaseAvatarAnimation.Direction.FrontLeft;
		_playerAvatarInstance.StopAutoWink();
		ChangeAnimation(PlayerAvatarAnimation.AnimationName.Stand);
		// The loading overlay shown above is hidden only when the avatar's setup callback fires.
		_playerAvatarInstance.SetUp(Obtero.Models.Data.PlayerAvatarAnimationData.CreateFromAvatar(Obtero.Common.MasterDataManager.GetAvatar(1), Obtero.Models.Data.PlayerAvatarAnimationData.CostumeType.Normal), () => {
			LoadingManager.Instance.HideLoading();
		});
		_directionLabel.text = "面向\n" + _playerAvatarInstance.direction.ToString();
		var animelist = new System.Collections.Generic.List<ListItemParam>();
		foreach(PlayerAvatarAnimation.AnimationName animename in System.Enum.GetValues(typeof(PlayerAvatarAnimation.AnimationName))){
			// Each item carries its enum value as the payload that OnChangeAnimation casts back.
			animelist.Add(new TextListItem.TextListItemParam(animename.ToString(),OnChangeAnimation,animename));
		}
		_listContainer.Set<TextListItem>(animelist, true);
		EventDelegate.Add(_timeInput.onSubmit,OnChangeStopTimeInput);
		EventDelegate.Add(_timeSlider.onChange, OnChangeStopTimeSlider);
	}
	public override void Release(){
		EventDelegate.Remove(_timeInput.onSubmit,OnChangeStopTimeInput);
		EventDelegate.Remove(_timeSlider.onChange, OnChangeStopTimeSlider);
		if(_playerAvatarInstance != null){
			_playerAvatarInstance.Release();
			PoolingManager.Instance.ReleasePoolingObject(_playerAvatarInstance);
			_playerAvatarInstance = null;
		}
		_listContainer.Clear();
	}
	#endregion
	#region Private Method
	void OnChangeAnimation(object val){
		ChangeAnimation((PlayerAvatarAnimation.AnimationName)val);
	}
	void ChangeAnimation(PlayerAvatarAnimation.AnimationName animationName){
		_currentAnimation = animationName;
		bool isSuccess = false;
		// isSuccess becomes true only if Play invokes onPlay before it returns. Otherwise the time
		// controls are hidden and _currentAnimationLength keeps its old value.
		_playerAvatarInstance.onPlay = () => { isSuccess = true; };
		_playerAvatarInstance.Play(animationName);
		if(isSuccess){
			_timeSlider.value = 0f;
			_timeInput.value = "0";
			_currentAnimationLength = _playerAvatarInstance.lastAnimationLength;
		}
		foreach(var ui in _animationUIList){
			ui.SetActive(isSuccess);
		}
		// Clearing the hook stops later Play calls, such as the one in CoAvatarPause, from running
		// this lambda.
		_playerAvatarInstance.onPlay = null;
	}
	void OnChangeStopTimeInput(){
		// An empty field counts as 0, and text that is not a number makes float.Parse throw.
		var time = string.IsNullOrEmpty(_timeInput.value) ? 0 : float.Parse(_timeInput.value);
		// Times beyond the animation are clamped. For example, with a length of 3, an entry of 5
		// is rewritten to "3" and the slider goes to 1.
		if(_currentAnimationLength < time){
			time = _currentAnimationLength;
			_timeInput.value = time.ToString();
		}
		// A zero length would divide by zero, so the slider falls back to 0.
		var rate = 0f < _currentAnimationLength ? (time/_currentAnimationLength) : 0f;
		_timeSlider.value = rate;
	}
	void OnChangeStopTimeSlider(){
		var rate = _timeSlider.value;
		var time = _currentAnimationLength * rate;
		// Rounded to a whole number. For example, a slider at 0.5 with a length of 3 gives 1.5,
		// which becomes "2".
		_timeInput.value = Mathf.RoundToInt(time).ToString();
	}
	void OnAvatarPause(){
		// The flag stops a second preview from starting while one is still running.
		if(!_inPauseing){
			StartCoroutine(CoAvatarPause());
		}
	}
	System.Collections.IEnumerator CoAvatarPause(){
		_inPauseing = true;
		// The clear shield blocks input while the preview runs.
		ShieldManager.Instance.DisplayClearShield(null);
		yield return new WaitForEndOfFrame();
		_playerAvatarInstance.Play(_currentAnimation);
		yield return new WaitForEndOfFrame();
		var stopTime = GetCurrentStopTime();
		// Waits frame by frame until the animation reaches the stop time, stops playing or the
		// avatar is released. The avatar is then stopped, so the pose freezes near that time.
		while(_playerAvatarInstance != null && _playerAvatarInstance.isPlaying && _playerAvatarInstance.lastAnimationTime < stopTime){
			yield return new WaitForEndOfFrame();
		}
		if(_playerAvatarInstance != null){
			_playerAvatarInstance.Stop();
		}
		ShieldManager.Instance.HideClearShield(null);
		_inPauseing = false;
	}
	void OnChangeDirection(){
		var strDirectionList = new System.Collections.Generic.List<string>();
		var directionList = new System.Collections.Generic.List<BaseAvatarAnimation.Direction>();
		foreach(BaseAvatarAnimation.Direction direction in System.Enum.GetValues(typeof(BaseAvatarAnimation.Direction))){
			directionList.Add(direction);
			strDirectionList.Add(direction.ToString());
		}
		// The chosen index maps into both lists, because they were filled in the same order.
		OpenPullDownListWindow(strDirectionList,(index)=>{
			_directionLabel.text = "面向\n" + strDirectionList[index];
			_playerAvatarInstance.direction = directionList[index];
			// Replaying shows the new direction and, when Play succeeds, resets the time controls
			// to 0.
			ChangeAnimation(_currentAnimation);
		},null);
	}
	void OnSaveButton(){
		var time = GetCurrentStopTime();
		var data = new CapturePauseData();
		data.animationDirection = _playerAvatarInstance.direction;
		// Takes the avatar's last played animation rather than _currentAnimation.
		data.animationName = _playerAvatarInstance.lastAnimationName;
		data.stopTime = time;
		// The export runs only with the name the user confirms.
		OpenUserInputWindow("保存","請輸入姿勢名稱。","姿勢１","若檔案已存在則直接覆蓋",(pauseName)=>{
			ExportCapturePauseData(pauseName,data);
		});
	}
	float GetCurrentStopTime(){
		return string.IsNullOrEmpty(_timeInput.value) ? 0 : float.Parse(_timeInput.value);
	}
	#endregion
}
