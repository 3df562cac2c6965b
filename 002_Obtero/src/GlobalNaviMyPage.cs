/*
 * Toggles three pairs of badge icons in the global navi from the user data: gift, news and mail
 * each show the on sprite and hide the off one, or the reverse.
 */
using UnityEngine;

public class GlobalNaviMyPage : MonoBehaviour
{
	[SerializeField]
	private UISprite _giftOnIcon;
	[SerializeField]
	private UISprite _giftOffIcon;
	[SerializeField]
	private UISprite _newsOnIcon;
	[SerializeField]
	private UISprite _newsOffIcon;
	[SerializeField]
	private UISprite _mailOnIcon;
	[SerializeField]
	private UISprite _mailOffIcon;

	public void UpdateBadge()
	{
		var isGiftOn = false;
		// Each flag stays false while its source is null, so the off icon shows until the data
		// arrives; an unread count above 0 turns the news or mail badge on.
		if (Obtero.Models.Data.MyUserData.Instance.giftCount != null)
		{
			isGiftOn = Obtero.Models.Data.MyUserData.Instance.hasGift;
		}
		_giftOnIcon.gameObject.SetActive(isGiftOn);
		_giftOffIcon.gameObject.SetActive(!isGiftOn);
		
		var isNewsOn = false;
		if (Obtero.Models.Data.MyUserData.Instance.newsData != null)
		{
			isNewsOn = 0 < Obtero.Models.Data.MyUserData.Instance.newsData.GetUnreadNewsCount();
		}
		_newsOnIcon.gameObject.SetActive(isNewsOn);
		_newsOffIcon.gameObject.SetActive(!isNewsOn);
		
		var isMailOn = false;
		if (Obtero.Models.Data.MyUserData.Instance.mailData != null)
		{
			isMailOn = 0 < Obtero.Models.Data.MyUserData.Instance.mailData.GetUnreadMailCount(Obtero.Service.MailService.Category.All);
		}
		_mailOnIcon.gameObject.SetActive(isMailOn);
		_mailOffIcon.gameObject.SetActive(!isMailOn);
	}
}
