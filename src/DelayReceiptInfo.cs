/// <summary>
/// Pairs a filename with receipt data; both are set once, in the constructor.
/// </summary>
public class DelayReceiptInfo {
	public string FullFilename { get; private set; }
	public string ReceiptData64 { get; private set; }

	public DelayReceiptInfo(string filename, string receiptData64) {
		FullFilename = filename;
		ReceiptData64 = receiptData64;
	}
}
