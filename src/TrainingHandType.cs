public enum TrainingHandType
{
	HealthBar,
	Zoom,
	SwitchingWeapon,
	Reload,
	Radar
}
