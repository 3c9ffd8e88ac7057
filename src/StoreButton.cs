/*
 * Shows a price and a credit count. The count comes from the server virtual-goods map when
 * productId is present; otherwise the inspector value stays.
 */
using UnityEngine;

public class StoreButton : MonoBehaviour {

	public UILabel priceLB;
	public UILabel amountLB;
	public string productId;
	public int creditAmount;

	public void Setup (string price) {
		priceLB.text = price;
		UpdateAmount();
	}

	public void UpdateAmount() {
		if(GSManager.Instance.creditsHandler.virtualGoods.ContainsKey(productId)) {
			creditAmount = GSManager.Instance.creditsHandler.virtualGoods[productId];
		}

		// For example, 100 becomes "100 " plus the localized "store_credits" text.
		amountLB.text = creditAmount.ToString() + " " + Localization.Get("store_credits");
	}
}
