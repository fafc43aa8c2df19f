/// <summary>
/// Music tracks passed to AudioManager.PlayMusic; MenuView plays MAIN.
/// </summary>
public enum MusicIndex
{
	MAIN,
	ARCADE,
	VERUS,
	BATTLE
}
