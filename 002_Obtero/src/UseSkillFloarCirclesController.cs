/// <summary>The floor circles of the skill use effect, one look per skill level.</summary>
public class UseSkillFloarCirclesController : UseSkillLevelEffectController
{
}
