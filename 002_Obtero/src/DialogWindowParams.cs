/// <summary>
/// Dialog parameter types: DialogWindowParamsBase holds the title, two optional button setups, a
/// close callback, a delay flag and a colour. DialogWindowParams adds body and note text, both
/// empty by default.
/// </summary>
public class DialogWindowParams : DialogWindowParamsBase
{
    public string body = string.Empty;
    public string note = string.Empty;
}

public class DialogWindowParamsBase
{
    public string title = string.Empty;
    public Button.ButtonParams buttonParams1;
    public Button.ButtonParams buttonParams2;
    public delegate void OnCloseComplete();
    public OnCloseComplete onCloseComplete;
    public bool isDelayButtonEvent;
    public SpriteNameUtil.ColorType colorType;
}
