using System;
using Obtero.Models.Data;
using UnityEngine;
using static Obtero.Const;

/// <summary>
/// The result of a cutie growth item: the item, and for each ability (vitality, intelligence,
/// charm, love, in that order) the value before and after; closing it tells the opener.
/// </summary>
public class CutieGrowthCompleteDialogWindow : WindowSceneRoot
{
	public class Param
	{
		public int cutieGrowthItemId;
		public UserCutieLargeData prevCutie;
		public UserCutieLargeData currentCutie;
		public Action onClose;

		public Param(int cutieGrowthItemId, UserCutieLargeData prevCutie, UserCutieLargeData currentCutie, Action onClose)
		{
			this.cutieGrowthItemId = cutieGrowthItemId;
			this.prevCutie = prevCutie;
			this.currentCutie = currentCutie;
			this.onClose = onClose;
		}
	}

	private static readonly CutieAbilityType[] _abilityTypes =
	{
		CutieAbilityType.Vitality,
		CutieAbilityType.Intelligence,
		CutieAbilityType.Charm,
		CutieAbilityType.Love,
	};

	[SerializeField]
	private ItemIcon _itemIcon;

	[SerializeField]
	private UILabel _nameLabel;

	[SerializeField]
	private UILabel[] _beforeLabels = new UILabel[0];

	[SerializeField]
	private UILabel[] _afterLabels = new UILabel[0];

	private Param _param;

	public override void Awake()
	{
		// The scene file wired the close button, made here as no field names it.
		GameObject close = new GameObject("_closeButton"); close.transform.parent = transform;
		UIButtonMessage m = close.AddComponent<UIButtonMessage>(); m.target = gameObject; m.functionName = "OnTapClose";
		base.Awake();
	}

	public override void InitWithParam(object sceneParam)
	{
		base.InitWithParam(sceneParam);
		_param = sceneParam as Param;
		if (_param == null)
		{
			return;
		}
		CutieGrowthItemData item = Obtero.Common.MasterDataManager.GetCutieGrowthItemData(_param.cutieGrowthItemId);
		if (item != null)
		{
			_itemIcon.SetCutieGrowthItemData(item, 1);
			_nameLabel.text = item.GetName();
		}
		for (int i = 0; i < _abilityTypes.Length; ++i)
		{
			int before = _param.prevCutie != null ? _param.prevCutie.GetAbilityValue(_abilityTypes[i]) : 0;
			int after = _param.currentCutie != null ? _param.currentCutie.GetAbilityValue(_abilityTypes[i]) : before;
			if (i < _beforeLabels.Length)
			{
				_beforeLabels[i].text = before.ToString();
			}
			if (i < _afterLabels.Length)
			{
				_afterLabels[i].text = after.ToString();
				_afterLabels[i].color = GetChangeColor(after - before);
			}
		}
	}

	/// <summary>The colour of an after value: up, down or unchanged.</summary>
	protected virtual Color GetChangeColor(int change)
	{
		if (change > 0)
		{
			return Color.red;
		}
		if (change < 0)
		{
			return Color.blue;
		}
		return Color.white;
	}

	private void OnTapClose()
	{
		Close();
	}

	public override bool TryClose()
	{
		OnTapClose();
		return true;
	}

	/// <summary>onClose runs once, after the window has closed.</summary>
	public override void Close()
	{
		base.Close();
		if (_param != null && _param.onClose != null)
		{
			var onClose = _param.onClose;
			_param.onClose = null;
			onClose();
		}
	}
}
