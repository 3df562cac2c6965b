// Stand-in for HOTween (outside code that can't be had here): the plugin behind Prop(name, value) for numbers, vectors, colours, rotations and rects.
using Holoville.HOTween.Core;
using Holoville.HOTween.Plugins.Core;

namespace Holoville.HOTween.Plugins
{
	internal sealed class PlugValue : ABSTweenPlugin
	{
		public PlugValue(object p_endVal, bool p_isRelative)
			: base(p_endVal, p_isRelative) {}

		protected override object startVal
		{
			get { return _startVal; }
			set {
				// A relative From value is an offset from the end.
				object v = tweenObj.isFrom && isRelative ? ValueMath.Add(_endVal, value) : value;
				_startVal = ValueMath.ConvertTo(v, memberType);
			}
		}

		protected override object endVal
		{
			get { return _endVal; }
			set { _endVal = isRelative && !tweenObj.isFrom ? value : ValueMath.ConvertTo(value, memberType); }
		}

		protected override float GetSpeedBasedDuration(float p_speed)
		{
			return _duration;
		}

		protected override void SetChangeVal()
		{
			// A relative To value is an offset from the start.
			if (isRelative && !tweenObj.isFrom) {
				_endVal = ValueMath.ConvertTo(ValueMath.Add(_startVal, _endVal), memberType);
			}
		}

		protected override void SetIncremental(int p_diffIncr) {}

		protected override void DoUpdate(float p_totElapsed)
		{
			float f = ease(p_totElapsed, 0f, 1f, _duration, tweenObj.easeOvershootOrAmplitude, tweenObj.easePeriod);
			SetValue(ValueMath.Blend(_startVal, _endVal, f));
		}
	}
}
