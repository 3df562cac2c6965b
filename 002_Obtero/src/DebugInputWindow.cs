/*
 * A debug popup for entering text. SetUp sets the depth, title, starting text and callbacks, and
 * sets a global return-key flag to suit single-line or multi-line input. The submit and close
 * buttons run the callbacks and destroy the window, and Format puts the global flag back.
 */
using UnityEngine;
using Beltelio.Scene;

public class DebugInputWindow : BaseScript
{
	// Callback
	public	delegate void	OnSubmitNumber(int number);
	public	delegate void	OnSubmitText(string text);
	public	delegate void	OnClose();
	public	OnSubmitText	_onSubmitText;
	public	OnClose			_onClose;

	// Component
	[SerializeField] private	UIPanel				_debugPanel;

	[SerializeField] private	UIInput				_userInput;
	[SerializeField] private	InputValidator		_inputValidator;
	[SerializeField] private	ShirinkWidthLabel	_titleLabel;

	// Variable
	private	bool		originalReturnKeyDone;
	
	// Method	
	public void SetUp (int depth, string title, string initText, OnSubmitText onSubmitText = null, OnClose onClose = null, bool canMultiLine = false)
	{
		_debugPanel.depth	= depth;
		_titleLabel.text	= title;
		_onSubmitText		= onSubmitText;
		_onClose			= onClose;
		
		_userInput.multiline = canMultiLine;
		// The earlier flag value is saved here and restored only in Format. A second SetUp before
		// Format would therefore save the value that was already changed.
		originalReturnKeyDone = KeyboardReturnKeyHacker.returnKeyDone;
		KeyboardReturnKeyHacker.returnKeyDone = !canMultiLine;
		_inputValidator.useReturn = canMultiLine;

		_userInput.value = initText;
		_userInput.defaultText = string.Empty;
	}

	public override void Format ()
	{
		KeyboardReturnKeyHacker.returnKeyDone = originalReturnKeyDone;
		
		base.Format ();
	}
	
	private void OnClickSubmitButton ()
	{
		if (_onSubmitText != null)
			_onSubmitText (_userInput.value);

		Close ();
	}
	
	private void OnClickCloseButton ()
	{
		Close ();
	}
	
	/// <summary>
	/// Both buttons end here, so _onClose runs after a submit as well as after a cancel.
	/// </summary>
	private void Close ()
	{
		if (_onClose != null)
			_onClose ();

		Destroy (gameObject);
	}
}
