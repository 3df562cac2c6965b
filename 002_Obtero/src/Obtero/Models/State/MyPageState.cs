using RSG;

using Obtero.Common;
using Obtero.Models.Data;

using ModelData_CharaFormula = Obtero.Models.Data.CharaFormula;
using UiData_CharaFormula = Obtero.Ui.Data.CharaFormula;
using Newtonsoft.Json;

namespace Obtero.Models.State
{
	/// <summary>
	/// Page state with no data of its own.
	/// </summary>
	public class MyPageState : IBaseState
    {
		public MyPageState()
        {
		}
    }
}
