
/*
 * Declares push-notification calls: report an opened message, read settings, and switch a category
 * on or off. No success callback carries data.
 */
namespace Obtero.Service
{
	public abstract class PushNotificationServiceGenerated : AbstractService
	{
		public delegate void OnSuccessOpen();

		public delegate void OnSuccessSettings();

		public delegate void OnSuccessSwitch();

		/// <summary>
		/// reservedPushNotificationId is nullable, and the message type is required.
		/// </summary>
		public abstract void Open(
			int pushNotificationMessageType,
			int? reservedPushNotificationId,
			PushNotificationServiceGenerated.OnSuccessOpen onSuccess,
			OnFailure onFailure
		);

		public abstract void Settings(
			PushNotificationServiceGenerated.OnSuccessSettings onSuccess,
			OnFailure onFailure
		);

		/// <summary>
		/// isEnable is passed as an int, not a bool.
		/// </summary>
		public abstract void Switch(
			int category,
			int isEnable,
			PushNotificationServiceGenerated.OnSuccessSwitch onSuccess,
			OnFailure onFailure
		);


		protected PushNotificationServiceGenerated()
		{

		}

		public static PushNotificationService New()
		{
			return new PushNotificationService();
		}
	}
}
