using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// RAIDイベントのUIクラス.
/// </summary>
public class MiniGameSingleRaidUIController : MiniGameRaidUIController
{
}
