/// <summary>
/// Four sync modes; Off is 0 and so the default value.
/// </summary>
public enum ViewSynchronization
{
	Off,
	ReliableDeltaCompressed,
	Unreliable,
	UnreliableOnChange
}
