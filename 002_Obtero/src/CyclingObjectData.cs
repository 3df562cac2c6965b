/*
 * Records for stage content: a base record with a 2D position, and subclasses for platforms,
 * hearts and things that add a type plus size or value fields. A platform's height is not stored
 * but read from its type, and left and right are derived from its centre position and width.
 */
using UnityEngine;

public class CyclingObjectData
{
	[SerializeField]
	private Vector2 _position;

	public Vector2 position
	{
		get
		{
			return _position;
		}
		
		set
		{
			_position = value;
		}
	}
}

[System.Serializable]
public class CyclingPlatformData:CyclingObjectData
{
	public enum PlatformType
	{
		Middle,
		High,
	}
	public PlatformType platformType;
	public int width;
	/// <summary>
	/// Middle gives 210 and High 378, which the editor divides by its 42-pixel grid into 5 and 9
	/// cells.
	/// </summary>
	public int height
	{
		get
		{
			if (platformType == PlatformType.Middle)
			{
				return _middleHeight;
			}
			else
			{
				return _hightHeight;
			}
		}
		
	}
	public float left
	{
		get
		{
			// With x 84 and width 168, left is 0 and right is 168.
			return this.position.x - 0.5f * this.width;
		}
	}
	
	public float right
	{
		get
		{
			return this.position.x + 0.5f * this.width;
		}
	}

	public bool isMiddle
	{
		get
		{
			return platformType == PlatformType.Middle;
		}
	}

	public bool isHigh
	{
		get
		{
			return platformType == PlatformType.High;
		}
	}

	static readonly int _middleHeight = 210;
	static readonly int _hightHeight = 378;
}

[System.Serializable]
public class CyclingStageHeartData : CyclingObjectData
{
	public enum HeartType
	{
		Normal,//心
		Big, //大心
		Gold, //金心
		BigGold, //大金心
		Rainbow, //rainbow
	}

	public HeartType type;
}

[System.Serializable]
public class CyclingThingData : CyclingObjectData
{
	//NOTE:基因数据，不可变。
	//如果需要更新thing，需要添加新的entry，而不能修改原有的value。
	public enum Type
	{
		Obstacle = 2, //障碍物，破碎
		Trigger = 3, //触发东西类型，风，电梯的boost,和场景事件
		Grass = 4, //杂草 掉落不减速
		Goods = 5, //集气奖品
		Guardrail = 6, //护栏
		Bikesignal = 7, //禁止重新充气（临时）
	}
	
	public Type type;
	public int value1;
	public int value2;
}
