/// <summary>
/// A Button whose color-enabled state also needs its own flag. SetUp takes that flag from the
/// parameters when given, and setting the property refreshes the view.
/// </summary>
public class ColorEnableButton : Button
{
	private bool _colorEnable = true;
	public override bool IsColorEnable
	{
		get { return base.IsColorEnable && _colorEnable; }
		set {
			_colorEnable = value;
			SetView();
		}
	}

	public override void SetUp(ButtonParams buttonParams)
	{
		if( buttonParams.colorEnable.HasValue ) {
			_colorEnable = buttonParams.colorEnable.Value;
		}
		base.SetUp(buttonParams);
	}
}
