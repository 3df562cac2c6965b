namespace Obtero.Models.State {
    /// <summary>
    /// Marks a state object kept by StateManager, one per concrete type.
    /// </summary>
    public interface IBaseState {
    }
}
