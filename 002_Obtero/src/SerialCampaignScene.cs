using System.Collections.Generic;
using Obtero.Models.Data;
using UnityEngine;

/// <summary>
/// The serial campaign running now: its name, notice and rewards, and a field to send a serial
/// code for it to the campaign service.
/// </summary>
public class SerialCampaignScene : SceneRoot
{
	[SerializeField]
	private UILabel _campaignName;

	[SerializeField]
	private UILabel _notice;

	[SerializeField]
	private ListContainer _incentiveList;

	[SerializeField]
	private UIInputCustom _serialCodeInput;

	private SerialCampaignLargeData _campaign;

	public SerialCampaignLargeData campaign
	{
		get { return _campaign; }
	}

	public override void Awake()
	{
		// The header, navigation and footer come with this scene, as its scene file named them.
		relativeScenes = new string[] { "CommonScene" };
		base.Awake();
	}

	public override void InitAsync(System.Action onComplete)
	{
		// base.InitAsync runs either way, so the scene always finishes loading; on error the
		// campaign stays empty.
		Obtero.Service.CampaignServiceGenerated.New().SerialCampaignListInfo(serialCampaigns =>
		{
			SetCampaign(serialCampaigns);
			base.InitAsync(onComplete);
		},
		metadata =>
		{
			base.InitAsync(onComplete);
			Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata);
		});
	}

	private void SetCampaign(List<SerialCampaignLargeData> serialCampaigns)
	{
		_campaign = (serialCampaigns != null && serialCampaigns.Count > 0) ? serialCampaigns[0] : null;
		_incentiveList.Clear();
		if (_campaign == null)
		{
			_campaignName.text = string.Empty;
			_notice.text = string.Empty;
			return;
		}
		_campaignName.text = _campaign.name;
		_notice.text = _campaign.notice;
		var incentives = new List<ListItemParam>();
		if (_campaign.serialCampaignIncentives != null)
		{
			foreach (SerialCampaignIncentiveLargeData incentive in _campaign.serialCampaignIncentives)
			{
				incentives.Add(new ListItemParam(incentive, null));
			}
		}
		_incentiveList.Set<SerialCampaignContentName>(incentives, true);
	}

	/// <summary>An empty code or no campaign is refused here, so the service never gets one.</summary>
	private void OnClickSendSerialCodeButton()
	{
		if (_campaign == null || string.IsNullOrEmpty(_serialCodeInput.value))
		{
			DialogWindow.Open(Localization.instance.Get("error_title"),
				Localization.instance.Get("common_serial_campaign_error_message"));
			return;
		}

		Obtero.Service.CampaignServiceGenerated.New().SerialCampaignUseSerial(_campaign.id, _serialCodeInput.value,
			() =>
			{
				DialogWindow.Open(
					Localization.instance.Get("common_serial_campaign_code_input_success_title"),
					Localization.instance.Get("common_serial_campaign_code_input_success_body"),
					new Button.ButtonParams(Button.CommonButtonSpriteName.Close, () => { _serialCodeInput.value = string.Empty; }));
			},
			metadata => Beltelio.Singleton<SystemMessageManager>.Instance.HandleError(metadata));
	}

	public override void Format()
	{
		_incentiveList.Clear();
		base.Format();
	}

	public override string GetHeader()
	{
		return Localization.instance.Get("header_serial_campaign");
	}

	public override CommonScene.HeaderType GetHeaderType()
	{
		return CommonScene.HeaderType.Title;
	}

	protected override CommonScene.NaviType GetNaviType()
	{
		return CommonScene.NaviType.NaviWithBack;
	}

	public override void OnGlobalNaviBack()
	{
		Beltelio.Singleton<SceneManager>.Instance.BackScene();
	}
}
