/*
 * Declares account registration and device-link operations. These cover team suggestions and
 * search, signup and a pre-signup check, account transfer, SNS and push token storage, first-team
 * joining and a device check. Each is an abstract void method that reports through a nested
 * success delegate or onFailure, and most success delegates carry no data. The static New method
 * returns a concrete RegisterService.
 */
using System.Collections.Generic;
using Obtero.Models.Data;

namespace Obtero.Service
{
	public abstract class RegisterServiceGenerated : AbstractService
	{
		public delegate void OnSuccessTeamRecommend(
			List<TeamLargeData> teams
		);

		public delegate void OnSuccessTeamSearchForJoin(
			List<TeamLargeData> teams
		);

		public delegate void OnSuccessSignup();

		/// <summary>
		/// isRegistered is the only answer PreSignup gives back.
		/// </summary>
		public delegate void OnSuccessPreSignup(
			bool isRegistered
		);

		public delegate void OnSuccessTransfer();

		public delegate void OnSuccessSnsTransfer();

		public delegate void OnSuccessSaveSnsToken();

		public delegate void OnSuccessRemoveSnsToken();

		public delegate void OnSuccessDetail();

		public delegate void OnSuccessSaveApnsToken();

		public delegate void OnSuccessSaveGcmToken();

		public delegate void OnSuccessRemovePushToken();

		public delegate void OnSuccessJoinFirstTeam();

		public delegate void OnSuccessJoinFirstTeamAsFarm();

		/// <summary>
		/// Returns whether the device may register, along with a message string for the caller.
		/// </summary>
		public delegate void OnSuccessCheckDevice(
			bool isRegisterable,
			string message
		);

		public abstract void TeamRecommend(
			int positionType,
			RegisterServiceGenerated.OnSuccessTeamRecommend onSuccess,
			OnFailure onFailure
		);

		/// <summary>
		/// prefecture is passed as a plain int.
		/// </summary>
		public abstract void TeamSearchForJoin(
			int prefecture,
			RegisterServiceGenerated.OnSuccessTeamSearchForJoin onSuccess,
			OnFailure onFailure
		);

		/// <summary>
		/// Signup sends both the user name and the player name, along with the position type,
		/// avatar, a target user code and a fielding gauge value.
		/// </summary>
		public abstract void Signup(
			string userName,
			string playerName,
			int positionType,
			int avatarId,
			string targetUserCode,
			int receivedFieldingGauge,
			RegisterServiceGenerated.OnSuccessSignup onSuccess,
			OnFailure onFailure
		);

		public abstract void PreSignup(
			Const.OSType osType,
			RegisterServiceGenerated.OnSuccessPreSignup onSuccess,
			OnFailure onFailure
		);

		/// <summary>
		/// Moves an account by user code and password. No data comes back on success.
		/// </summary>
		public abstract void Transfer(
			string userCode,
			string password,
			RegisterServiceGenerated.OnSuccessTransfer onSuccess,
			OnFailure onFailure
		);

		/// <summary>
		/// SnsTransfer and SaveSnsToken take the same parameters, the SNS type plus new and old
		/// tokens, and differ only in the operation.
		/// </summary>
		public abstract void SnsTransfer(
			Const.SnsType type,
			string token,
			string oldToken,
			RegisterServiceGenerated.OnSuccessSnsTransfer onSuccess,
			OnFailure onFailure
		);

		public abstract void SaveSnsToken(
			Const.SnsType type,
			string token,
			string oldToken,
			RegisterServiceGenerated.OnSuccessSaveSnsToken onSuccess,
			OnFailure onFailure
		);

		public abstract void RemoveSnsToken(
			Const.SnsType type,
			RegisterServiceGenerated.OnSuccessRemoveSnsToken onSuccess,
			OnFailure onFailure
		);

		public abstract void Detail(
			RegisterServiceGenerated.OnSuccessDetail onSuccess,
			OnFailure onFailure
		);

		/// <summary>
		/// Apns and Gcm tokens are saved through separate calls. RemovePushToken instead takes an
		/// OSType to tell them apart.
		/// </summary>
		public abstract void SaveApnsToken(
			string token,
			RegisterServiceGenerated.OnSuccessSaveApnsToken onSuccess,
			OnFailure onFailure
		);

		public abstract void SaveGcmToken(
			string token,
			RegisterServiceGenerated.OnSuccessSaveGcmToken onSuccess,
			OnFailure onFailure
		);

		public abstract void RemovePushToken(
			Const.OSType osType,
			string token,
			RegisterServiceGenerated.OnSuccessRemovePushToken onSuccess,
			OnFailure onFailure
		);

		public abstract void JoinFirstTeam(
			int teamId,
			RegisterServiceGenerated.OnSuccessJoinFirstTeam onSuccess,
			OnFailure onFailure
		);

		/// <summary>
		/// Same input as JoinFirstTeam, a single teamId, but a separate operation and success
		/// delegate.
		/// </summary>
		public abstract void JoinFirstTeamAsFarm(
			int teamId,
			RegisterServiceGenerated.OnSuccessJoinFirstTeamAsFarm onSuccess,
			OnFailure onFailure
		);

		public abstract void CheckDevice(
			RegisterServiceGenerated.OnSuccessCheckDevice onSuccess,
			OnFailure onFailure
		);


		protected RegisterServiceGenerated()
		{

		}

		public static RegisterService New()
		{
			return new RegisterService();
		}
	}
}
