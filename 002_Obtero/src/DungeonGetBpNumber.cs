/*
 * Writes a BP value to a label as plain text.
 */
using UnityEngine;

public class DungeonGetBpNumber : MonoBehaviour
{
	[SerializeField]
	private UILabel _bpNumber;

	public void SetNumber(int bp)
	{
		_bpNumber.text = bp.ToString();
	}
}
