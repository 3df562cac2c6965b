/// <summary>
/// Meteor用SubControllerインターフェース.
/// </summary>
public interface IMeteorSubController
{
    /// <summary>
    /// Receives the MeteorController that owns this sub controller.
    /// </summary>
    void Setup( MeteorController controller );
}
