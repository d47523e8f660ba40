/// <summary>
/// Five nadeType values, from frag through Impact, numbered 0 to 4.
/// </summary>
public enum nadeType : int
{
	frag,
	smoke,
	proxMine,
	remoteMine,
	Impact,
}
