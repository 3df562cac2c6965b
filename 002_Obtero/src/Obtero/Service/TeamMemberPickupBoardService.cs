/*
 * Adds nothing to TeamMemberPickupBoardServiceGenerated; its constructor is empty.
 */
namespace Obtero.Service
{
    public class TeamMemberPickupBoardService : TeamMemberPickupBoardServiceGenerated
    {
        public TeamMemberPickupBoardService()
        {

        }
    }
}
