/// <summary>The floor smoke of the skill use effect, one look per skill level.</summary>
public class UseSkillFloarSmokeController : UseSkillLevelEffectController
{
}
