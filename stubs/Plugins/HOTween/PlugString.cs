// Stand-in for HOTween (outside code that can't be had here): types a string out letter by letter.
using System;
using Holoville.HOTween.Plugins.Core;

namespace Holoville.HOTween.Plugins
{
	/// <summary>Shows more of the end string as the tween goes, from none of it to all of it.</summary>
	public class PlugString : ABSTweenPlugin
	{
		public PlugString(string p_endVal)
			: base(p_endVal, false) {}

		protected override object startVal
		{
			get { return _startVal; }
			set { _startVal = value == null ? string.Empty : value.ToString(); }
		}

		protected override object endVal
		{
			get { return _endVal; }
			set { _endVal = value == null ? string.Empty : value.ToString(); }
		}

		protected override float GetSpeedBasedDuration(float p_speed)
		{
			return ((string)_endVal).Length / p_speed;
		}

		protected override void SetChangeVal() {}

		protected override void SetIncremental(int p_diffIncr) {}

		protected override void DoUpdate(float p_totElapsed)
		{
			string end = (string)_endVal;
			float f = ease(p_totElapsed, 0f, 1f, _duration, tweenObj.easeOvershootOrAmplitude, tweenObj.easePeriod);
			int count = (int)Math.Round(Math.Max(0f, Math.Min(1f, f)) * end.Length);
			SetValue(end.Substring(0, count));
		}
	}
}
