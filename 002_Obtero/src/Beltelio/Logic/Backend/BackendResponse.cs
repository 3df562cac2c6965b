using Newtonsoft.Json.Linq;

namespace Beltelio.Logic.Backend
{
	/// <summary>
	/// Base of the parsed reply. The payload is typed by SmartJsonConverter when the request has a
	/// paired response class; otherwise it stays a JSON token and is converted on demand.
	/// </summary>
	public abstract class BackendResponse
	{
		protected abstract object content { get; }

		public T GetContent<T>()
		{
			object value = content;

			if (value == null)
			{
				return default(T);
			}

			if (value is T)
			{
				return (T)value;
			}

			JToken token = (value as JToken) ?? JToken.FromObject(value);

			return token.ToObject<T>();
		}
	}
}
