using UnityEngine;
using Beltelio;

/// <summary>
/// Takes all its behavior from NpcSquare.
/// </summary>
public class LoveGaugeSquare : NpcSquare {
}
