/*
 * Carries one System.Type field naming a mini-game state type, null until assigned.
 */
using System;

using Obtero.Common;
using Obtero.Models.Data;

using Newtonsoft.Json;

namespace Obtero.Models.State
{
	public class MiniGameTypeState : IBaseState
	{
		public Type minigameStateType = null;

		public MiniGameTypeState()
        {
		}
    }
}
