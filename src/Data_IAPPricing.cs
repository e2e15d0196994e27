using UnityEngine;
using System.Collections.Generic;
using System;

// =============================================================================
// Data - IAP Pricing (row of "Data_IAPPricing"; one product on one store)
// =============================================================================

public class Data_IAPPricing
{
	/// <summary>
	/// ID of the Profile_IAP row the price is for.
	/// </summary>
	public int ProductID;
	public IAP_PlatformCode PlatformCode;
	/// <summary>
	/// The store's product id, and the id sent to the payment report.
	/// </summary>
	public string IAP_ID;
	public string PaymentID;
	public CurrencyCode CurrencyType;
	public float Price;

	public string XML_product_id		{ set { ProductID = KeyChain.StringKeyToIntKey(value); } }
	public string XML_platform			{ set { PlatformCode = (IAP_PlatformCode)Enum.Parse(typeof(IAP_PlatformCode), value); } }
	public string XML_IAP_id			{ set { IAP_ID = value; } }
	public string XML_payment_id		{ set { PaymentID = value; } }
	public string XML_currency			{ set { CurrencyType = (CurrencyCode)Enum.Parse(typeof(CurrencyCode), value); } }
	public float XML_price				{ set { Price = value; } }
}
