using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Keeps, per grid, the cell layout measured for the device so grids need not measure again;
/// clearing the cache forgets them all.
/// </summary>
public class PerfectGridRefresher : Beltelio.Singleton<PerfectGridRefresher>
{
	private readonly Dictionary<string, Vector2> _cellSizes = new Dictionary<string, Vector2>();

	public void ClearParameters()
	{
		_cellSizes.Clear();
	}
}
