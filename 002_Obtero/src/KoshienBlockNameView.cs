/*
 * Shows the root holding the name from Obtero.Const.koshienSectionName for a positive section, or
 * the final root when section is zero or less.
 */
using UnityEngine;

public class KoshienBlockNameView : MonoBehaviour {
	[SerializeField]
	private GameObject _finalRoot;
	[SerializeField]
	private GameObject _nameRoot;
	[SerializeField]
	private UILabel _blockName;

	public void SetUp(int section) {
		if (section > 0) {
			_nameRoot.gameObject.SetActive(true);
			_finalRoot.gameObject.SetActive(false);
			_blockName.text = Obtero.Const.koshienSectionName[section];
		} else {
			_nameRoot.gameObject.SetActive(false);
			_finalRoot.gameObject.SetActive(true);
		}
	}
}
