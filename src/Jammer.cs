/// <summary>
/// Plain GroundUnitBuilding subtype; Craft checks for it to pick its helper message.
/// </summary>
public class Jammer : GroundUnitBuilding
{
}
