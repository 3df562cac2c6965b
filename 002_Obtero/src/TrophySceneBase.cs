/*
 * Shared base for paged trophy scenes: it holds the list, the next and previous buttons and the
 * page label, and tracks the current and last page numbers. Taps move the page within 1 to
 * _tailPageNo and call GetTrophyList, which does nothing here and is left for subclasses to fill.
 * PagerUpdate then shows the page in the buttons and label.
 */
using UnityEngine;
using Obtero.Service;

public class TrophySceneBase : SceneRoot
{
	[SerializeField]
	protected TrophyList _trophyList;

	[SerializeField]
	protected Button _nextButton;

	[SerializeField]
	protected Button _prevButton;

	[SerializeField]
	protected UILabel _pagerCount;

	/// <summary>
	/// Pages count from 1, and _tailPageNo starts at -1; Init and Format both put these two values
	/// back.
	/// </summary>
	protected int _currentPage = 1;
	protected int _tailPageNo  = -1;

	protected Obtero.Models.State.ProfileState _profileState;

	////////////////////////////////////////////////////////////////

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake();
		// as the scene file wired: the pager's next and previous buttons
		WireTaps(new GameObject[] { _nextButton.gameObject, _prevButton.gameObject }, new string[] { "OnTapNextButton", "OnTapPrevButton" });
	}

	public override void Init()
	{
		base.Init();

		_currentPage = 1;
		_tailPageNo  = -1;

		// Profile state is fetched on each Init and kept for subclasses to read.
		_profileState = ProfileServiceGenerated.New().GetState();
	}
	
	public override void Format()
	{
		_currentPage = 1;
		_tailPageNo  = -1;

		base.Format();
	}

	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}

	protected virtual void OnTapNextButton()
	{
		_currentPage++;
		// Clamped to the last page, so tapping next on page 3 of 3 goes to 4, is set back to 3,
		// and the same page is requested again.
		if ( _currentPage >= _tailPageNo )
		{
			_currentPage = _tailPageNo;
		}
		
		GetTrophyList();
	}

	protected virtual void OnTapPrevButton()
	{
		_currentPage--;
		if ( _currentPage <= 1 )
		{
			_currentPage = 1;
		}
		
		GetTrophyList();
	}

	protected virtual void GetTrophyList()
	{
	}

	protected void PagerUpdate()
	{
		// For page 1 of 3, next is enabled, previous is disabled and the label reads 1/3.
		_nextButton.IsEnabled = _currentPage < _tailPageNo;
		_prevButton.IsEnabled = _currentPage > 1;
		_pagerCount.text = string.Format("{0}/{1}", _currentPage, _tailPageNo);
	}
	
	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.NaviWithBack;
	}

	public override CommonScene.NaviTab GetNaviTab()
	{
		return CommonScene.NaviTab.MyPage;
	}

	public override void OnGlobalNaviBack()
	{
		SceneManager.Instance.BackScene();
	}

}
