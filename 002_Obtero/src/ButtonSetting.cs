/*
 * Inspector data for a button: a sound id, a message-target flag, and a scene action with a name
 * and a parameter string whose kind paramType names.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Scene;

public class ButtonSetting : MonoBehaviour
{
	public enum ChangeSceneType
	{
		None = 0,
		Add,
		Change,
		Remove,
		Link,
		MynetConnect,
		MynetMission
	}

	public enum ChangeSceneParamType
	{
		None = 0,
		Str,
		IntNumber,
	}

	public bool isSetMessageTarget = false;

	public int seId = 5;
	public ChangeSceneType changeSceneType;
	public string changeSceneName;
	public ChangeSceneParamType paramType = ChangeSceneParamType.None;
	public string param;
}
