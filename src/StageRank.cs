/// <summary>
/// Ten stage ranks, with Rank1 at value 0 through Rank10 at value 9.
/// </summary>
public enum StageRank
{
	Rank1,
	Rank2,
	Rank3,
	Rank4,
	Rank5,
	Rank6,
	Rank7,
	Rank8,
	Rank9,
	Rank10
}
