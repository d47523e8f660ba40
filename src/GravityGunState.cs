/// <summary>
/// Five gravity gun states, Free through Release, numbered 0 to 4.
/// </summary>
public enum GravityGunState : int
{
	Free,
	Catch,
	Occupied,
	Charge,
	Release
}
