/*
 * One task row in the detail view's list, showing the reward icon, the amount the task requires
 * and the reward amount, all read from a Param that carries the task and its incentive.
 */
using UnityEngine;
using System;

public class CollectionTaskListItem : ListItemBase
{
	[SerializeField]
	private ItemIcon _itemIcon;
	[SerializeField]
	private NumberImage _requireAmountLabel;
    [SerializeField] 
	private NumberImage _rewardAmountLabel;
	
	public class Param : ListItemParam
	{
		public Obtero.Models.Data.CollectionTaskData task { get; private set; }
		public Obtero.Models.Data.CollectionTaskIncentiveData taskIncentive { get; private set; }
		
		public Param (Obtero.Models.Data.CollectionTaskData task, Obtero.Models.Data.CollectionTaskIncentiveData taskIncentive, Action<object> onSelect)
			: base(val: task, onSelect: onSelect)
		{
			this.task = task;
            this.taskIncentive = taskIncentive;
		}
	}
	
	public override void SetUp (ListItemParam listItemParam)
	{
		base.SetUp (listItemParam);
		var param = (Param)listItemParam;
		
		this._itemIcon.SetData(param.taskIncentive);
		this._requireAmountLabel.SetNumber(param.task.amount);
		// The reward count shows only when it is above one; a reward of 1 hides the label.
		if (param.taskIncentive.amount > 1) {
			this._rewardAmountLabel.gameObject.SetActive(true);
			this._rewardAmountLabel.SetNumber(param.taskIncentive.amount);
		} else {
			this._rewardAmountLabel.gameObject.SetActive(false);
		}
	}
}
