using Beltelio;
using Obtero.Models.Data;
using UnityEngine;

/// <summary>
/// The main player's avatar on an equipment screen. It wears what the player has equipped, or, while
/// an item is looked at, that item in its place; it stands in the pose of the kind of item (bat:
/// batting, glove: fielding, spike: running) and puts an item on with that kind's motion.
/// </summary>
public class EquipAnimation : MonoBehaviour
{
	public enum AnimationType
	{
		None,
		Stand,
		Batter,
		Pitcher,
		Runner,
	}

	[SerializeField]
	private UIWidget _avatarContainer;

	private PlayerAvatarAnimation _avatar;
	private PlayerAvatarAnimationData _equippedData;
	private PlayerAvatarAnimationData _switchData;
	private AnimationType _loopType = AnimationType.Stand;

	/// <summary>What the avatar wears now: the item looked at, else the equipment.</summary>
	public PlayerAvatarAnimationData currentData
	{
		get { return _switchData ?? _equippedData; }
	}

	/// <summary>Dresses the avatar in the player's equipment.</summary>
	public void SetUp()
	{
		_switchData = null;
		_equippedData = CreateEquippedData();
		ShowAvatar();
	}

	/// <summary>Dresses the avatar in the equipment with the given bat, glove or spike instead.</summary>
	public void SetUp(GameItemData gameItem)
	{
		PlayerAvatarAnimationData baseData = _equippedData ?? CreateEquippedData();
		if (baseData == null || gameItem == null)
		{
			return;
		}
		int glove = baseData.gloveImageNumber;
		int bat = baseData.batImageNumber;
		int spike = baseData.spikeImageNumber;
		switch (gameItem.type)
		{
			case ItemBase.ItemType.Glove: glove = gameItem.imageNumber; break;
			case ItemBase.ItemType.Bat: bat = gameItem.imageNumber; break;
			case ItemBase.ItemType.Spike: spike = gameItem.imageNumber; break;
		}
		_switchData = new PlayerAvatarAnimationData(baseData.avatarId, baseData.gender, glove, bat, baseData.uniformId, baseData.glassesId,
			baseData.capId, baseData.emblemId, baseData.innerId, baseData.beltId, spike, baseData.figure, baseData.costumeType);
		ShowAvatar();
	}

	/// <summary>Dresses the avatar in the equipment with the given avatar item instead.</summary>
	public void SetUp(ItemData avatarItem)
	{
		PlayerAvatarAnimationData baseData = _equippedData ?? CreateEquippedData();
		if (baseData == null || avatarItem == null)
		{
			return;
		}
		int uniform = baseData.uniformId;
		int glasses = baseData.glassesId;
		int cap = baseData.capId;
		int emblem = baseData.emblemId;
		int belt = baseData.beltId;
		switch (avatarItem.type)
		{
			case ItemBase.ItemType.Uniform: uniform = avatarItem.id; break;
			case ItemBase.ItemType.Face: glasses = avatarItem.id; break;
			case ItemBase.ItemType.Cap: cap = avatarItem.id; break;
			case ItemBase.ItemType.Emblem: emblem = avatarItem.id; break;
			case ItemBase.ItemType.Belt: belt = avatarItem.id; break;
		}
		_switchData = new PlayerAvatarAnimationData(baseData.avatarId, baseData.gender, baseData.gloveImageNumber, baseData.batImageNumber, uniform, glasses,
			cap, emblem, baseData.innerId, belt, baseData.spikeImageNumber, baseData.figure, baseData.costumeType);
		ShowAvatar();
	}

	/// <summary>Forgets the item looked at and dresses the avatar in the equipment as it is now.</summary>
	public void ClearEquippedItemData()
	{
		SetUp();
	}

	/// <summary>Forgets the item looked at; the avatar changes on the next equip motion.</summary>
	public void ClearSwitchEquippedItemData()
	{
		_switchData = null;
	}

	public AnimationType GetAnimationType(ItemBase.ItemType itemType)
	{
		switch (itemType)
		{
			case ItemBase.ItemType.Bat: return AnimationType.Batter;
			case ItemBase.ItemType.Glove: return AnimationType.Pitcher;
			case ItemBase.ItemType.Spike: return AnimationType.Runner;
		}
		return AnimationType.Stand;
	}

	public void PlayLoopAnimation(AnimationType animationType)
	{
		_loopType = animationType == AnimationType.None ? AnimationType.Stand : animationType;
		if (_avatar != null)
		{
			_avatar.Play(GetLoopAnimationName(_loopType));
		}
	}

	/// <summary>Dresses the avatar in the equipment as it is now and plays the putting-on motion.</summary>
	public void PlayEquipAnimation(AnimationType animationType)
	{
		if (animationType != AnimationType.None)
		{
			_loopType = animationType;
		}
		_equippedData = CreateEquippedData();
		ShowAvatar(() =>
		{
			if (_avatar != null)
			{
				_avatar.Play(GetEquipAnimationName(_loopType));
			}
		});
	}

	private static PlayerAvatarAnimation.AnimationName GetLoopAnimationName(AnimationType animationType)
	{
		switch (animationType)
		{
			case AnimationType.Batter: return PlayerAvatarAnimation.AnimationName.BattingStay;
			case AnimationType.Pitcher: return PlayerAvatarAnimation.AnimationName.StandGlove;
			case AnimationType.Runner: return PlayerAvatarAnimation.AnimationName.RunnerStay;
		}
		return PlayerAvatarAnimation.AnimationName.Stand;
	}

	private static PlayerAvatarAnimation.AnimationName GetEquipAnimationName(AnimationType animationType)
	{
		switch (animationType)
		{
			case AnimationType.Batter: return PlayerAvatarAnimation.AnimationName.BatterItemEquip;
			case AnimationType.Pitcher: return PlayerAvatarAnimation.AnimationName.PitcherItemEquip;
			case AnimationType.Runner: return PlayerAvatarAnimation.AnimationName.RunnerItemEquip;
		}
		return PlayerAvatarAnimation.AnimationName.ItemEquip;
	}

	private static PlayerAvatarAnimationData CreateEquippedData()
	{
		PlayerLargeData player = MyUserData.Instance.mainPlayer;
		return player != null ? PlayerAvatarAnimationData.Create(player) : null;
	}

	private void ShowAvatar(System.Action onLoaded = null)
	{
		PlayerAvatarAnimationData data = currentData;
		if (data == null)
		{
			return;
		}
		if (_avatar == null)
		{
			_avatar = Singleton<PoolingManager>.Instance.GetPoolingObject<PlayerAvatarAnimation>();
			_avatar.transform.parent = _avatarContainer.transform;
			_avatar.transform.localScale = Vector3.one;
			_avatar.transform.localPosition = Vector3.zero;
			_avatar.renderQueueAdjuster.targetWidget = _avatarContainer;
			_avatar.renderQueueAdjuster.ignoreFormat = true;
			_avatar.direction = BaseAvatarAnimation.Direction.FrontRight;
		}
		_avatar.gameObject.SetActive(true);
		_avatar.SetUp(data, () =>
		{
			if (_avatar == null)
			{
				return;
			}
			_avatar.Play(GetLoopAnimationName(_loopType));
			if (onLoaded != null)
			{
				onLoaded();
			}
		});
	}

	private void OnDestroy()
	{
		if (_avatar != null)
		{
			_avatar.Release();
			Singleton<PoolingManager>.Instance.ReleasePoolingObject(_avatar);
			_avatar = null;
		}
	}
}
