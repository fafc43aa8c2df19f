public abstract partial class BasicState
{
    protected StateID _stateID;
}
