using System.Collections.Generic;

namespace Obtero.Models.Data
{
	/// <summary>
	/// The event stories read, by event id, persisted under one key; every change that alters the
	/// set is saved at once (like ReadData, for items instead of ids).
	/// </summary>
	public class EventReadDictionary : IExportable
	{
		private string _key;
		/// <summary>
		/// Public so the JSON exporter can serialize it; callers should use the methods so changes
		/// get saved.
		/// </summary>
		public Dictionary<int, EventReadItem> readItems = new Dictionary<int, EventReadItem>();

		public EventReadDictionary()
		{
		}

		/// <summary>The item recorded for the id, or defaultItem when there is none.</summary>
		public EventReadItem GetRead(int id, EventReadItem defaultItem)
		{
			EventReadItem item;
			return readItems.TryGetValue(id, out item) ? item : defaultItem;
		}

		/// <summary>Records the item for the id and saves.</summary>
		public void Read(int id, EventReadItem item)
		{
			readItems[id] = item;
			Save();
		}

		public void Unread(int id)
		{
			if (readItems.Remove(id)) {
				Save();
			}
		}

		public void UnreadAll()
		{
			if (readItems.Count > 0) {
				readItems.Clear();
				Save();
			}
		}

		/// <summary>
		/// A missing or unreadable file yields an empty set; the key is set after import so Save
		/// writes back to the same file.
		/// </summary>
		public static EventReadDictionary Load(string key)
		{
			EventReadDictionary data = null;
			if (JsonExporter.ExistsRotateJsonFile(key)) {
				try {
					data = JsonExporter.ImportJsonFileWithRotate<EventReadDictionary>(key);
				} catch {
				}
			}

			if (data == null) {
				data = new EventReadDictionary();
			}
			if (data.readItems == null) {
				data.readItems = new Dictionary<int, EventReadItem>();
			}

			data._key = key;

			return data;
		}

		private void Save()
		{
			if (!string.IsNullOrEmpty(_key)) {
				JsonExporter.ExportJsonFileWithRotate(_key, this);
			}
		}
	}
}
