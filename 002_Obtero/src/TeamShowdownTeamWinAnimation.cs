/*
 * Declares an empty scene script that adds nothing to its base.
 */
using UnityEngine;

public class TeamShowdownTeamWinAnimation : Beltelio.Scene.BaseScript
{

}
