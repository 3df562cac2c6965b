/*
 * Configures and drives the dungeon's layered scrolling background. Setup finds the sky layers
 * under this object and gives each scroll root the speed that matches its speed type. After that,
 * StartScroll, StopScroll and Reset forward to every root, and scrolling starts or stops a looping
 * footstep sound alongside. A separate object is shown or hidden according to the gold stage
 * state.
 */
using UnityEngine;
using Beltelio;
using Obtero.Models.State;

public class DungeonBackgroundController : MonoBehaviour
{
    [SerializeField]
    DungeonImageScroll[] _scrollImageRoots;

	[SerializeField]
    GameObject _heroTimeBg;

    DungeonBgYAxisSetter[] _skyBackgroundList;

    [SerializeField]
    float _foreGroundSpeed = 800f;
    [SerializeField]
    float _middleGroundSpeed = 500f;
    [SerializeField]
    float _avatarSpeed = 600f;
    
    public float avatarSpeed
    {
        get
        {
            return _avatarSpeed;
        }
    }

	public void Setup( DungeonBattleController battleCtrl )
	{
		DungeonState state = DungeonLogic.GetState ();
        // Sky layers are collected only here, so calling SetSkyBg before Setup would find a null
        // list.
        _skyBackgroundList = GetComponentsInChildren<DungeonBgYAxisSetter>();
        SetSkyBg(state.selectedFloor);

        foreach (var imageRoot in _scrollImageRoots)
	    {
            // A root with a speed type outside these three cases gets no Setup call.
            switch (imageRoot.speedType)
            {
		        case DungeonImageScroll.SpeedType.ForeGround:
                    imageRoot.Setup(_foreGroundSpeed);
			        break;
		        case DungeonImageScroll.SpeedType.MiddleGround:
                    imageRoot.Setup(_middleGroundSpeed);
			        break;
		        case DungeonImageScroll.SpeedType.Avatar:
                    imageRoot.Setup(_avatarSpeed);
			        break;
	        }
	    }

	}


    /// <summary>
    /// ダンジョンの空の背景を階に応じて更新
    /// </summary>
    public void SetSkyBg(int selectedFloor)
    {
        foreach( var sky in _skyBackgroundList )
        {
            sky.SetFloor(selectedFloor);
        }
    }

	public void UpdateHeroTimeBg()
	{
		DungeonState state = DungeonLogic.GetState ();
		// Shown when the current dungeon state enables the gold stage for the game.
		_heroTimeBg.SetActive ( state.isEnableGoldStageForGame );
	}

	public void UpdateHeroTimeBg(bool isShow)
	{
		_heroTimeBg.SetActive( isShow );
    }

	public void StartScroll( float runningTime )
	{
		foreach (var imageRoot in _scrollImageRoots)
		{
            imageRoot.StartScroll(runningTime);
		}

		Singleton<SoundManager>.Instance.PlayLoopSE(SeId.Footprint, 0, 1f);
	}

	public void StopScroll()
	{
		foreach (var imageRoot in _scrollImageRoots)
		{
			imageRoot.StopScroll();
		}

		Singleton<SoundManager>.Instance.StopLoopSE();
	}

	public void Reset()
	{
		foreach (var imageRoot in _scrollImageRoots)
		{
			imageRoot.ResetPosition();
		}
	}
}
