/*
 * Records in a shared MiniGameTypeState which state type holds the current mini-game, creating and
 * registering that record on first use, then resolves that state through it. The lookup returns
 * null when nothing is recorded or the state is not a MiniGameState.
 */
using System;
using Obtero.Models.Data;
using Obtero.Models.State;

public class MiniGameHelper {
    public static void SetMinigameStateType(Type type) {
        MiniGameTypeState state = StateManager.Instance.GetState<MiniGameTypeState>();
        if (state != null) {
            state.minigameStateType = type;
        }
        else {
            state = new MiniGameTypeState();
            state.minigameStateType = type;
            StateManager.Instance.SetState(state);
        }
    }

    public static MiniGameState GetMiniGameState() {
        MiniGameTypeState state = StateManager.Instance.GetState<MiniGameTypeState>();

        if (state != null) {
            return StateManager.Instance.GetState(state.minigameStateType) as MiniGameState;
        }

        return null;
    }
}
