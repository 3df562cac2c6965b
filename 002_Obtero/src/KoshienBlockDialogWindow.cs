/*
 * A dialog for jumping to a tournament section, where section 0 is the final tournament and 1 to 8
 * are the blocks. Awake builds nine section buttons and a close button in code. InitWithParam
 * disables the button of the section already shown, and a tap on any other section button stores
 * its number and closes. The OnClose override then passes the stored section to the caller's
 * delegate; closing through the close button leaves the selection at -1, so nothing is sent.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class KoshienBlockDialogWindow : WindowSceneRoot
{
    public delegate void OnCloseDelegate (int section);
    public class Param
    {
        public int section;
        public OnCloseDelegate onClose;
        public Param (int section, OnCloseDelegate onClose)
        {
			this.section = section;
            this.onClose = onClose;
        }
    }

    [SerializeField]
    private List<Button> _sectionButtons;

    private OnCloseDelegate _onClose;
    private int _selectSection = -1;

	public override void Awake ()
	{
		base.Awake ();
		// The scene file held a button for each section (0 is the final tournament) wired to its OnClickSection, and the close button.
		_sectionButtons = SectionButtons (gameObject);
		Button close = NGUITools.AddChild<Button> (gameObject);
		close.name = "_closeButton";
		close.onClicked = OnTapCloseButton;
	}

	/// <summary>A button for each section (0 is the final tournament), each wired to the root's OnClickSection of its number.</summary>
	public static List<Button> SectionButtons (GameObject root)
	{
		List<Button> buttons = new List<Button> ();
		for (int i = 0; i <= 8; i++) {
			Button button = NGUITools.AddChild<Button> (root);
			button.name = "OnClickSection" + i;
			// UIButtonMessage calls the method named by functionName on the root, so each button
			// name must match an OnClickSection method exactly; button 4 calls OnClickSection4.
			UIButtonMessage m = button.gameObject.AddComponent<UIButtonMessage> (); m.target = root; m.functionName = button.name;
			buttons.Add (button);
		}
		return buttons;
	}

	public override void InitWithParam (object sceneParam)
    {
        base.InitWithParam(sceneParam);

		Param param = sceneParam as Param;
		if (param != null) {
			_onClose = param.onClose;
			// The choice is reset so that a reopened dialog reports nothing unless a section is
			// tapped again.
			_selectSection = -1;
			for (int i = 0; i < _sectionButtons.Count; i++) {
				// Example: param.section 3 disables only the button at index 3, so the section
				// already shown can't be picked again.
				_sectionButtons [i].IsEnabled = (param.section != i);
			}
		}
    }
	public override void InitAsync (Action onComplete)
    {
        base.InitAsync(onComplete);
    }
	public override void Init ()
    {
		base.Init ();
    }
    public override void Format ()
    {
        base.Format();
    }

    /** ここからボタンイベント **/
    private void OnTapCloseButton ()
    {
        Close();
    }

    private void SelectSection(int section)
    {
        // The section is stored before Close so the OnClose override can see it.
        _selectSection = section;
        Close();
    }

	private void OnClickSection0(){
		SelectSection (0);
	}
	private void OnClickSection1(){
		SelectSection (1);
	}
	private void OnClickSection2(){
		SelectSection (2);
	}
	private void OnClickSection3(){
		SelectSection (3);
	}
	private void OnClickSection4(){
		SelectSection (4);
	}
	private void OnClickSection5(){
		SelectSection (5);
	}
	private void OnClickSection6(){
		SelectSection (6);
	}
	private void OnClickSection7(){
		SelectSection (7);
	}
	private void OnClickSection8(){
		SelectSection (8);
	}

	protected override void OnClose ()
    {
        base.OnClose ();

        if (_onClose != null && _selectSection >= 0) {
            _onClose(_selectSection);
        }
    }
}
