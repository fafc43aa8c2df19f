/// <summary>
/// The order is the reward index inside a difficulty (see GameManager.GetZenieReward).
/// </summary>
public enum GameMode
{
	NORMAL,
	VERSUS,
	SURVIVAL,
	TRANING
}
