// Stand-in for HOTween (outside code that can't be had here): moves a Vector3 along a path of points.
using System;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween.Plugins.Core;

namespace Holoville.HOTween.Plugins
{
	/// <summary>
	/// Runs from the member's value through the given points to the last one, straight from point
	/// to point (Linear) or on a smooth curve through them (Curved). Progress along the path goes
	/// by distance, so the speed is even.
	/// </summary>
	public class PlugVector3Path : ABSTweenPlugin
	{
		readonly Vector3[] _path;
		readonly PathType _pathType;
		Vector3[] _points;
		float[] _lengths;
		float _totalLength;

		public PlugVector3Path(Vector3[] p_path, PathType p_type)
			: base(p_path, false)
		{
			_path = p_path ?? new Vector3[0];
			_pathType = p_type;
		}

		protected override object startVal
		{
			get { return _startVal; }
			set { _startVal = value; }
		}

		protected override object endVal
		{
			get { return _endVal; }
			set { _endVal = value is Vector3[] ? (_path.Length > 0 ? _path[_path.Length - 1] : _startVal) : value; }
		}

		protected override float GetSpeedBasedDuration(float p_speed)
		{
			return _totalLength / p_speed;
		}

		protected override void SetChangeVal()
		{
			List<Vector3> points = new List<Vector3>();
			points.Add((Vector3)_startVal);
			points.AddRange(_path);
			_points = points.ToArray();
			_lengths = new float[_points.Length - 1];
			_totalLength = 0f;
			for (int i = 0; i < _lengths.Length; i++) {
				// A curved segment is measured in short straight steps.
				float length = 0f;
				Vector3 prev = _points[i];
				int steps = _pathType == PathType.Curved ? 10 : 1;
				for (int s = 1; s <= steps; s++) {
					Vector3 next = PointOnSegment(i, (float)s / steps);
					length += (next - prev).magnitude;
					prev = next;
				}
				_lengths[i] = length;
				_totalLength += length;
			}
		}

		protected override void SetIncremental(int p_diffIncr) {}

		protected override void DoUpdate(float p_totElapsed)
		{
			float f = ease(p_totElapsed, 0f, 1f, _duration, tweenObj.easeOvershootOrAmplitude, tweenObj.easePeriod);
			f = Math.Max(0f, Math.Min(1f, f));
			if (_lengths.Length == 0 || _totalLength <= 0f) {
				SetValue(_points[_points.Length - 1]);
				return;
			}
			float distance = f * _totalLength;
			for (int i = 0; i < _lengths.Length; i++) {
				if (distance <= _lengths[i] || i == _lengths.Length - 1) {
					float u = _lengths[i] > 0f ? Math.Min(1f, distance / _lengths[i]) : 1f;
					SetValue(PointOnSegment(i, u));
					return;
				}
				distance -= _lengths[i];
			}
		}

		/// <summary>The point at u (0..1) between points i and i + 1.</summary>
		Vector3 PointOnSegment(int i, float u)
		{
			Vector3 p1 = _points[i];
			Vector3 p2 = _points[i + 1];
			if (_pathType != PathType.Curved) {
				return p1 + (p2 - p1) * u;
			}
			// Catmull-Rom through the points; the ends repeat the first and last point.
			Vector3 p0 = i > 0 ? _points[i - 1] : p1;
			Vector3 p3 = i + 2 < _points.Length ? _points[i + 2] : p2;
			float u2 = u * u;
			float u3 = u2 * u;
			return 0.5f * ((2f * p1) + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (3f * p1 - p0 - 3f * p2 + p3) * u3);
		}
	}
}
