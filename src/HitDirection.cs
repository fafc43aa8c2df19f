/// <summary>
/// The direction a hit pushes the fighter it lands on.
/// </summary>
public enum HitDirection
{
	None,
	Vertical,
	Horizontal
}
