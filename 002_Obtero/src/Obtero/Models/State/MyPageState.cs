
/*
 * A state type implementing IBaseState with no fields or behaviour.
 */
using Obtero.Common;
using Obtero.Models.Data;

using Newtonsoft.Json;

namespace Obtero.Models.State
{
	public class MyPageState : IBaseState
    {
		public MyPageState()
        {
		}
    }
}
