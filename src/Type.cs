/// <summary>
/// Marks something as Enemy or Item, numbered 0 and 1.
/// </summary>
public enum Type : int
{
	Enemy,
	Item
}
