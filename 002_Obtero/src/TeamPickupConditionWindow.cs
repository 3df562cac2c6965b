/*
 * Popup for choosing the pickup board visibility filter: all, private only or public only. The
 * caller's current value arrives through Param and disables the matching button. OnClose reports
 * _isPrivate through onClose. That value is the new choice when an option closed the window, or
 * the value it opened with when the close button or TryClose closed it.
 */
using UnityEngine;
using Obtero.Service;

public class TeamPickupConditionWindow : WindowSceneRoot {
	public class Param {
		public int? isPrivate;
		public OnCloseDelegate onClose;

		public Param( int? isPrivate, OnCloseDelegate onClose ) {
			this.isPrivate = isPrivate;
			this.onClose = onClose;
		}
	}

	public delegate void OnCloseDelegate( int? isPrivate );

	[SerializeField] private Button _allButton;
	[SerializeField] private Button _privateButton;
	[SerializeField] private Button _publicButton;

	private int? _isPrivate;
	private OnCloseDelegate _onClose;

	public static void Open( Param param ) {
		Beltelio.Singleton<SceneManager>.Instance.AddScene<TeamPickupConditionWindow>( null, param );
	}

	public override void Awake() {
		base.Awake();
		// as the scene file wired
		WireTaps( new GameObject[] { _allButton.gameObject, _privateButton.gameObject, _publicButton.gameObject }, new string[] { "OnTapAll", "OnTapPrivate", "OnTapPublic" } );
		WireTaps( "OnTapCloseButton" );
	}

	public override void InitWithParam( object sceneParam ) {
		base.InitWithParam( sceneParam );

		// A sceneParam that is not a Param leaves _isPrivate null and _onClose unset, so OnClose
		// reports nothing. A value other than True or False enables or disables no button.
		var param = sceneParam as Param;
		if( param != null ) {
			_isPrivate = param.isPrivate;
			_onClose = param.onClose;

			if( !param.isPrivate.HasValue ) {
				_allButton.IsEnabled = false;
				_privateButton.IsEnabled = true;
				_publicButton.IsEnabled = true;
			} else if( param.isPrivate.HasValue && param.isPrivate.Value == (int)TeamMemberPickupBoardServiceGenerated.IsPrivate.True ) {
				_allButton.IsEnabled = true;
				_privateButton.IsEnabled = false;
				_publicButton.IsEnabled = true;
			} else if( param.isPrivate.HasValue && param.isPrivate.Value == (int)TeamMemberPickupBoardServiceGenerated.IsPrivate.False ) {
				_allButton.IsEnabled = true;
				_privateButton.IsEnabled = true;
				_publicButton.IsEnabled = false;
			}
		}
	}

	private void OnTapCloseButton() {
		Close();
	}

	private void OnTapAll() {
		// Tapping the option already in force returns without closing, matching its disabled
		// button. Otherwise the new value is stored before Close, so OnClose reports it.
		if( !_isPrivate.HasValue ) {
			return;
		}
		_isPrivate = null;
		Close();
	}

	private void OnTapPrivate() {
		if( _isPrivate.HasValue && _isPrivate.Value == (int)TeamMemberPickupBoardServiceGenerated.IsPrivate.True ) {
			return;
		}
		_isPrivate = (int)TeamMemberPickupBoardServiceGenerated.IsPrivate.True;
		Close();
	}

	private void OnTapPublic() {
		if( _isPrivate.HasValue && _isPrivate.Value == (int)TeamMemberPickupBoardServiceGenerated.IsPrivate.False ) {
			return;
		}
		_isPrivate = (int)TeamMemberPickupBoardServiceGenerated.IsPrivate.False;
		Close();
	}

	protected override void OnClose() {
		base.OnClose();

		if( _onClose != null ) {
			_onClose( _isPrivate );
		}
	}

	public override bool TryClose() {
		// Closes the window and returns true for every back request.
		Close();
		return true;
	}
}
