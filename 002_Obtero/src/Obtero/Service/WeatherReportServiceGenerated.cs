/*
 * Abstract contract for the weather report list call for a league, year and month; New returns a
 * WeatherReportService.
 */
using UnityEngine;
using Beltelio;
using Beltelio.Logic.Backend;
using System.Collections.Generic;
using Obtero.Common;
using Obtero.Logic;
using Obtero.Models.State;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
    public abstract class WeatherReportServiceGenerated : AbstractService
    {
        /// <summary>
        /// The success delegate takes no arguments, so onSuccess itself carries no report data.
        /// </summary>
        public delegate void OnSuccessList();

        public abstract void List(
            int leagueId,
            int year,
            int month,
            OnSuccessList onSuccess,
            OnFailure onFailure);

        protected WeatherReportServiceGenerated () {}

        public static WeatherReportService New()
        {
            return new WeatherReportService ();
        }
    }
}
