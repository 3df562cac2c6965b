using System;
using System.Collections.Generic;
using Obtero.Service;

namespace Obtero.Models.Data
{
	/// <summary>
	/// The user's mail by sequence number: the first and last number of each category (as the
	/// server last told them) and which mails have been read, persisted per category under
	/// "mailRead" + category number. Received mail is numbered by seqNumber in All and by its
	/// categorySeqNumber in its own category; the numbers in a range are taken to be contiguous.
	/// </summary>
	public class MailData
	{
		private class SeqRange
		{
			public int first;
			public int last;
		}

		private Dictionary<MailService.Category, SeqRange> _ranges = new Dictionary<MailService.Category, SeqRange>();
		private Dictionary<MailService.Category, ReadData> _readData = new Dictionary<MailService.Category, ReadData>();

		private MailData()
		{
		}

		/// <summary>Sets the ranges of All and of each category the server listed.</summary>
		public void SetSeqId(int firstSeqNumber, int lastSeqNumber, List<MailCategoryTypeInfoData> categoryTypeInfoList)
		{
			SetRange(MailService.Category.All, firstSeqNumber, lastSeqNumber);
			if (categoryTypeInfoList != null) {
				foreach (var info in categoryTypeInfoList) {
					SetRange(info.GetCategory(), info.firstSeqNumber, info.lastSeqNumber);
				}
			}
		}

		public void SetSendSeqId(int firstSeqNumber, int lastSeqNumber)
		{
			SetRange(MailService.Category.Sent, firstSeqNumber, lastSeqNumber);
		}

		private void SetRange(MailService.Category category, int first, int last)
		{
			_ranges[category] = new SeqRange { first = first, last = last };
		}

		private List<int> GetAllSeqIds(MailService.Category category)
		{
			var ids = new List<int>();
			SeqRange range;
			if (_ranges.TryGetValue(category, out range) && range.first > 0) {
				for (int id = range.last; id >= range.first; id--) {
					ids.Add(id);
				}
			}
			return ids;
		}

		private ReadData GetReadData(MailService.Category category)
		{
			ReadData data;
			if (!_readData.TryGetValue(category, out data)) {
				data = ReadData.Load("mailRead" + (int)category);
				_readData[category] = data;
			}
			return data;
		}

		private bool HasRead(MailService.Category category, int seqId)
		{
			// Sent mail has no read state.
			if (category == MailService.Category.Sent) {
				return true;
			}
			return GetReadData(category).HasRead(seqId);
		}

		/// <summary>Whether the mail with this seqNumber (numbered in All) has been read.</summary>
		public bool HasRead(int seqNumber)
		{
			return HasRead(MailService.Category.All, seqNumber);
		}

		public void ReadMail(int seqNumber, MailService.Category category, int categorySeqNumber)
		{
			GetReadData(MailService.Category.All).Read(seqNumber);
			if (category != MailService.Category.All && category != MailService.Category.Sent) {
				GetReadData(category).Read(categorySeqNumber);
			}
		}

		public void ReadAllMail(List<UserMailSeqNumberData> mails)
		{
			foreach (var mail in mails) {
				ReadMail(mail.seqNumber, (MailService.Category)mail.categoryType, mail.categorySeqNumber);
			}
		}

		public int GetMailCount(MailService.Category category)
		{
			return GetAllSeqIds(category).Count;
		}

		public int GetReadMailCount(MailService.Category category)
		{
			return GetAllSeqIds(category).FindAll(id => HasRead(category, id)).Count;
		}

		public int GetUnreadMailCount(MailService.Category category)
		{
			return GetMailCount(category) - GetReadMailCount(category);
		}

		/// <summary>Up to limit numbers below sinceSeqId, newest first.</summary>
		public List<int> GetSeqIds(MailService.Category category, int sinceSeqId = int.MaxValue, int limit = 20)
		{
			var ids = GetAllSeqIds(category).FindAll(id => id < sinceSeqId);
			return ids.Count > limit ? ids.GetRange(0, limit) : ids;
		}

		/// <summary>Up to limit unread numbers below sinceSeqId, newest first.</summary>
		public List<int> GetUnreadSeqIds(MailService.Category category, int sinceSeqId = int.MaxValue, int limit = 20)
		{
			var ids = GetAllSeqIds(category).FindAll(id => id < sinceSeqId && !HasRead(category, id));
			return ids.Count > limit ? ids.GetRange(0, limit) : ids;
		}

		/// <summary>Up to limit unread numbers above sinceSeqId, oldest first.</summary>
		private List<int> GetUnreadSeqIdsReverse(MailService.Category category, int sinceSeqId, int limit)
		{
			var ids = GetAllSeqIds(category).FindAll(id => id > sinceSeqId && !HasRead(category, id));
			ids.Reverse();
			return ids.Count > limit ? ids.GetRange(0, limit) : ids;
		}

		/// <summary>
		/// Position of seqId in the newest-first list, less the read mails newer than it when
		/// onlyUnread. Negative when seqId is not in the list.
		/// </summary>
		public int GetIndex(MailService.Category category, int seqId, bool onlyUnread)
		{
			var ids = GetAllSeqIds(category);
			int index = ids.IndexOf(seqId);
			if (index < 0) {
				return index;
			}
			if (onlyUnread) {
				index -= ids.FindAll(id => id > seqId && HasRead(category, id)).Count;
			}
			return index;
		}

		/// <summary>
		/// The number offset steps from seqId: positive moves to older mail, negative to newer.
		/// -1 when there are not enough mails that way.
		/// </summary>
		public int GetSeqIdOffsetIndex(MailService.Category category, int seqId, int offset, bool onlyUnread)
		{
			if (offset == 0) {
				return seqId;
			}
			if (onlyUnread) {
				var ids = offset > 0 ? GetUnreadSeqIds(category, seqId, offset) : GetUnreadSeqIdsReverse(category, seqId, -offset);
				return ids.Count == Math.Abs(offset) ? ids[ids.Count - 1] : -1;
			}
			var all = GetAllSeqIds(category);
			int index = all.IndexOf(seqId);
			if (index >= 0) {
				index += offset;
				if (0 <= index && index < all.Count) {
					return all[index];
				}
			}
			return -1;
		}

		/// <summary>The only way to build MailData; the ranges stay empty until the server sets them.</summary>
		public static MailData LoadMailFromCache()
		{
			return new MailData();
		}
	}
}
