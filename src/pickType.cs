/// <summary>
/// Two pickType values, Health and Ammo, numbered 0 and 1.
/// </summary>
public enum pickType : int
{
	Health,
	Ammo
}
