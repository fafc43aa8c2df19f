/// <summary>
/// Base class for states identified by a StateID, whose lifecycle hooks do nothing by default and
/// whose CanEnterState returns true unless overridden. Subclasses set _stateID in their
/// constructor, as NullState does. ReloadStateParam subclasses carry flags handed to ReloadState.
/// </summary>
public abstract class BasicState
{
    protected StateID _stateID;

    protected BasicState()
    {
    }

    /// <summary>
    /// Same value as GetStateID(); both read _stateID.
    /// </summary>
    public StateID ID => this._stateID;
    public virtual void LoadData()
    {
    }

    public virtual void CheckNextState()
    {
    }

    /// <summary>
    /// reloadData defaults to null, so overrides that cast it to a subclass must allow for null.
    /// </summary>
    public virtual void ReloadState(ReloadStateParam reloadData = null)
    {
    }

    public virtual void ExcuseState()
    {
    }

    public virtual void EnterState()
    {
    }

    public virtual void ExitState()
    {
    }

    public virtual bool CanEnterState()
    {
        return true;
    }

    public StateID GetStateID()
    {
        return this._stateID;
    }
}

public class NullState : BasicState
{
    public NullState()
    {
        // NullState overrides no hooks, so it does nothing and can always be entered.
        this._stateID = StateID.NullStateID;
    }
}

public class ReloadStateParam
{
    public ReloadStateParam()
    {
    }
}

public class AtkReloadParam : ReloadStateParam
{
    public bool isHitOP;

    public bool isHitBlock;

    public AtkReloadParam(bool isHitOP_, bool isHitBlock_)
    {
        this.isHitOP = isHitOP_;
        this.isHitBlock = isHitBlock_;
    }
}

public class SuperSkillReloadParam : ReloadStateParam
{
    public bool isEndSkill;

    public bool isHitSuperSkill;

    public bool isLosehitFight;

    public SuperSkillReloadParam(bool isEndSkill_ = false, bool isHitSuperSkill_ = false, bool isLosehitFight_ = false)
    {
        this.isEndSkill = isEndSkill_;
        this.isHitSuperSkill = isHitSuperSkill_;
        this.isLosehitFight = isLosehitFight_;
    }
}

public class GrabReloadParam : ReloadStateParam
{
    public bool isGrab;

    public bool isGrabAtk;

    /// <summary>
    /// Both flags start false because this constructor leaves them unset.
    /// </summary>
    public GrabReloadParam()
    {
    }
}
