/// <summary>
/// Passed to View.Setup; no view reads anything from it.
/// </summary>
public class ViewParams
{

}
