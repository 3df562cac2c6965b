/*
 * Grid item for one batting-box entry. A positive count shows the message root with the count
 * label and message, and zero or less shows the empty root instead.
 */
using UnityEngine;
using Holoville.HOTween;
using Beltelio;
using static Obtero.Const;

public class DTFGridItemBattingBox : DTFGridItemBase
{
	public class DTFGridItemBattingBoxParam : GridItemParam
	{
		public int count { get; set; }
		public string message { get; set; }

		public DTFGridItemBattingBoxParam(int count, string message,GridItemClickCallback callback)
			: base(callback)
		{
			this.count = count;
			this.message = message;
		}
	}

	[SerializeField]
	private GameObject _messageRoot;
	[SerializeField]
	private GameObject _emptyRoot;
	[SerializeField]
	private UILabel _countLabel;
	[SerializeField]
	private UILabel _messageLabel;

	private DTFGridItemBattingBoxParam _battingboxParam;

	public DTFGridItemBattingBoxParam battingboxParam { get { return _battingboxParam; } }

	public override void Setup(GridItemParam param)
	{
		base.Setup(param);

		// The cast throws InvalidCastException if any other parameter type is passed.
		_battingboxParam = (DTFGridItemBattingBoxParam)param;
		_messageRoot.gameObject.SetActive(_battingboxParam.count>0);
		_emptyRoot.gameObject.SetActive(_battingboxParam.count<=0);

		if (_battingboxParam.count > 0)
		{
			// For example, a count of 3 gives "3打席目".
			_countLabel.text = _battingboxParam.count.ToString() + "打席目";
			_messageLabel.text =  _battingboxParam.message;
		}

	}
	
}
