/*
 * Counts references to objects stored under a string key, with a separate key space for each type
 * argument T. Track registers an object at count 1 and AddRef raises the count. Release lowers it,
 * and when it reaches zero removes the entry and reports true. All reads and writes go through one
 * lock. The outer dictionary is created on the first Track and dropped again when the last entry
 * goes.
 */
using System;
using System.Collections.Generic;

namespace Beltelio.Util
{
	/// <summary>
	/// 参照数管理。
	/// </summary>
	/// <remarks>
	/// ライブラリとして管理したい場合は、
	/// Genericsを使って要素を増やしたほうが良いかもしれない。
	/// （型ごとに分割）
	/// </remarks>
	public class ReferenceCounter
	{
		/// <summary>
		/// Immutable pair of target and count; every change makes a new Ref that the caller stores
		/// back into the dictionary.
		/// </summary>
		private struct Ref : ICloneable
		{


			public readonly object Target;
			public readonly int RefNumber;

			public Ref(object target, int refNum)
			{
				Target = target;
				RefNumber = refNum;
			}

			public Ref AddRef()
			{
				return new Ref(Target, RefNumber + 1);
			}

			public Ref Release()
			{
				return new Ref(Target, RefNumber - 1);
			}

			public object Clone()
			{
				return new Ref(Target, RefNumber);
			}
		}

		/// <summary>
		/// The outer key is the exact typeof(T) used in the call, so an object tracked with
		/// Track&lt;Derived&gt; is not found by AddRef&lt;Base&gt; with the same key.
		/// </summary>
		private Dictionary<Type, Dictionary<string, Ref>> _types;
		private object _lock = new object();

		/// <summary>
		/// コストを抑えた、参照カウント管理。
		/// </summary>
		/// <remarks>
		/// 参照カウント管理の条件
		/// ・ユニークなIDで、対象に番号を結び付ける
		/// ・続けて対象に対して処理する場合、同じIDを使って処理をする。
		///   この時、どんなに小さい単位でも、必ずAddRefを付けて、
		///   AddRefで処理を抜ける前に必ずRealeaseする。
		/// 
		/// 参照カウントは、対象が生成された時は必ず1となります。
		/// また、0になった時点で破棄して構わないという状態になる。
		/// 
		/// </remarks>
		public ReferenceCounter()
		{
		}

		public void Track<T>(string key, T target) where T : class
		{
			if (target == null)
			{
				throw new ArgumentNullException("target", "Should not track null object.");
			}
			if (string.IsNullOrEmpty(key))
			{
				throw new ArgumentException("Key should not be empty.");
			}

			lock (_lock)
			{
				if (_types == null)
				{
					_types = new Dictionary<Type, Dictionary<string, Ref>>();
				}

				Type t = typeof(T);
				if (!_types.ContainsKey(t))
				{
					_types.Add(t, new Dictionary<string, Ref>());
				}

				var keyToObject = _types[t];
				// A key may be tracked only once per type; the same key under another T is a
				// separate entry.
				if (keyToObject.ContainsKey(key))
				{
					throw new ArgumentException("The key has already been tracked.");
				}

				// Every tracked object starts with one reference, held by the caller of Track.
				keyToObject[key] = new Ref(target, 1);
			}
		}

		public bool ContainsKey<T>(string key) where T : class
		{
			if (string.IsNullOrEmpty(key))
			{
				throw new ArgumentException("Key should not be empty.");
			}

			Type t = typeof(T);
			lock (_lock)
			{
				return _types != null && _types.ContainsKey(t) && _types[t].ContainsKey(key);
			}
		}

		public bool TryGetObject<T>(string key, out T target) where T : class
		{
			if (string.IsNullOrEmpty(key))
			{
				throw new ArgumentException("Key should not be empty.");
			}

			target = null;

			Type t = typeof(T);
			bool res = false;
			lock (_lock)
			{
				Dictionary<string, Ref> keyToObject = null;
				if (_types != null && t != null)
				{
					_types.TryGetValue(t, out keyToObject);
				}

				res = keyToObject != null && keyToObject.ContainsKey(key);
				if (res)
				{
					// Returns the object without changing its count.
					target = (T)keyToObject[key].Target;
				}
			}

			return res;
		}

		/// <summary>
		/// 識別キーで指定した対象の参照カウンタを加算して、
		/// 加算前の参照対象を返す。
		/// 
		/// 指定した識別キーがTrackされていない場合はnullが返る。
		/// </summary>
		/// <typeparam name="T">識別キーが捕捉している対象の型</typeparam>
		/// <param name="key">識別キー</param>
		/// <returns>加算前の参照対象。ただし、不整合がある場合はnullが返る。</returns>
		public T AddRef<T>(string key) where T : class
		{
			if (string.IsNullOrEmpty(key))
			{
				throw new ArgumentException("Key should not be empty.");
			}

			Type t = typeof(T);

			lock (_lock)
			{
				Dictionary<string, Ref> keyToObject = null;
				if (_types != null)
				{
					_types.TryGetValue(t, out keyToObject);
				}
				if (keyToObject == null || !keyToObject.ContainsKey(key))
				{
					// Keys that are not tracked give null rather than throwing.
					return null;
				}

				Ref target = keyToObject[key];
				T res = (T)target.Target;
				// The struct is copied out, so the incremented Ref must be written back for the
				// change to stick.
				keyToObject[key] = target.AddRef();

				return res;
			}
		}

		/// <summary>
		/// 識別子に指定した対象の参照カウンタを減算して、
		/// 識別子が結び付いた対象を破棄するべきか返す。
		/// 
		/// 識別子が捕捉されていない場合は、
		/// falseを返す。
		/// 
		/// 参照カウンタが0になった場合は、
		/// カウンタ管理自体から破棄されます。
		/// </summary>
		public bool Release<T>(string key) where T : class
		{
			T _out;
			return this.Release<T>(key, out _out);
		}

		public bool Release<T>(string key, out T target) where T : class
		{
			if (string.IsNullOrEmpty(key))
			{
				throw new ArgumentException("Key should not be empty.");
			}

			target = null;

			Type t = typeof(T);

			lock (_lock)
			{
				Dictionary<string, Ref> keyToObject = null;
				if (_types != null)
				{
					_types.TryGetValue(t, out keyToObject);
				}
				if (keyToObject == null || !keyToObject.ContainsKey(key))
				{
					return false;
				}

				Ref oldRef = keyToObject[key];
				Ref newRef = oldRef.Release();
				// Example: Track -> 1, AddRef -> 2, Release -> 1 (false), Release -> 0 (true,
				// entry removed and target handed out).
				bool res = newRef.RefNumber == 0;
				if (res)
				{
					keyToObject.Remove(key);

					// Empty inner and outer dictionaries are removed so nothing is left after the
					// last release; Track creates them again.
					if (keyToObject.Count == 0)
					{
						_types.Remove(t);
					}

					if (_types.Count == 0)
					{
						_types = null;
					}

					target = (T)newRef.Target;
				}
				else
				{
					// While the count is above zero, the target stays tracked and is not handed
					// out.
					keyToObject[key] = newRef;
				}

				return res;
			}
		}
	}
}
