/// <summary>
/// Chooses which mouse axes drive rotation: both, X only, or Y only.
/// </summary>
public enum RotationAxes : int
{
	MouseXAndY,
	MouseX,
	MouseY
}
