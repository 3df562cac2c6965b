/*
 * Holds the inning and half-inning picked on a progress board and tells another object when the
 * user changes them. The left and right buttons step the inning by one, and each is enabled only
 * while its step stays between 1 and the maximum. The two tabs pick batting-first or field-first.
 * User actions end in UpdateControls, which sends _functionName to _eventReceiver so the receiver
 * can read currentInning and currentInningType.
 */
using UnityEngine;
using Beltelio.Scene;
using static Obtero.Const;
using Obtero.Models.State;
using Obtero.Service;

public class ProgressInningBoard : BaseScript
{
	[SerializeField]
	private Button _leftButton;
	[SerializeField]
	private Button _rightButton;
	[SerializeField]
	private UILabel _inningCount;
	[SerializeField]
	private Tab _tab;
	[SerializeField]
	private TabItem _battingFirstTab;
	[SerializeField]
	private TabItem _fieldFirstTab;
	[SerializeField]
	private GameObject _eventReceiver;
	[SerializeField]
	private string _functionName;
	private GameInningType _currentInningType = GameInningType.BattingFirst;
	private int _currentInning = 1;
	private int _maxInning = 9;
	
	
	public GameInningType currentInningType
	{
		get
		{
			return _currentInningType;
		}
	}

	public int currentInning
	{
		get
		{
			return _currentInning;
		}
	}

	public void SetInningMax(int maxInning)
	{
		_maxInning = maxInning;
		UpdateButton();
	}
	
	/// <summary>
	/// E.g. with a maximum of 9, inning 1 disables left and inning 9 disables right; a maximum of 1
	/// disables both.
	/// </summary>
	public void UpdateButton()
	{
		_leftButton.IsEnabled = _currentInning > 1;
		_rightButton.IsEnabled = _currentInning < _maxInning ;
	}
	
	/// <summary>
	/// The value is not clamped here; the button states are what keep user steps in range.
	/// </summary>
	public void SetInning (int inning)
	{
		_currentInning = inning;
		UpdateButton();
		_inningCount.text = _currentInning.ToString();
	}
	
	public void SetInningType (GameInningType inningType)
	{
		// Sets the checkboxes without calling UpdateControls, so changes made from code don't
		// notify the receiver.
		_currentInningType = inningType;
		_battingFirstTab.checkbox.value = inningType == GameInningType.BattingFirst;
		_fieldFirstTab.checkbox.value = inningType == GameInningType.FieldFirst;
	}
	
	public void OnClickLeftButton()
	{
		SetInning (_currentInning - 1);
		UpdateControls();
	}
	
	public void OnClickRightButton()
	{
		SetInning (_currentInning + 1);
		UpdateControls();
	}
	
	public void OnSelectBattingFirstTab()
	{
		// Re-selecting the current half is ignored, so the receiver is notified only on a real
		// change.
		if (_currentInningType != GameInningType.BattingFirst)
		{
			_currentInningType = GameInningType.BattingFirst;
			UpdateControls();
		}
	}
	
	public void OnSelectFieldFirstTab()
	{
		if (_currentInningType != GameInningType.FieldFirst)
		{
			_currentInningType = GameInningType.FieldFirst;
			UpdateControls();
		}
	}

	public void UpdateControls()
	{
		_eventReceiver.SendMessage(_functionName);
	}
}
