using Obtero.Service;

namespace Obtero.Models.Data
{
	/// <summary>
	/// List item for a mail; takes its read state from the shared mailData. Sent mail counts as
	/// read.
	/// </summary>
	public class MailItemData : SubjectItemDataBase
	{
		public MailService.Category category { get; private set; }
		public long userId { get; private set; }
		public int seqNumber { get; private set; }
		public int categorySeqNumber { get; private set; }

		public MailItemData(UserMailMinimumData mail, bool isSent)
		{
			SetData(mail, isSent);
		}

		public MailItemData(UserMailLargeData mail, bool isSent)
		{
			SetData(mail, isSent);
			this.text = mail.body;
			this.teamName = mail.team != null ? mail.team.fullName : string.Empty;
		}

		private void SetData(UserMailMinimumData mail, bool isSent)
		{
			category = isSent ? MailService.Category.Sent : (MailService.Category)mail.categoryType;
			userId = mail.userId;
			seqNumber = mail.seqNumber;
			categorySeqNumber = mail.categorySeqNumber;

			ViewType viewType;
			if (isSent) {
				viewType = ViewType.Sent;
			} else {
				viewType = mail.viewType == ViewType.None ? GetViewTypeByCharacterType(mail.characterType) : mail.viewType;
			}
			bool isRead = isSent || MyUserData.Instance.mailData.HasRead(seqNumber);

			this.Init(seqNumber, isRead, mail.createdAt, mail.characterType, mail.characterId, mail.senderName, mail.subject, viewType);
			// Init clears the sender, so it is set afterwards.
			this.senderId = mail.senderId;
		}

		/// <summary>A mail between users (received from or sent to another player).</summary>
		public bool IsUserMail()
		{
			return category == MailService.Category.Avatar || category == MailService.Category.Sent;
		}

		/// <summary>The number the mail has in the given category's sequence.</summary>
		public int GetSeqIdByCategory(MailService.Category category)
		{
			if (category == MailService.Category.All || category == MailService.Category.Sent) {
				return seqNumber;
			}
			return categorySeqNumber;
		}

		public override void SetAlreadyRead()
		{
			if (category != MailService.Category.Sent) {
				MyUserData.Instance.mailData.ReadMail(seqNumber, category, categorySeqNumber);
			}
			base.SetAlreadyRead();
		}
	}
}
