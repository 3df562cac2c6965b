/*
 * Turns the parent collection UI on or off; the item scene hides it during an exchange animation.
 */
using UnityEngine;

public class CollectionScene : SceneRoot
{
    [SerializeField]
    private GameObject _uiRoot;
    
	public void ActiveUI (bool isActive)
	{
		_uiRoot.SetActive (isActive);
	}
}
