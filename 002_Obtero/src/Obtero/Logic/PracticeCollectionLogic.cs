/*
 * Adjusts the held count of a collection item for practice mode. It adds to the base class's count
 * the number of times that item id appears in the practice state's maintained collection list.
 */
using Obtero.Models.State;
using Obtero.Service;

namespace Obtero.Logic
{
    public class PracticeCollectionLogic : CollectionLogic
    {
        public PracticeCollectionLogic()
        {
        }

        public override int GetUserItemHavingAmount(int itemId)
        {
            var result = base.GetUserItemHavingAmount(itemId);

            // 練習中はコレクションアイテムを消費しないため、維持中のコレクションと比較してコレクションアイテムの個数を計算する
            var count = 0;
            var practiceState = PracticeServiceGenerated.New().GetState();
            foreach (var maintenanceCollectionItemId in practiceState.collectionItemIds)
            {
                if (maintenanceCollectionItemId == itemId)
                {
                    ++count;
                }
            }

            // Example: a base count of 1 with the id listed twice in the practice state returns 3.
            return result + count;
        }
    }
}
