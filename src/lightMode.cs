/// <summary>
/// Three light modes, pulse, flash and flashlight, numbered 0 to 2.
/// </summary>
public enum lightMode : int
{
	pulse,
	flash,
	flashlight,
}
