/// <summary>
/// Menu sounds passed to AudioManager.PlaySound; the menu code shown here uses CLICK.
/// </summary>
public enum MenuSoundIndex
{
	CLICK,
	BACK,
	CHOOSE
}
