/*
 * Tracks which event stories and event cut-in animations have been shown. Each kind has its own
 * persisted record, loaded under a separate cache key. EventReadItem holds the story ids seen for
 * one event. EventReadData can only be built by LoadFromCache, which fills both records, and every
 * other method relies on that.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Obtero.Models.Data
{
    public class EventReadItem
    {
        public List<int> storyIds = new List<int>();

        /// <summary>
        /// Compares as sets by count and membership, ignoring order. [1, 2] equals [2, 1], and
        /// lists of different length are never equal.
        /// </summary>
        public bool Equals(EventReadItem item)
        {
            bool isEquals = false;
            if (storyIds.Count == item.storyIds.Count)
            {
                foreach(int key in storyIds)
                {
                    if (!item.storyIds.Contains(key)) return false;
                }
                isEquals = true;
            }
            return isEquals;
        }
    }

    public class EventReadData
    {
        /// <summary>
        /// Private so that instances come only from LoadFromCache, which sets both record fields.
        /// </summary>
        private EventReadData()
            : base()
        {
        }

        /**
		 * 表示済みイベントストーリーのID
		 */
        private EventReadDictionary _dictReadData;
        private ReadData _cutInAnimationReadData;

        /// <summary>
        ///     イベントID + ストーリーIDをキーとして表示済みストーリーをマークする
        /// </summary>
        public void StoryRead(int id, int storyId)
        {
            // Gets the event's item, passing a new empty item as the second argument. It writes
            // the item back through Read only when storyId is new, so a repeat call writes
            // nothing.
            EventReadItem item = _dictReadData.GetRead(id, new EventReadItem());
            if (!item.storyIds.Contains(storyId)) {
                item.storyIds.Add(storyId);
                _dictReadData.Read(id, item);
            }
        }

        /// <summary>
        ///     イベントID + ストーリーIDの表示済みフラグを取得する
        ///     未登録の場合はfalseを返す
        /// </summary>
        public bool StoryHasRead(int id, int storyId)
        {
            // Passes null as the second argument and treats a null result as unread.
            EventReadItem item = _dictReadData.GetRead(id, null);
            if (item == null) {
                return false;
            }
            return item.storyIds.Contains(storyId);
        }

        /// <summary>
        ///     イベントIDの表示フラグを未読に設定
        /// </summary>
        public void EventUnread(int id)
        {
            _dictReadData.Unread(id);
        }

        public void EventUnreadAll()
        {
            _dictReadData.UnreadAll();
        }

        public static EventReadData LoadFromCache()
        {
            return new EventReadData
            {
                _dictReadData = EventReadDictionary.Load("eventReadData"),
                _cutInAnimationReadData = ReadData.Load("eventCutInReadData"),
            };
        }

        public void CutInRead(int eventId)
        {
            // ReadData.Read takes an array, so the single id is wrapped in a one-element array.
            _cutInAnimationReadData.Read(new[] { eventId });
        }

        public bool CutInHasRead(int eventId)
        {
            return _cutInAnimationReadData.HasRead(eventId);
        }

        public void CutInUnreadAll()
        {
            _cutInAnimationReadData.UnreadAll();
        }
    }
}
