/// <summary>
/// Classifies DTFooter.View values with three predicates: chat input shows for every view except
/// Skill, Yell, Change and TeamStatus, the arrow shows for every view but TeamStatus, and only
/// Command, SetPhrases and Stamp count as full list views.
/// </summary>
public static class DTFooterViewExt
{
	public static bool isShowChatInput(this DTFooter.View view)
	{
		switch (view) {
		case DTFooter.View.Skill:
		case DTFooter.View.Yell:
		case DTFooter.View.Change:
		case DTFooter.View.TeamStatus: return false;
		default:                       return true;
		}
	}

	public static bool isShowArrow(this DTFooter.View view)
	{
		if (view == DTFooter.View.TeamStatus) return false;
		return true;
	}

	public static bool isFullListView(this DTFooter.View view)
	{
		switch (view) {
		case DTFooter.View.Command:
		case DTFooter.View.SetPhrases:
		case DTFooter.View.Stamp: return true;
		default:                  return false;
		}
	}
}
