/*
 * Keyed variant of the read store that keeps a value per long id, saved under a key in
 * JsonExporter's rotating files. Callers can count or list values by predicate, look one up with a
 * fallback, or remove ids by list or predicate. Each change saves once, and only when something
 * changed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Obtero.Common;

namespace Obtero.Models.Data
{
	public class ReadDataDictionary<V> : IExportable
	{
		private string _key;
		public Dictionary<long, V> dictReadId = new Dictionary<long, V> ();

		public ReadDataDictionary ()
		{
		}

		/// <summary>
		/// Without a predicate, returns the entry count. With one, it copies the values and counts
		/// the matches.
		/// </summary>
		public int GetCount (Predicate<V> match = null)
		{
			if (match == null) {
				return dictReadId.Count;
			} else {
				List<V> values = new List<V> (dictReadId.Values);
				return values.FindAll (match).Count;
			}
		}

		public void Read (long id, V value)
		{
			// Starts true and is cleared only when the stored value already equals the new one, so
			// both adds and changes save. A null stored value makes Equals throw.
			bool anyUpdated = true;

			if (!dictReadId.ContainsKey (id)) {
				dictReadId.Add (id, value);
			} else if (!dictReadId [id].Equals (value)) {
				dictReadId [id] = value;
			} else {
				anyUpdated = false;
			}

			if (anyUpdated) {
				Save ();
			}
		}

		public void Unread (params long[] ids)
		{
			bool anyRemoved = false;

			if (ids != null) {
				foreach (long id in ids) {
					if (dictReadId.Remove (id)) {
						anyRemoved = true;
					}
				}
			}

			if (anyRemoved) {
				Save ();
			}
		}

		public void Unread (Predicate<long> match)
		{
			bool anyRemoved = false;

			// Keys are collected first because removing entries while enumerating Keys throws
			// InvalidOperationException.
			List<long> idsToBeRemoved = new List<long> ();
			foreach (long id in dictReadId.Keys) {
				if (match (id)) {
					idsToBeRemoved.Add (id);
				}
			}

			anyRemoved = idsToBeRemoved.Count > 0;

			foreach (long id in idsToBeRemoved) {
				dictReadId.Remove (id);
			}

			if (anyRemoved) {
				Save ();
			}
		}

		public bool HasRead (long id)
		{
			return dictReadId.ContainsKey (id);
		}

		/// <summary>
		/// An absent id returns the caller's notFound value.
		/// </summary>
		public V GetRead (long id, V notFound)
		{
			return dictReadId.ContainsKey (id) ? dictReadId [id] : notFound;
		}

		public List<V> GetDataList (Predicate<V> match = null)
		{
			if (match == null) {
				return new List<V> (dictReadId.Values);
			}

			List<V> list = new List<V> ();
			foreach (V value in dictReadId.Values) {
				if (match (value)) {
					list.Add (value);
				}
			}

			return list;
		}

		public static ReadDataDictionary<V> Load (string key)
		{
			ReadDataDictionary<V> data = null;
			if (JsonExporter.ExistsRotateJsonFile (key)) {
				try {
					data = JsonExporter.ImportJsonFileWithRotate<ReadDataDictionary<V>> (key);
				} catch {
				}
			}

			if (data == null) {
				data = new ReadDataDictionary<V> ();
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

		/// <summary>
		/// Clears all entries and saves only if there were any.
		/// </summary>
		public void Claar ()
		{
			bool anyRemoved = false;

			if (dictReadId.Count > 0) {
				dictReadId.Clear ();
				anyRemoved = true;
			}

			if (anyRemoved) {
				Save ();
			}
		}
	}
}
