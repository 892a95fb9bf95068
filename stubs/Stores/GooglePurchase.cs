// Stand-in for Prime31's GooglePurchase and GoogleSkuInfo: a Google Play purchase read from its data, and a product of the store.
using System.Collections.Generic;

public class GooglePurchase
{
	public string productId;
	public string orderId;

	public GooglePurchase(Dictionary<string, object> data)
	{
		object value;
		if (data.TryGetValue("productId", out value))
		{
			productId = value as string;
		}
		if (data.TryGetValue("orderId", out value))
		{
			orderId = value as string;
		}
	}
}

public class GoogleSkuInfo
{
	public string productId;

	internal GoogleSkuInfo(string productId)
	{
		this.productId = productId;
	}
}
