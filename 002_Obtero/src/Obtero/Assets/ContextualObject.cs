/*
 * Pairs a value with the asset context it came from, both fixed at construction, and exposes them
 * through IContextual<T>.
 */
using Beltelio.Assets;

namespace Obtero.Assets {
	class ContextualObject<T> : IContextual<T> where T : class
	{
		private readonly T _value;
		private readonly Beltelio.Assets.IContext _context;
		
		public ContextualObject(Beltelio.Assets.IContext context, T value)
		{
			_context = context;
			_value = value;
		}
		
		public Beltelio.Assets.IContext Context
		{
			get
			{
				return _context;
			}
		}
		
		public T Value
		{
			get
			{
				return _value;
			}
		}
	}
}
