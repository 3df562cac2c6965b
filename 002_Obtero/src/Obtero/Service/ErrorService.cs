/*
 * Reports errors through ApplicationLogic.Instance.Execute. The full Report builds a request from
 * whichever fields are non-null, and the short overload fills in only the URI and the detail.
 * Success carries no reply data, so onSuccess takes no arguments, while a failure passes the
 * metadata on.
 */
using System;
using System.Collections.Generic;

using Obtero.Logic;
using Obtero.Models.Data;
using Obtero.Models.Data.Request;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
    public class ErrorService : ErrorServiceGenerated
    {
        /// <summary>
        /// A report of a client-side failure: the message goes out as the detail.
        /// </summary>
        public void Report(string uri, string message, OnSuccessReport onSuccess, OnFailure onFailure)
        {
            // code, request, response and userId are null here, so the full overload leaves those
            // keys out of the request entirely.
            Report(uri, null, message, null, null, null, onSuccess, onFailure);
        }

        public override void Report(string uri, int? code, string detail, string request, string response, long? userId, OnSuccessReport onSuccess, OnFailure onFailure)
        {
            ReportErrorRequest req = new ReportErrorRequest();
            // Each field is added only when it is non-null, so an absent value is left out rather
            // than sent as null. Nullable numbers are unwrapped with .Value, so the plain int or
            // long goes in.
            if (uri != null)
            {
                req.parameters.Add("uri", uri);
            }
            if (code != null)
            {
                req.parameters.Add("code", code.Value);
            }
            if (detail != null)
            {
                req.parameters.Add("detail", detail);
            }
            if (request != null)
            {
                req.parameters.Add("request", request);
            }
            if (response != null)
            {
                req.parameters.Add("response", response);
            }
            if (userId != null)
            {
                req.parameters.Add("user_id", userId.Value);
            }
            ApplicationLogic.Instance.Execute(req, (metadata) =>
            {
                if (metadata.isSuccess)
                {
                    onSuccess();
                }
                else
                {
                    onFailure(metadata);
                }
            });
        }
    }
}
