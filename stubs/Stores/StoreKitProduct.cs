// Stand-in for Prime31's StoreKitProduct and StoreKitTransaction: a product of the App Store (the stand-in knows no prices) and a paid transaction with its receipt.
public class StoreKitProduct
{
	public string productIdentifier;
	public string title;
	public string price = "";

	internal StoreKitProduct(string productIdentifier)
	{
		this.productIdentifier = productIdentifier;
		title = productIdentifier;
	}
}

public class StoreKitTransaction
{
	public string productIdentifier;
	public string base64EncodedTransactionReceipt;
	public int quantity;

	internal StoreKitTransaction(string productIdentifier, string base64EncodedTransactionReceipt, int quantity)
	{
		this.productIdentifier = productIdentifier;
		this.base64EncodedTransactionReceipt = base64EncodedTransactionReceipt;
		this.quantity = quantity;
	}
}
