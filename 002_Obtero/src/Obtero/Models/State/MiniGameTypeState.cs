using System;
using RSG;

using Obtero.Common;
using Obtero.Models.Data;

using ModelData_CharaFormula = Obtero.Models.Data.CharaFormula;
using UiData_CharaFormula = Obtero.Ui.Data.CharaFormula;
using Newtonsoft.Json;

namespace Obtero.Models.State
{
	/// <summary>
	/// Holds which mini-game state type is in use; it is null until one is assigned.
	/// </summary>
	public class MiniGameTypeState : IBaseState
	{
		public Type minigameStateType = null;

		public MiniGameTypeState()
        {
		}
    }
}
