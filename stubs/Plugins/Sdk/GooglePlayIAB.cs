// Stand-in for the Google Play in-app billing plugin (a billing service that can't be had here): nothing is bought, restored or consumed.
using UnityEngine;

public class GooglePlayIABInterface : MonoBehaviour
{
	/// <summary>The purchase is cancelled unpaid.</summary>
	public void RequestPurchase(string productId)
	{
		Debug.Log("[device] Google Play purchase of " + productId + " cancelled (unpaid)");
	}

	/// <summary>There are no earlier purchases to restore.</summary>
	public void RestoreTransaction()
	{
	}

	public void ConsumeRestored(PurchasedItemData item)
	{
	}

	public void ConsumePurchased(PurchasedItemData item)
	{
	}
}

public class PurchasedItemData
{
	public string receipt { get; private set; }
	public string encodedReceipt { get; private set; }
	public string signature { get; private set; }

	public PurchasedItemData(string receipt, string encodedReceipt, string signature)
	{
		this.receipt = receipt;
		this.encodedReceipt = encodedReceipt;
		this.signature = signature;
	}
}

public class StoreItemDetailData
{
	public string productId { get; private set; }

	public StoreItemDetailData(string productId)
	{
		this.productId = productId;
	}

	public override string ToString()
	{
		return "StoreItemDetailData " + productId;
	}
}
