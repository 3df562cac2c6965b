/// <summary>
/// The practice player choice, which PracticeSelectScene adds over the practice list; its callers
/// ask nothing of it beyond being a scene.
/// </summary>
public class PracticePlayerScene : SceneRoot
{
}
