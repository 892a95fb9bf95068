/// <summary>
/// Three object roles: none as 0, Unit as 1, Building as 2.
/// </summary>
public enum ObjectAssignation
{
	none,
	Unit,
	Building
}
