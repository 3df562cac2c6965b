/*
 * One answer row in the beginner questionnaire list. Its param keeps a 1-based number for display,
 * while the tap callback gets the 0-based index back. For example, a choice at index 2 shows "3"
 * and reports 2. Taps reach OnClickButton through a UIButtonMessage added in Awake.
 */
using UnityEngine;
using Obtero.Common;
using Obtero;

public class RegisterBeginnerEnqueteItem : ListItemBase
{
    public class RegisterBeginnerEnqueteItemParam : ListItemParam
    {
        public delegate void OnClickButton(int choice);
        public int  questionNumber { get; private set; }
        public string questionText { get; private set; }
        public OnClickButton onClickButton { get; private set; }

        public RegisterBeginnerEnqueteItemParam(int number, string text, OnClickButton onClick)
        {
            // The shown number is one higher than the index passed in.
            questionNumber = number + 1;
            questionText = text;
            onClickButton = onClick;
        }
    }

	[SerializeField] private UILabel _questionNumber;
    [SerializeField] private UILabel _questionText;

    private RegisterBeginnerEnqueteItemParam _itemParam;

    public override void Awake()
    {
        base.Awake();
        // The prefab wired its tap to OnClickButton.
        UIButtonMessage m = gameObject.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnClickButton";
    }

    public override void SetUp(ListItemParam listItemParam)
    {
        base.SetUp(listItemParam);

        // A direct cast yields null only for a null param; a param of another type throws
        // InvalidCastException before the check.
        _itemParam = (RegisterBeginnerEnqueteItemParam)listItemParam;

        if (_itemParam == null)
        {
            Debug.LogError("EnqueteItemParam is null");
            return;
        }

        _questionNumber.text = _itemParam.questionNumber.ToString();
        _questionText.text = _itemParam.questionText;
    }

    private void OnClickButton()
    {
        if (_itemParam != null && _itemParam.onClickButton != null)
        {
            UnityEngine.Debug.Log("Clicked, choice: " + _itemParam.questionNumber);
            _itemParam.onClickButton(_itemParam.questionNumber - 1);
        }
    }
}
