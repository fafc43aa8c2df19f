/// <summary>
/// How hard a hit lands: Normal staggers, Hard knocks away, Broken breaks a block.
/// </summary>
public enum HitType
{
	Normal,
	Hard,
	Broken
}
