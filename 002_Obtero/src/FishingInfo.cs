/*
 * Declares FishingInfo as a MiniGameTeamInfo subclass with no members of its own.
 */
using Obtero.Models.Data;
using Obtero.Models.State;

public class FishingInfo : MiniGameTeamInfo
{

}
