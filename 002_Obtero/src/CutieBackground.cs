/*
 * Shows and hides the classroom desk pieces. HideAllDesk hides the desk, chair, front and back,
 * and sets a flag that makes ShowDesk a no-op until ShowAllDesk clears it. HideDesk and ShowDesk
 * toggle only the desk.
 */
using Beltelio.Scene;
using UnityEngine;

public class CutieBackground : BaseScript
{
	[SerializeField]
	private Transform _desk;
	[SerializeField]
	private Transform _chair;
	[SerializeField]
	private Transform _deskFront;
	[SerializeField]
	private Transform _deskBack;

	private bool isHideDeskAll = false;

	public void HideAllDesk()
	{
		isHideDeskAll = true;
		_desk.gameObject.SetActive(false);
		_chair.gameObject.SetActive(false);
		_deskBack.gameObject.SetActive(false);
		_deskFront.gameObject.SetActive(false);
	}
	
	public void ShowAllDesk()
	{
		isHideDeskAll = false;
		_desk.gameObject.SetActive(true);
		_chair.gameObject.SetActive(true);
		_deskBack.gameObject.SetActive(true);
		_deskFront.gameObject.SetActive(true);
	}
	
	public void HideDesk()
	{
		_desk.gameObject.SetActive(false);
	}
	
	public void ShowDesk()
	{
		if (isHideDeskAll)
		{
			return;
		}
		
		_desk.gameObject.SetActive(true);
	}
}
