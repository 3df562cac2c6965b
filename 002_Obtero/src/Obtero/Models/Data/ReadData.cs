/*
 * Persists a set of read integer ids under a key in JsonExporter's rotating file store. Each
 * mutator saves only when the set actually changed. Save does nothing without a key, so only
 * instances returned by Load write to disk.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Obtero.Common;

namespace Obtero.Models.Data
{
	public class ReadData : IExportable
	{
		private string _key;
		/// <summary>
		/// The Contains check before each add keeps this list free of duplicates.
		/// </summary>
		public List<int> readIds = new List<int> ();

		public ReadData ()
		{
		}

		public int GetCount ()
		{
			return readIds.Count;
		}

		/// <summary>
		/// A null array is ignored. When every id is already present, nothing is saved.
		/// </summary>
		public void Read (params int[] ids)
		{
			bool anyAdded = false;

			if (ids != null) {
				foreach (int id in ids) {
					if (!readIds.Contains (id)) {
						readIds.Add (id);
						anyAdded = true;
					}
				}
			}

			if (anyAdded) {
				Save ();
			}
		}

		public void ReadAll (List<int> ids)
		{
			bool anyAdded = false;

			foreach (int id in ids) {
				if (!readIds.Contains (id)) {
					readIds.Add (id);
					anyAdded = true;
				}
			}

			if (anyAdded) {
				Save ();
			}
		}

		public void Unread (params int[] ids)
		{
			bool anyRemoved = false;

			if (ids != null) {
				foreach (int id in ids) {
					if (readIds.RemoveAll (o => o.Equals (id)) > 0) {
						anyRemoved = true;
					}
				}
			}

			if (anyRemoved) {
				Save ();
			}
		}

		/// <summary>
		/// Removes every id the predicate matches and saves once if any were removed.
		/// </summary>
		public void Unread (Predicate<int> match)
		{
			if (readIds.RemoveAll (match) > 0) {
				Save ();
			}
		}

		public bool HasRead (int id)
		{
			return readIds.Contains (id);
		}

		public void UnreadAll ()
		{
			if (readIds.Count > 0) {
				readIds.Clear ();
				Save ();
			}
		}

		/// <summary>
		/// A missing or unreadable file yields an empty set. The key is assigned after the import,
		/// so it is also set on data that was loaded.
		/// </summary>
		public static ReadData Load (string key)
		{
			ReadData data = null;
			if (JsonExporter.ExistsRotateJsonFile (key)) {
				try {
					data = JsonExporter.ImportJsonFileWithRotate<ReadData> (key);
				} catch {
				}
			}

			if (data == null) {
				data = new ReadData ();
			}

			data._key = key;

			return data;
		}

		private void Save ()
		{
			if (!string.IsNullOrEmpty (_key)) {
				JsonExporter.ExportJsonFileWithRotate (_key, this);
			}
		}
	}
}
