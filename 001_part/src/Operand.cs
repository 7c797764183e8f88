/// <summary>
/// How a boost effect combines its value with the value it changes.
/// </summary>
public enum Operand
{
	Add,
	Multiply,
}
