/*
 * Dialog window that lets the player choose pitcher or fielder and returns the choice when it
 * closes. InitWithParam takes the callback and marks the position passed in. A pick records the
 * position, updates the mark and closes at once, and OnClose hands the recorded value to the
 * callback. Init resets the choice to None and only the two pick handlers change it, so closing by
 * the close button or TryClose reports None rather than the position passed in.
 */
using UnityEngine;

public class GachaPositionSelectDialogWindow : WindowSceneRoot {
	//------------------------------------------------------------------
	//
	//------------------------------------------------------------------
	[SerializeField] private UISprite _pitcherSelected;
	[SerializeField] private UISprite _fielderSelected;
    
	//------------------------------------------------------------------
	//
	//------------------------------------------------------------------
	public class Param {
        public Obtero.Const.FieldingPositionType positionType;
		public OnClosePositionSelectDelegate onClose;

        public Param(Obtero.Const.FieldingPositionType positionType, OnClosePositionSelectDelegate onClose) {
            this.positionType = positionType;
            this.onClose = onClose;
        }
	}

	public delegate void OnClosePositionSelectDelegate(Obtero.Const.FieldingPositionType positionType);

    /// <summary>
    /// 選択したポジション
    /// </summary>
    private Obtero.Const.FieldingPositionType _selectPosition;
	private OnClosePositionSelectDelegate _onClose;


    public override void Awake() {
        // The scene file wired the pitcher, fielder and close buttons to these.
        foreach (string tap in new string[] { "OnSelectPitcher", "OnSelectFielder", "OnTapCloseButton" }) {
            // Each button message is named after its handler with a leading underscore and targets
            // this window.
            UIButtonMessage m = NGUITools.AddChild<UIButtonMessage>(gameObject); m.name = "_" + tap; m.target = gameObject; m.functionName = tap;
        }
        base.Awake();
    }

    public override void Init() {
        base.Init();
        _selectPosition = Obtero.Const.FieldingPositionType.None;
    }

	//------------------------------------------------------------------
	//
	//------------------------------------------------------------------
	public override void InitWithParam(object sceneParam) {
		base.InitWithParam(sceneParam);

		// A param of any other type leaves the callback unset and the marks unchanged.
		Param param = sceneParam as Param;
		if (param != null) {
			_onClose = param.onClose;
			UpdateSelected(param.positionType);
		}
	}

	//------------------------------------------------------------------
	//
	//------------------------------------------------------------------
	private void UpdateSelected(Obtero.Const.FieldingPositionType positionType) {
        // Any position other than Pitcher, None included, marks the fielder option.
        bool isPitcher = positionType == Obtero.Const.FieldingPositionType.Pitcher;
		_pitcherSelected.gameObject.SetActive(isPitcher);
		_fielderSelected.gameObject.SetActive(!isPitcher);
	}
    
	//------------------------------------------------------------------
	//
	//------------------------------------------------------------------
	private void OnSelectPitcher() {
        _selectPosition = Obtero.Const.FieldingPositionType.Pitcher;
        UpdateSelected(_selectPosition);
		Close();
	}

	private void OnSelectFielder() {
        _selectPosition = Obtero.Const.FieldingPositionType.Fielder;
        UpdateSelected(_selectPosition);
		Close();
	}

	private void OnTapCloseButton() {
		Close();
	}

	//------------------------------------------------------------------
	//
	//------------------------------------------------------------------
	protected override void OnClose() {
        base.OnClose();

        // The callback runs after the base close handling, on every close path.
        if (_onClose != null) {
			_onClose(_selectPosition);
		}
	}
	
	//------------------------------------------------------------------
	//
	//------------------------------------------------------------------
	public override bool TryClose() {
		// Closing is always allowed, and it goes through Close, so the callback still fires.
		Close();
		return true;
	}
}
