// Stand-in for Prime31's AmazonReceipt and AmazonItem: a paid Amazon purchase and an item of the Amazon store.
public class AmazonReceipt
{
	public string sku;

	internal AmazonReceipt(string sku)
	{
		this.sku = sku;
	}
}

public class AmazonItem
{
	public string sku;

	internal AmazonItem(string sku)
	{
		this.sku = sku;
	}
}
