/// <summary>
/// Three rigidbody serialize options, velocity, angular velocity or all, valued 0 to 2.
/// </summary>
public enum OnSerializeRigidBody
{
	OnlyVelocity,
	OnlyAngularVelocity,
	All
}
