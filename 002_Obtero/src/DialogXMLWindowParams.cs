/// <summary>
/// Adds body text, empty by default, to the shared dialog parameters.
/// </summary>
public class DialogXMLWindowParams : DialogWindowParamsBase
{
    public string body = string.Empty;
}
