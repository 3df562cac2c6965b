/*
 * Loads the weather report for one league and month into MasterDataManager. A parameterless form
 * requests a new report only when MasterDataManager says an update is needed.
 */
using System.Collections.Generic;
using Beltelio;
using Beltelio.Util;
using Obtero;
using Obtero.Common;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;
using Obtero.Logic;

namespace Obtero.Service
{
	public class WeatherReportService : WeatherReportServiceGenerated
	{
		override public void List(int leagueId, int year, int month, OnSuccessList onSuccess, OnFailure onFailure)
		{
			WeatherReportListRequest request = new WeatherReportListRequest();
			
			request.parameters.Add("league_id", leagueId);
			request.parameters.Add("year", year);
			request.parameters.Add("month", month);
			
			ApplicationLogic.Instance.Execute(request, (metadata) =>
			                                  {
				if(metadata.isSuccess)
				{
					var response = metadata.backendResult.responseObject.GetContent<WeatherReportListResponse>();
					MasterDataManager.UpdateWeatherReport(response);
					
					// onSuccess may be null, but onFailure is called without a check.
					if(onSuccess != null) onSuccess();
				}
				else
				{
					onFailure(metadata);
				}
			});
		}
		
		/// <summary>
		/// Declared with new, so this check runs only when called through a WeatherReportService
		/// reference; it asks for the current year and month of the user's league.
		/// </summary>
		new public void List(OnSuccessList onSuccess, OnFailure onFailure)
		{
			if(MasterDataManager.NeedUpdateWeatherReport())
			{
				List(MyUserData.Instance.league.id, DateTimeUtil.Now.Year, DateTimeUtil.Now.Month, onSuccess, onFailure);
			}
			else
			{
				if(onSuccess != null) onSuccess();
			}
		}
	}
}
