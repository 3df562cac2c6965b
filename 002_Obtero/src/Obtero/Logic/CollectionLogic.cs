using System.Collections.Generic;
using Beltelio.Util;
using Obtero.Common;
using Obtero.Models.Data;

namespace Obtero.Logic
{
    /// <summary>
    /// Tells which collection tasks the user can complete: a task is complete when every item of
    /// its collection is held at least the task's amount times and the collection is open.
    /// </summary>
    public class CollectionLogic
    {
        private static CollectionLogic _instance;

        public CollectionLogic()
        {
        }

        public static CollectionLogic Instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = new CollectionLogic();
                }
                return _instance;
            }
        }

        /// <summary>
        /// 所持しているアイテムの個数
        /// </summary>
        public virtual int GetUserItemHavingAmount(int itemId)
        {
            return MyUserData.Instance.GetItemHavingAmount(itemId);
        }

        /// <summary>
        /// タスクを達成できるか
        /// </summary>
        public bool IsCompleteCollectionTask(int taskId)
        {
            CollectionTaskData task = MasterDataManager.GetCollectionTask(taskId);
            return task != null && IsComplete(task);
        }

        /// <summary>
        /// 達成できるタスクがひとつでもあるか
        /// </summary>
        public bool IsCompleteAnyCollectionTask()
        {
            foreach (CollectionTaskData task in MasterDataManager.collectionTasks)
            {
                if (IsComplete(task))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 達成できるタスクのIDすべて
        /// </summary>
        public List<int> GetAllCompleteTasks()
        {
            var result = new List<int>();
            foreach (CollectionTaskData task in MasterDataManager.collectionTasks)
            {
                if (IsComplete(task))
                {
                    result.Add(task.id);
                }
            }
            return result;
        }

        bool IsComplete(CollectionTaskData task)
        {
            CollectionData collection = task.GetCollection();
            if (collection == null)
            {
                return false;
            }
            // 期間限定のコレクションは期間中のみ
            if (collection.type == CollectionData.CollectionType.Term
                && (DateTimeUtil.Now < collection.startAt || collection.endAt <= DateTimeUtil.Now))
            {
                return false;
            }
            List<CollectionItemData> items = collection.GetCollectionItemList();
            if (items == null || items.Count == 0)
            {
                return false;
            }
            foreach (CollectionItemData item in items)
            {
                if (GetUserItemHavingAmount(item.itemId) < task.amount)
                {
                    return false;
                }
            }
            return true;
        }
    }
}
