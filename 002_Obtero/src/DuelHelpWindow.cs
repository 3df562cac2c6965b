using Beltelio;

/// <summary>
/// The duel's help picture; the first time it shows with a blinking "tap" text instead of buttons,
/// as the cycling help does.
/// </summary>
public class DuelHelpWindow : CyclingHelpWindow
{
	public static new void Open(bool isShowButton, BaseHelpWindow.CompleteDelegate onClose = null)
	{
		Param param = new Param();
		param.onClose = onClose;
		param.isShowButton = isShowButton;
		Singleton<SceneManager>.Instance.AddScene<DuelHelpWindow>(null, param);
	}
}
