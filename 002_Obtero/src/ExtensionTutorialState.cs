/*
 * State object implementing IBaseState that carries a single tutorial story info value.
 */
using Obtero.Models.Data;

/// <summary>
/// チュートリアルの状態
/// </summary>
public class ExtensionTutorialState : Obtero.Models.State.IBaseState
{ 
	public TutorialExtensionStoryInfoData storyInfo;

	public ExtensionTutorialState()
	{
	}

}
