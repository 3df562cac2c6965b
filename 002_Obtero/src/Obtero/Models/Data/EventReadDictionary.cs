using System.Collections.Generic;

namespace Obtero.Models.Data
{
	/// <summary>
	/// The event stories read, per event id, persisted under one key. Unlike ReadDataDictionary it
	/// saves on every Read: callers change an item they got from here and hand the same item back.
	/// </summary>
	public class EventReadDictionary : IExportable
	{
		private string _key;
		/// <summary>Public so the JSON exporter writes it.</summary>
		public Dictionary<long, EventReadItem> dictReadId = new Dictionary<long, EventReadItem>();

		public EventReadDictionary()
		{
		}

		/// <summary>The item of the event, or notFound when the event has none.</summary>
		public EventReadItem GetRead(int id, EventReadItem notFound)
		{
			EventReadItem item;
			return dictReadId.TryGetValue(id, out item) ? item : notFound;
		}

		public void Read(int id, EventReadItem item)
		{
			dictReadId[id] = item;
			Save();
		}

		public void Unread(int id)
		{
			if (dictReadId.Remove(id))
			{
				Save();
			}
		}

		public void UnreadAll()
		{
			if (dictReadId.Count > 0)
			{
				dictReadId.Clear();
				Save();
			}
		}

		/// <summary>
		/// A missing or unreadable file gives an empty dictionary; the key is set after the import
		/// so saves go back to the same file.
		/// </summary>
		public static EventReadDictionary Load(string key)
		{
			EventReadDictionary data = null;
			if (JsonExporter.ExistsRotateJsonFile(key))
			{
				try
				{
					data = JsonExporter.ImportJsonFileWithRotate<EventReadDictionary>(key);
				}
				catch
				{
				}
			}

			if (data == null)
			{
				data = new EventReadDictionary();
			}

			data._key = key;

			return data;
		}

		private void Save()
		{
			if (!string.IsNullOrEmpty(_key))
			{
				JsonExporter.ExportJsonFileWithRotate(_key, this);
			}
		}
	}
}
