/*
 * Defines JSON-mapped data classes: a source and target string pair, and redirect entries that
 * pair a platform number with such a pair for the server. Newtonsoft maps each field from the
 * lowercase name given in its JsonProperty.
 */
using UnityEngine;
using Newtonsoft.Json;

[System.Serializable]
public class TransString
{
	[JsonProperty ("source")]
	public string source;
	[JsonProperty ("target")]
	public string target;
}

/// <summary>
/// ReDirectResponse.data holds an array of these entries.
/// </summary>
[System.Serializable]
public class ReDirectData
{
	[JsonProperty ("index")]
	public int		index;
	[JsonProperty ("platform")]
	public int		platform;
	[JsonProperty ("version")]
	public string	version;
	[JsonProperty ("server")]
	public TransString	server;
	[JsonProperty ("uuid")]
	public string	uuid;
	[JsonProperty ("isdebug")]
	public bool		isdebug;
};

[System.Serializable]
public class ReDirectData2
{
	[JsonProperty ("platform")]
	public int		platform;
	[JsonProperty ("server")]
	public TransString	server;
};
