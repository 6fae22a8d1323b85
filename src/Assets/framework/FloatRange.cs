/// <summary>
/// A mutable pair of float bounds, Min and Max, with no checks.
/// </summary>
public class FloatRange
{
	public float Min;
	public float Max;
}
