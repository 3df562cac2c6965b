using System.Collections.Generic;
using Obtero.Common;
using Obtero.Models.Data;

namespace Obtero.Logic
{
    /// <summary>
    /// Which collection tasks the player can complete: a task asks for its amount of the different
    /// items of its collection, and an item counts while the player holds at least one of it.
    /// </summary>
    public class CollectionLogic
    {
        private static CollectionLogic _instance;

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

        public CollectionLogic()
        {
        }

        public virtual int GetUserItemHavingAmount(int itemId)
        {
            return MyUserData.Instance.GetItemHavingAmount(itemId);
        }

        public bool IsCompleteCollectionTask(int taskId)
        {
            CollectionTaskData task = MasterDataManager.GetCollectionTask(taskId);
            return task != null && IsComplete(task);
        }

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

        /// <summary>The ids of every task the player can complete now.</summary>
        public List<int> GetAllCompleteTasks()
        {
            var taskIds = new List<int>();
            foreach (CollectionTaskData task in MasterDataManager.collectionTasks)
            {
                if (IsComplete(task))
                {
                    taskIds.Add(task.id);
                }
            }
            return taskIds;
        }

        private bool IsComplete(CollectionTaskData task)
        {
            int heldKinds = 0;
            foreach (CollectionItemData item in MasterDataManager.GetCollectionItemList(task.collectionId))
            {
                if (GetUserItemHavingAmount(item.itemId) > 0)
                {
                    ++heldKinds;
                }
            }
            return heldKinds >= task.amount;
        }
    }
}
