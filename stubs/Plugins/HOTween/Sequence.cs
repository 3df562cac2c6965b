// Stand-in for HOTween (outside code that can't be had here): tweens and callbacks played one after another on one clock.
using System.Collections.Generic;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	/// <summary>
	/// Holds tweens (which then run only on the sequence's clock), intervals and callbacks at
	/// times along its own timeline. It waits until Play. Each tween reads its start values when
	/// its time comes, so tweens of the same member follow on from one another.
	/// </summary>
	public class Sequence : IStepped
	{
		sealed class Item
		{
			public float start;
			public Tweener tweener;
			public TweenDelegate.TweenCallback callback;
			public bool fired;
		}

		readonly List<Item> _items = new List<Item>();
		float _duration;
		float _time;
		bool _playing;
		bool _killed;
		bool _isComplete;

		/// <summary>Called when the whole sequence has played (the DOTween stand-in's OnComplete).</summary>
		internal TweenDelegate.TweenCallback onComplete;

		public Sequence()
		{
			HOTween.Register(this);
		}

		/// <summary>Adds the tween at the end of the sequence.</summary>
		public void Append(Tweener p_twMember)
		{
			Insert(_duration, p_twMember);
		}

		/// <summary>Adds the tween at p_time; it may run alongside others.</summary>
		public void Insert(float p_time, Tweener p_twMember)
		{
			if (p_twMember == null) return;
			p_twMember.owner = this;
			_items.Add(new Item { start = p_time, tweener = p_twMember });
			if (p_time + p_twMember.fullDuration > _duration) {
				_duration = p_time + p_twMember.fullDuration;
			}
		}

		/// <summary>Calls p_callback once the sequence reaches its current end.</summary>
		public void AppendCallback(TweenDelegate.TweenCallback p_callback)
		{
			_items.Add(new Item { start = _duration, callback = p_callback });
		}

		/// <summary>Adds a pause at the end.</summary>
		public void AppendInterval(float p_duration)
		{
			_duration += p_duration;
		}

		public void Play()
		{
			_playing = true;
		}

		internal void Kill()
		{
			_killed = true;
			foreach (Item item in _items) {
				if (item.tweener != null) item.tweener.Kill();
			}
		}

		UpdateType IStepped.updateType { get { return UpdateType.Update; } }

		bool IStepped.Advance(float p_deltaTime)
		{
			if (_killed || _isComplete) return false;
			if (!_playing) return true;
			_time += p_deltaTime;
			for (int i = 0; i < _items.Count && !_killed; i++) {
				Item item = _items[i];
				if (_time < item.start) continue;
				if (item.tweener != null) {
					float local = _time - item.start;
					if (item.tweener.isAlive) {
						item.tweener.Step(local > item.tweener.elapsed ? local - item.tweener.elapsed : 0f);
					}
				} else if (!item.fired) {
					item.fired = true;
					if (item.callback != null) item.callback();
				}
			}
			if (_killed) return false;
			if (_time < _duration) return true;
			// At the end, any tween left short by rounding is finished.
			foreach (Item item in _items) {
				if (item.tweener != null && item.tweener.isAlive) item.tweener.Complete();
			}
			_isComplete = true;
			if (onComplete != null) onComplete();
			return false;
		}
	}
}
