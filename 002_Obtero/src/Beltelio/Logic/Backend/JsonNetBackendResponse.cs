/*
 * Response envelope deserialized from each backend reply; result is typed object so that
 * SmartJsonConverter can fill it with the response class matching the request.
 */
namespace Beltelio.Logic.Backend
{
	public class JsonNetBackendResponse : BackendResponse
	{
		public JsonNetBackendResponse()
		{
			error = 0;
			timestamp = 0;
			result = null;
		}
		
		public int error { get; set; }
		public long timestamp { get; set; }
		public object result { get; set; }

		public int status { get; set; }

		protected override object content
		{
			get { return result; }
		}
		
		public override string ToString()
		{
			return Newtonsoft.Json.JsonConvert.SerializeObject(this, Newtonsoft.Json.Formatting.Indented);
		}
	}
}
