/*
 * Holds one player's saved progress and economy state as plain properties, each reading and
 * writing its private field directly, with no validation, clamping or change tracking. None of the
 * collections is created here: _unlockCharacter, _dailyTask and _iapPurchased stay null until
 * something assigns them, so whoever builds or loads a PlayerData must set them before any
 * property or method touches their contents. UnlockNewCharacter is the only member that changes
 * state beyond a single assignment.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PlayerData
{
    public int codeVersion
    {
        get
        {
            return this._codeVersion;
        }
        set
        {
            this._codeVersion = value;
        }
    }

    /// <summary>
    /// The setter swaps the list reference itself, so code still holding the old list no longer
    /// sees later unlocks.
    /// </summary>
    public List<string> unlockCharacter
    {
        get
        {
            return this._unlockCharacter;
        }
        set
        {
            this._unlockCharacter = value;
        }
    }

    public GameDifficult gameDifficult
    {
        get
        {
            return this.difficultyLevel;
        }
        set
        {
            this.difficultyLevel = value;
        }
    }

    public int friezaAdsWatched
    {
        get
        {
            return this._friezaAdsWatched;
        }
        set
        {
            this._friezaAdsWatched = value;
        }
    }

    /// <summary>
    /// No lower or upper bound is enforced here, so a negative or overflowed total is stored
    /// exactly as given.
    /// </summary>
    public int zeni
    {
        get
        {
            return this._zeni;
        }
        set
        {
            this._zeni = value;
        }
    }

    /// <summary>
    /// Until assigned this is DateTime.MinValue, which compares earlier than any real timestamp.
    /// </summary>
    public DateTime lastFreeCasino
    {
        get
        {
            return this._lastFreeCasino;
        }
        set
        {
            this._lastFreeCasino = value;
        }
    }

    public int diamond
    {
        get
        {
            return this._diamond;
        }
        set
        {
            this._diamond = value;
        }
    }

    public int dayLogin
    {
        get
        {
            return this._dayLogin;
        }
        set
        {
            this._dayLogin = value;
        }
    }

    /// <summary>
    /// Also DateTime.MinValue until assigned, like the other DateTime properties.
    /// </summary>
    public DateTime lastLogin
    {
        get
        {
            return this._lastLogin;
        }
        set
        {
            this._lastLogin = value;
        }
    }

    /// <summary>
    /// With a standard Dictionary, reading an absent key through the indexer throws
    /// KeyNotFoundException, while TryGetValue returns false instead.
    /// </summary>
    public Dictionary<string, int> iapPurchased
    {
        get
        {
            return this._iapPurchased;
        }
        set
        {
            this._iapPurchased = value;
        }
    }

    public bool doubleDailyTaskReward
    {
        get
        {
            return this._doubleDailyTaskReward;
        }
        set
        {
            this._doubleDailyTaskReward = value;
        }
    }

    public DateTime starterPackTime
    {
        get
        {
            return this._starterPackTime;
        }
        set
        {
            this._starterPackTime = value;
        }
    }

    public bool refreshDailyTaskReward
    {
        get
        {
            return this._refreshDailyTaskReward;
        }
        set
        {
            this._refreshDailyTaskReward = value;
        }
    }

    public int dailyDiamondRemain
    {
        get
        {
            return this._dailyDiamondRemain;
        }
        set
        {
            this._dailyDiamondRemain = value;
        }
    }

    public int boostKi
    {
        get
        {
            return this._boostKi;
        }
        set
        {
            this._boostKi = value;
        }
    }

    public int boostPower
    {
        get
        {
            return this._boostPower;
        }
        set
        {
            this._boostPower = value;
        }
    }

    public int boostHp
    {
        get
        {
            return this._boostHp;
        }
        set
        {
            this._boostHp = value;
        }
    }

    public int totalAdsWatched
    {
        get
        {
            return this._totalAdsWatched;
        }
        set
        {
            this._totalAdsWatched = value;
        }
    }

    public int rewardVideoView
    {
        get
        {
            return this._rewardVideoView;
        }
        set
        {
            this._rewardVideoView = value;
        }
    }

    /// <summary>
    /// Null until assigned, the same as the other collections.
    /// </summary>
    public Dictionary<int, DailyTaskData> dailyTask
    {
        get
        {
            return this._dailyTask;
        }
        set
        {
            this._dailyTask = value;
        }
    }

    public int lastHeroChoose
    {
        get
        {
            return this._lastHeroChoose;
        }
        set
        {
            this._lastHeroChoose = value;
        }
    }

    /// <summary>
    /// Appends without checking for an existing entry, so unlocking the same name twice stores it
    /// twice; it throws NullReferenceException if _unlockCharacter was never assigned.
    /// </summary>
    public void UnlockNewCharacter(string name)
    {
        this._unlockCharacter.Add(name);
    }

    public int vegetaAdsWatched
    {
        get
        {
            return this._vegetaAdsWatched;
        }
        set
        {
            this._vegetaAdsWatched = value;
        }
    }

    public bool isUnlockAds
    {
        get
        {
            return this._isUnlockAds;
        }
        set
        {
            this._isUnlockAds = value;
        }
    }

    public bool buffgold
    {
        get
        {
            return this._buffgold;
        }
        set
        {
            this._buffgold = value;
        }
    }

    /// <summary>
    /// None of the backing fields has an initializer: ints start at 0, bools at false, and the enum
    /// at its zero value.
    /// </summary>
    private int _codeVersion;

    private List<string> _unlockCharacter;

    /// <summary>
    /// This is the backing field behind gameDifficult.
    /// </summary>
    private GameDifficult difficultyLevel;

    private bool _isUnlockAds;

    private int _zeni;

    private int _diamond;

    private bool _buffgold;

    private int _dayLogin;

    private int _rewardVideoView;

    private bool _doubleDailyTaskReward;

    private bool _refreshDailyTaskReward;

    private int _dailyDiamondRemain;

    private int _vegetaAdsWatched;

    private int _friezaAdsWatched;

    private int _totalAdsWatched;

    private int _boostPower;

    private int _boostHp;

    private int _boostKi;

    private Dictionary<int, DailyTaskData> _dailyTask;

    private Dictionary<string, int> _iapPurchased;

    private int _lastHeroChoose;

    private DateTime _lastLogin;

    private DateTime _lastFreeCasino;

    private DateTime _starterPackTime;
}
