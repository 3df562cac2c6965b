/*
 * Keeps the list of news sequence ids and answers read and unread queries by pairing it with a
 * ReadData stored under the key "newsRead". Instances come only from LoadNewsFromCache. SetNewsIds
 * replaces the list and drops read ids that are not in it, which keeps the read set a subset of
 * the news list. The paging methods count unread items as total minus read, so they depend on that
 * subset rule.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Obtero.Common;

namespace Obtero.Models.Data
{
	public class NewsData
	{
		/// <summary>
		/// Assigned only in LoadNewsFromCache, because the constructor is private.
		/// </summary>
		private ReadData _readData;
		private List<int> _newsIds = new List<int>();

		private NewsData ()
		{
		}

		public void SetNewsIds (List<int> newsIds)
		{
			// The caller's list is kept by reference, not copied, so the in-place sorts in
			// GetIndex and GetSeqIdOffsetIndex also reorder it.
			_newsIds = newsIds;

			// 新着を全チェック
			_readData.Unread (x => !_newsIds.Contains (x));
		}

		public int GetNewsCount ()
		{
			return _newsIds.Count;
		}

		public int GetUnreadNewsCount ()
		{
			// Example: 10 ids with 3 read gives 7.
			return GetNewsCount () - GetReadNewsCount ();
		}

		public int GetReadNewsCount ()
		{
			return _readData.GetCount ();
		}

		public void ReadNews (int seqId)
		{
			_readData.Read (seqId);
		}

		public void ReadAllNews ()
		{
			_readData.ReadAll (_newsIds);

			// 新着を全チェック
			_readData.Unread (x => !_newsIds.Contains (x));
		}

		public bool HasRead (int seqId)
		{
			return _readData.HasRead (seqId);
		}

		/// <summary>
		/// Returns up to limit unread ids strictly below sinceSeqId, newest first. Example: news
		/// 5,4,3,2,1, read {4}, sinceSeqId 5, limit 2 gives candidates 4,3,2,1, an unread count of
		/// 3, a limit of 2 and the result 3,2.
		/// </summary>
		public List<int> GetUnreadSeqIds (int sinceSeqId = int.MaxValue, int limit = 20)
		{
			List<int> seqIds = new List<int> ();

			List<int> newsIdsOfSinceSeqId = _newsIds.FindAll (i => i < sinceSeqId);
			List<int> readIdsOfSinceSeqId = _readData.readIds.FindAll (i => i < sinceSeqId);
			int unreadCount = newsIdsOfSinceSeqId.Count - readIdsOfSinceSeqId.Count;

			// A zero or negative unread count returns an empty list without sorting.
			limit = Mathf.Min (unreadCount, limit);
			if (limit > 0) {
				newsIdsOfSinceSeqId.Sort (this.SortIds);
				foreach (int id in newsIdsOfSinceSeqId) {
					if (readIdsOfSinceSeqId.Contains (id))
						continue;
					
					seqIds.Add (id);

					if (seqIds.Count >= limit) {
						break;
					}
				}
			}

			return seqIds;
		}

		/// <summary>
		/// Mirror of GetUnreadSeqIds for ids strictly above sinceSeqId, oldest first.
		/// </summary>
		public List<int> GetUnreadSeqIdsReverse (int sinceSeqId = 0, int limit = 20)
		{
			List<int> seqIds = new List<int> ();

			List<int> newsIdsOfSinceSeqId = _newsIds.FindAll (i => i > sinceSeqId);
			List<int> readIdsOfSinceSeqId = _readData.readIds.FindAll (i => i > sinceSeqId);
			int unreadCount = newsIdsOfSinceSeqId.Count - readIdsOfSinceSeqId.Count;

			limit = Mathf.Min (unreadCount, limit);
			if (limit > 0) {
				newsIdsOfSinceSeqId.Sort (this.SortIdsReverse);
				foreach (int id in newsIdsOfSinceSeqId) {
					if (readIdsOfSinceSeqId.Contains (id))
						continue;

					seqIds.Add (id);

					if (seqIds.Count >= limit) {
						break;
					}
				}
			}

			return seqIds;
		}

		public List<int> GetSeqIds (int sinceSeqId = int.MaxValue, int limit = 20)
		{
			List<int> seqIds = new List<int> ();

			List<int> newIdsOfSinceSeqId = _newsIds.FindAll (i => i < sinceSeqId);
			int count = newIdsOfSinceSeqId.Count;

			limit = Mathf.Min (count, limit);
			if (limit > 0) {
				newIdsOfSinceSeqId.Sort (this.SortIds);
				foreach (int id in newIdsOfSinceSeqId) {
					seqIds.Add (id);

					if (seqIds.Count >= limit) {
						break;
					}
				}
			}

			return seqIds;
		}

		/// <summary>
		/// Position in the descending list. With onlyUnread, it subtracts the read ids larger than
		/// seqId, because those come before it. Example: 5,4,3,2,1 with read {5} and seqId 3 gives
		/// 2 - 1 = 1.
		/// </summary>
		public int GetIndex (int seqId, bool onlyUnread)
		{
			int offset = 0;

			_newsIds.Sort (this.SortIds);
			if (onlyUnread) {
				offset = _readData.readIds.FindAll (id => id > seqId).Count;
			}

			return _newsIds.FindIndex (id => id == seqId) - offset;
		}

		/// <summary>
		/// Returns the id offset steps from seqId in descending order, or -1 when the step runs off
		/// the list. Offset 0 returns seqId without checking it.
		/// </summary>
		public int GetSeqIdOffsetIndex (int seqId, int offset, bool onlyUnread)
		{
			_newsIds.Sort (this.SortIds);

			int resultSeqId = -1;

			if (offset == 0) {
				resultSeqId = seqId;
			}
			else if (onlyUnread) {
				if (offset > 0) {
					// The target is the last entry only when all offset older unread ids exist.
					// Example: seqId 5, offset 2, unread 4,2 gives 2.
					List<int> unreadSeqIds = GetUnreadSeqIds (seqId, offset);
					if (offset == unreadSeqIds.Count) {
						resultSeqId = unreadSeqIds [unreadSeqIds.Count - 1];
					}
				} else {
					List<int> unreadSeqIds = GetUnreadSeqIdsReverse (seqId, -offset);
					if (-offset == unreadSeqIds.Count) {
						resultSeqId = unreadSeqIds [unreadSeqIds.Count - 1];
					}
				}
			} else {
				int index = _newsIds.FindIndex (id => id == seqId);
				if (index >= 0) {
					index += offset;
					if (0 <= index && index < _newsIds.Count) {
						resultSeqId = _newsIds [index];
					}
				}
			}

			return resultSeqId;
		}

		private int SortIds (int a, int b)
		{
			// 要素が大きいものからが降順（b - a）
			return b - a;
		}

		private int SortIdsReverse (int a, int b)
		{
			// 要素が小さいものから昇順（a - b）
			return a - b;
		}

		/// <summary>
		/// An empty read set is used when nothing is stored or the import fails.
		/// </summary>
		public static NewsData LoadNewsFromCache ()
		{
			return new NewsData () { 
				_readData = ReadData.Load ("newsRead")
			};
		}
	}
}
