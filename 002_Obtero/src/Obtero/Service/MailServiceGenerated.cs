/*
 * Declares the mail requests a concrete service implements: listing received and sent mail,
 * picking up mail by sequence number, reading one mail, sending, and reading sequence-number info
 * per category. Received mail is addressed by an int seqNumber together with an int categoryType,
 * while sent mail uses seqNumber alone. Each method returns void and reports through its success
 * delegate or OnFailure. New returns a fresh MailService.
 */
using System.Collections.Generic;
using UnityEngine;
using Obtero.Models.Data;
using Obtero.Models.Data.Response;

namespace Obtero.Service
{
	public abstract class MailServiceGenerated : AbstractService
	{
		public delegate void OnSuccessDetail(MailItemData mail);
		public delegate void OnSuccessList(List<MailItemData> mailItemList);
		public delegate void OnSuccessPickup(List<MailItemData> mailItemList);
		public delegate void OnSuccessSend();
		public delegate void OnSuccessSentDetail(MailItemData mail);
		public delegate void OnSuccessSentList(List<MailItemData> mailItemList);
		public delegate void OnSuccessSeqNumberList(List<UserMailSeqNumberData> seqNumberInfoList);



		/// <summary>
		/// sinceSeqNumber is nullable, so a list may be requested with no starting sequence number;
		/// categoryType is always required.
		/// </summary>
		public abstract void List(int? sinceSeqNumber, int categoryType, OnSuccessList onSuccess, OnFailure onFailure);



		/// <summary>
		/// Several sequence numbers are picked up in one call, all within a single category.
		/// </summary>
		public abstract void Pickup(List<int> seqNumbers, int categoryType, OnSuccessPickup onSuccess, OnFailure onFailure);



		public abstract void Detail(int seqNumber, int categoryType, OnSuccessDetail onSuccess, OnFailure onFailure);



		/// <summary>
		/// The recipient is a long user id and the message is a plain string.
		/// </summary>
		public abstract void Send(long targetUserId, string message, OnSuccessSend onSuccess, OnFailure onFailure);



		public abstract void SentList(int? sinceSeqNumber, OnSuccessSentList onSuccess, OnFailure onFailure);



		public abstract void SentDetail(int seqNumber, OnSuccessSentDetail onSuccess, OnFailure onFailure);



		/// <summary>
		/// Takes a list of categories and returns one UserMailSeqNumberData per entry of the result
		/// list.
		/// </summary>
		public abstract void SeqNumberList(List<int> categoryTypes, OnSuccessSeqNumberList onSuccess, OnFailure onFailure);


		public static MailService New()
		{
			// Each call builds a new MailService instance.
			return new MailService();
		}
	}
}
