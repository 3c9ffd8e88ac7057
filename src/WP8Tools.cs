/*
 * Windows Phone 8 purchase types, dialog outcomes and purchase result codes.
 */
using UnityEngine;

public enum WP8PurchaseProductType {
	Consumable,
	Durable	
}

public enum WP8DialogResult {
	YES,
	NO,
	RATED,
	REMIND,
	DECLINED
}

public enum WP8PurchaseCodes {
	SUCCSES,		
	CANCELED, 		
	ERROR,		
	PURCHASED		
}
