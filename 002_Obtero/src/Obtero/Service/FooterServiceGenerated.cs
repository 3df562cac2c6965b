/*
 * Declares the footer-info request that a concrete service implements, reporting the outcome only
 * through a success callback with no data or through OnFailure; New hands back a fresh
 * FooterService.
 */
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
	public abstract class FooterServiceGenerated : AbstractService
	{
		public delegate void OnSuccessFooterInfo();



		public abstract void FooterInfo(OnSuccessFooterInfo onSuccess, OnFailure onFailure);


		public static FooterService New()
		{
			// Each call builds a new FooterService, so callers never share one instance through
			// this factory.
			return new FooterService();
		}
	}
}
