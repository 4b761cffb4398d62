/// <summary>
/// The operator characters that CalData treats as operators.
/// </summary>
public class MathParser
{
	public static string keepChar = "+-*/^%@#";
}
