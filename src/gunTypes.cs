/// <summary>
/// Three gunTypes values, single, auto and burst, numbered 0 to 2.
/// </summary>
public enum gunTypes : int
{
	single,
	auto,
	burst,
}
