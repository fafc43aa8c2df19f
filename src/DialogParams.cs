/// <summary>
/// Plain data holders for dialog contents: the empty base lets any subclass travel through one
/// DialogParams-typed slot, and each subclass adds public fields for text, amounts or callbacks.
/// </summary>
public class DialogParams
{

}

public class MessageDialogParams : DialogParams
{
    public string msg;
}

public class MessageWithOptionDialogParams : DialogParams
{
    public string msg;
    public System.Action OnOptionButton;
    public System.Action OnBackButton;
    public string option;
    public string defaultOption;
}

public class BuyZeniDialogParams : DialogParams
{
    public int zeni;
}

public class BuyDiamondDialogParams : DialogParams
{
    public int diamond;
}

public class BuyStarterPackDialogParams : DialogParams
{
    public int zeni;
    public int diamond;
    public string fighter;
}

public class YesNoDialogParams : DialogParams
{
    public string msg;
    /// <summary>
    /// Callbacks stay null unless assigned, so invoking one needs a null check.
    /// </summary>
    public System.Action OnYesOption;
    public System.Action OnNoOption;
}
