// Stand-in for HOTween (outside code that can't be had here): what a callback with parameters receives.

namespace Holoville.HOTween
{
	public class TweenEvent
	{
		readonly object[] _parms;

		internal TweenEvent(object[] p_parms)
		{
			_parms = p_parms;
		}

		/// <summary>The parameters given with the callback.</summary>
		public object[] parms { get { return _parms; } }
	}
}
