/*
 * Shows the remaining time and progress bar of the user's current cutie growth item, reading it
 * from MyUserData on each refresh rather than storing it. SetUp stores two one-shot callbacks,
 * sets the sprites for the current condition and draws the time at once. Update counts
 * _updateTimer down by frame time and calls UpdateTime once it falls below zero. UpdateTime swaps
 * to the "_stop" sprites and fires the condition callback the first time it sees a condition other
 * than Fine. When progress ends it fires the completion callback and deactivates the object, which
 * also stops Update.
 */
using System;
using UnityEngine;
using Obtero.Models.Data;
using Beltelio;
using Beltelio.Util;

public class CutieProgressBalloon : PopObject
{
	/// <summary>
	/// In seconds; SetUp restores _updateTimer to this value.
	/// </summary>
	private const float UpdateInterval = 0.5f;

	/// <summary>
	/// Invoked at most once per SetUp, because UpdateTime clears it after the first call.
	/// </summary>
	public delegate void OnConditionChanged();
	public delegate void OnCompleteProgress();

	[SerializeField]
	private UILabel _minute;
	
	[SerializeField]
	private UILabel _minuteUnit;
	
	[SerializeField]
	private UILabel _second;

	[SerializeField]
	private ItemIcon _itemIcon;

	[SerializeField]
	private UISprite _label;
	
	[SerializeField]
	private UISprite _icon;

	[SerializeField]
	private UISprite _bar;

	[SerializeField]
	private GameObject _fineRoot;

	[SerializeField]
	private GameObject _badConditionRoot;

	private OnConditionChanged _onConditionChanged;

	private OnCompleteProgress _onCompleteProgress;

	private float _updateTimer = UpdateInterval;

	/// <summary>
	/// When true, Update skips the countdown, so the labels and bar keep their last values.
	/// </summary>
	public bool stopTimer { get; set; }

	public void Update()
	{
		if (gameObject != null && gameObject.activeSelf && !this.stopTimer)
		{
			// 一定時間ごとに残り時間を再計算する.
			this._updateTimer -= Time.deltaTime;
			if (this._updateTimer < 0)
			{
				this.UpdateTime();
			}
		}
	}

	/// <summary>
	/// The callbacks replace any from an earlier SetUp, so a reused balloon can report a condition
	/// change or a completion again.
	/// </summary>
	public void SetUp(OnConditionChanged onConditionChanged, OnCompleteProgress onCompleteProgress)
	{
		this._onConditionChanged = onConditionChanged;
		this._onCompleteProgress = onCompleteProgress;
		this._updateTimer = UpdateInterval;

		// キュウリ成長アイテムのデータ
		var progressData = MyUserData.Instance.userCutieGrowthItemProgress;
		// Without a growth item, both roots are hidden and UpdateTime falls back to 0 minutes, 0
		// seconds and an empty bar.
		if (progressData != null && progressData.cutieGrowthItemId != null)
		{
			this.UpdateSprite(progressData);
			this._itemIcon.SetCutieGrowthItemData((int)progressData.cutieGrowthItemId, 1);	// 1個もちろん
			this._itemIcon.iconColor = Color.white;
		}
		else
		{
			// ダイアログを非表示にする.
			this._fineRoot.gameObject.SetActive(false);
			this._badConditionRoot.gameObject.SetActive(false);
		}

		this.UpdateTime();
	}

	/// <summary>
	/// Each sprite name gets "_stop" appended for any condition other than Fine, so
	/// "present_progress_remain_time_bar" becomes "present_progress_remain_time_bar_stop". Only one
	/// of the fine and bad-condition roots stays active.
	/// </summary>
	private void UpdateSprite(UserCutieGrowthItemProgressData progressData)
	{
		// 成長アイテム取得イベントの画像
		string icon = "present_progress_remain_time_icon";
		string bar = "present_progress_remain_time_bar";
		string label = "present_progress_remain_time_label";

		// ネガティブ要素が存在する場合
		var badCondition = progressData.GetCurrentCondition();
		if (badCondition != Obtero.Const.CutieConditionType.Fine)
		{
			// 画像を変更.
			icon += "_stop";
			bar += "_stop";
			label += "_stop";

			// ネガティブを表示、ポジティブを非表示
			this._fineRoot.gameObject.SetActive(false);
			this._badConditionRoot.gameObject.SetActive(true);
		}
		else
		{
			// ポジティブを表示、ネガティブを非表示
			this._fineRoot.gameObject.SetActive(true);
			this._badConditionRoot.gameObject.SetActive(false);
		}

		// MakePixelPerfect gives each widget its new sprite's native size.
		this._icon.spriteName = icon;
		this._icon.MakePixelPerfect();
		this._bar.spriteName = bar;
		this._bar.MakePixelPerfect();
		this._label.spriteName = label;
		this._label.MakePixelPerfect();
	}

	private void UpdateTime()
	{
		// キュウリ成長アイテムのデータ
		var progressData = MyUserData.Instance.userCutieGrowthItemProgress;
		if (progressData != null && progressData.cutieGrowthItemId != null)
		{
			var totalSpan = progressData.GetTotalTime(); // 終了までのトータル時間
			// With no end time the span is zero.
			var nowSpan = progressData.endAt == null ? new TimeSpan() : ((DateTime)progressData.endAt - DateTimeUtil.Now); // 現在から終了までの時間
			if (progressData.endAt != null && progressData.GetCurrentCondition() != Obtero.Const.CutieConditionType.Fine && progressData.cutieConditionStartAt != null)
			{   
				// 不調状態に突入していたら、不調開始時間から終了までの時間が残り時間
				nowSpan = ((DateTime)progressData.endAt - (DateTime)progressData.cutieConditionStartAt);
			}
			
			// Both parts truncate toward zero, so 125.7 seconds gives minute 2 and second 5. At
			// -5.3 seconds minute is 0 and second is -5, so the blank minute and "0" seconds are
			// shown.
			int minute = (int)(nowSpan.TotalSeconds / 60d);
			int second = (int)nowSpan.TotalSeconds % 60;

			if(minute > 0)
			{
				this._minute.text = minute.ToString();
				this._minuteUnit.text = "分";
			}
			else
			{
				this._minute.text = string.Empty;	// 0分とかしないように.
				this._minuteUnit.text = string.Empty;
			}
			if(second > 0)
			{
				this._second.text = second.ToString();
			}
			else
			{
				this._second.text = "0";
			}

			// バーを変更.
			float ratio = (float)nowSpan.TotalSeconds / (float)totalSpan.TotalSeconds;
			if(0f < ratio && ratio < 0.03f)		// 超はみ出すので 0%を脱却させない
			{
				ratio = 0.03f;
			}
			this._bar.fillAmount = ratio;

			// ネガティブ要素が発生していたら、画像を変更.
			var badCondition = progressData.GetCurrentCondition();
			// The null check makes this run once: the callback is cleared after its first call, so
			// later refreshes neither call it again nor re-run UpdateSprite.
			if (badCondition != Obtero.Const.CutieConditionType.Fine && this._onConditionChanged != null)
			{
				this.UpdateSprite(progressData);
				this._onConditionChanged();
				this._onConditionChanged = null;
			}

			// 時間経過していたら、非表示化.
			if(!progressData.IsProgress())
			{
				// Completion is reported once before the object is deactivated. Update checks
				// activeSelf, so no refresh runs until the object is active again.
				if (this._onCompleteProgress != null)
				{
					this._onCompleteProgress();
					this._onCompleteProgress = null;
				}
				this.gameObject.SetActive(false);
			}
		}
		else
		{
			// Used when no growth item is running.
			this._minute.text = "0";
			this._minuteUnit.text = "分";
			this._second.text = "0";
			this._bar.fillAmount = 0;
		}
	}
}
