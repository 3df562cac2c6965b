/*
 * Extension queries on an area's status entity. On every call they create a new practice service
 * and read its state. Using the entity's areaId, they look up the area's data or the status of
 * each practice stage in that area.
 */
using System.Collections.Generic;
using Obtero.Models.Data;
using Obtero.Models.State;
using Obtero.Service;

namespace Obtero
{
    public static class AreaStatusDataExt
    {
        public static AreaLargeData GetAreaData(this AreaStatusDataEntity self)
        {
            PracticeState state = PracticeServiceGenerated.New().GetState();
            return state.GetAreaData(self.areaId);
        }

        public static bool CanPractice(this AreaStatusDataEntity self)
        {
            // The && skips the stage lookup for an area that is not open.
            return self.IsOpen() && self.HasUnlockStage();
        }

        public static bool HasUnlockStage(this AreaStatusDataEntity self)
        {
            PracticeState state = PracticeServiceGenerated.New().GetState();
            List<PracticeStatusEntity> statuses = state.GetPracticeStatuses(self.areaId);
            // An area with no stage statuses returns false here, and also in HasNewStage.
            foreach (PracticeStatusEntity status in statuses) {
                if (status.status != PracticeStatusExt.Status.Locked) {
                    return true;
                }
            }
            return false;
        }

        public static bool HasNewStage(this AreaStatusDataEntity self)
        {
            PracticeState state = PracticeServiceGenerated.New().GetState();
            List<PracticeStatusEntity> statuses = state.GetPracticeStatuses(self.areaId);
            foreach (PracticeStatusEntity status in statuses) {
                if (status.status == PracticeStatusExt.Status.New) {
                    return true;
                }
            }
            return false;
        }
    }
}
