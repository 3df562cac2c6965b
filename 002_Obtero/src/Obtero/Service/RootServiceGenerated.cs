/*
 * Declares startup and utility calls: ping, request a challenge, check text and user codes, and
 * fetch the required-version, startup and client-data JSON. Results come through nested success
 * delegates or onFailure.
 */
using Obtero.Models.Data;

namespace Obtero.Service
{
	public abstract class RootServiceGenerated : AbstractService
	{
		public delegate void OnSuccessPing();

		/// <summary>
		/// Hands back Metadata together with a challenge string.
		/// </summary>
		public delegate void OnSuccessRequestChallenge(
			Metadata metadata,
			string challenge
		);

		public delegate void OnSuccessCheckNgword();

		public delegate void OnSuccessCheckExistUserCode();

		/// <summary>
		/// Returns the required, latest and apple guard version strings, a redirect url and a
		/// startup JSON file name.
		/// </summary>
		public delegate void OnSuccessRequiredVersionJson(
			string requiredVersion,
			string latestVersion,
			string appleGuardVersion,
			string redirectUrl,
			string startupJsonFilename
		);

		public delegate void OnSuccessStartupJson();

		public delegate void OnSuccessClientDataJson();

        public abstract void Ping(
            RootServiceGenerated.OnSuccessPing onSuccess,
            OnFailure onFailure
        );

        public abstract void RequestChallenge(
            RootServiceGenerated.OnSuccessRequestChallenge onSuccess,
            OnFailure onFailure
        );

		/// <summary>
		/// The success callback has no arguments, so the caller learns the check's result from
		/// which callback runs.
		/// </summary>
		public abstract void CheckNgword(
			string text,
			RootServiceGenerated.OnSuccessCheckNgword onSuccess,
			OnFailure onFailure
		);

		public abstract void CheckExistUserCode(
			string userCode,
			RootServiceGenerated.OnSuccessCheckExistUserCode onSuccess,
			OnFailure onFailure
		);

		public abstract void RequiredVersionJson(
			string device,
			RootServiceGenerated.OnSuccessRequiredVersionJson onSuccess,
			OnFailure onFailure
		);

		/// <summary>
		/// Takes a device string and a fileName. RequiredVersionJson's callback supplies a
		/// startupJsonFilename string.
		/// </summary>
		public abstract void StartupJson(
			string device,
			string fileName,
			RootServiceGenerated.OnSuccessStartupJson onSuccess,
			OnFailure onFailure
		);

		/// <summary>
		/// Asks for a client data file by path together with an integer version.
		/// </summary>
		public abstract void ClientDataJson(
			string filePath,
			int version,
			RootServiceGenerated.OnSuccessClientDataJson onSuccess,
			OnFailure onFailure
		);


		protected RootServiceGenerated()
		{

		}

		public static RootService New()
		{
			return new RootService();
		}
	}
}
