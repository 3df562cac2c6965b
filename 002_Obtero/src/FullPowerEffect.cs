/*
 * Holds the player data and avatar animation handed to SetUp so other code can read them back, and
 * passes reads and writes of depth straight to the sprite. Both getters return null until SetUp
 * runs.
 */
using Obtero.Models.Data;
using UnityEngine;

/// <summary>
/// FullPowerアニメーションを更新するためのクラス
/// </summary>
public class FullPowerEffect : MonoBehaviour {

	[SerializeField]
	private UISprite _sprite;

    public GamePlayerData data
    {
        get { return _data; }
    }

	public PlayerAvatarAnimation avatarAnimation
	{
		get { return _avatarAnimation; }
	}

    public int depth
    {
        get { return _sprite.depth; }
        set { _sprite.depth = value; }
    }

    private GamePlayerData _data;
	private PlayerAvatarAnimation _avatarAnimation;

	public void SetUp(GamePlayerData data, PlayerAvatarAnimation avatarAnimation)
    {
        _data = data;
		_avatarAnimation = avatarAnimation;
    }
}
