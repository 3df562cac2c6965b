/*
 * Holds a team candidate search's kana and optional block filter, plus a result list that the
 * constructor starts empty.
 */
using UnityEngine;
using System.Collections.Generic;
using Obtero.Service;
using Obtero.Common;
using static Obtero.Const;
using Obtero.Models.Data;
using Obtero.Models.State;
using Beltelio;

public class TeamCandidateSearchData
{
	public string kana;
	public int? blockId;
	public List<TeamCandidateInfo> result;
	
	public TeamCandidateSearchData()
	{
		result = new List<TeamCandidateInfo>();
	}
}
