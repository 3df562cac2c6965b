using Beltelio.Logic.Backend;
using Obtero.Common;

namespace Obtero.Models.Data
{
	/// <summary>
	/// Outcome of one server call or local step: success, or the error (with its master data text)
	/// that SystemMessageManager.HandleError shows.
	/// </summary>
	public class Metadata
	{
		private Metadata()
		{
		}

		public bool isSuccess { get; private set; }

		/// <summary>
		/// Null on success.
		/// </summary>
		public ErrorData error { get; private set; }

		/// <summary>
		/// The transport result the metadata was made from; null for metadata made locally.
		/// </summary>
		public BackendResult backendResult { get; private set; }

		/// <summary>
		/// When true, HandleError also posts report_error.
		/// </summary>
		public bool errorReportRequired { get; set; }

		/// <summary>
		/// The dialog body for the error.
		/// </summary>
		public string message
		{
			get { return (error != null) ? error.message : null; }
		}

		public static Metadata CreateSuccess()
		{
			return new Metadata() { isSuccess = true };
		}

		public static Metadata CreateError()
		{
			return CreateError(ErrorData.ErrorId.ClientError);
		}

		public static Metadata CreateError(ErrorData.ErrorId errorId)
		{
			return CreateError((int)errorId, null);
		}

		/// <summary>
		/// The error text comes from the master data; an id it does not know still gives an error
		/// with that id, and an empty text.
		/// </summary>
		public static Metadata CreateError(int errorId, BackendResult backendResult)
		{
			ErrorData errorData = MasterDataManager.GetErrorData(errorId);
			if (errorData == null)
			{
				errorData = new ErrorData() { id = errorId, actionType = ErrorData.ActionType.ReturnTop, message = string.Empty };
			}
			else
			{
				// A copy, so a caller that rewrites the message does not change the master data.
				errorData = new ErrorData() { id = errorData.id, name = errorData.name, actionType = errorData.actionType, message = errorData.message };
			}

			return new Metadata() { isSuccess = false, error = errorData, backendResult = backendResult };
		}

		/// <summary>
		/// A transport failure gives the matching client error; a parsed reply whose envelope holds
		/// a non-zero error gives that server error; anything else is a success.
		/// </summary>
		public static Metadata CreateFromBackendResult(BackendResult backendResult)
		{
			if (backendResult.hasError)
			{
				Metadata metadata = CreateError((int)GetClientErrorId(backendResult.errorCode), backendResult);
				metadata.errorReportRequired = (backendResult.errorCode == BackendResult.Error.InvalidJson
												|| backendResult.errorCode == BackendResult.Error.DecompressFailed
												|| backendResult.errorCode == BackendResult.Error.ParseTimeout);
				return metadata;
			}

			if (backendResult.responseObject != null && backendResult.responseObject.error != 0)
			{
				return CreateError(backendResult.responseObject.error, backendResult);
			}

			return new Metadata() { isSuccess = true, backendResult = backendResult };
		}

		private static ErrorData.ErrorId GetClientErrorId(BackendResult.Error error)
		{
			switch (error)
			{
				case BackendResult.Error.Timeout:
					return ErrorData.ErrorId.ClientTimeOut;
				case BackendResult.Error.ConnectionFailed:
					return ErrorData.ErrorId.ClientConnectionFailed;
				case BackendResult.Error.InvalidJson:
					return ErrorData.ErrorId.ClientCantParseResponse;
				case BackendResult.Error.DecompressFailed:
					return ErrorData.ErrorId.ClientCantDecompressData;
				case BackendResult.Error.ParseTimeout:
					return ErrorData.ErrorId.ClientParseTimeout;
				default:
					return ErrorData.ErrorId.ClientError;
			}
		}
	}
}
