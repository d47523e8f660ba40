/// <summary>
/// Two enter values, Vehicle and Mounted, numbered 0 and 1 in order.
/// </summary>
public enum enter : int
{
	Vehicle,
	Mounted
}
