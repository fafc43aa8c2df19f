/// <summary>
/// Difficulty levels from EASY to HARD, with values 0, 1 and 2 in order.
/// </summary>
public enum GameDifficult
{
	EASY,
	NORMAL,
	HARD
}
