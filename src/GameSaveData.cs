/*
 * Holds one player's saved progress as mutable state: currencies, unlocked character names,
 * ad-watch counters, boost levels, daily tasks keyed by int, purchase counts keyed by string,
 * difficulty and several timestamps. Each value is reachable both through a property, which
 * Json.NET can serialize, and through a Get/Set method pair, and both routes share one backing
 * field. The constructor leaves the character list null, so InitData, ResetToLateStart or an
 * assignment through the property or setter must run before a character is added. The two reset
 * methods differ only in starting diamonds, 40 versus 58.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Newtonsoft.Json;

public class GameSaveData
{
    /// <summary>
    /// Serialized under the short key "cv" rather than the property name, as set by the attribute
    /// on codeVersion.
    /// </summary>
    private int _codeVersion;
    /// <summary>
    /// Null until InitData, ResetToLateStart, SetUnlockedCharacters or the unlockCharacter setter
    /// assigns a list.
    /// </summary>
    private List<string> _unlockCharacter;
    private bool _isUnlockAds;
    private int _zeni;
    private int _diamond;
    private bool _buffGold;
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
    
    /// <summary>
    /// Created empty by the constructor, so it is non-null unless a caller assigns null.
    /// </summary>
    private Dictionary<int, DailyTaskData> _dailyTask; 
    private Dictionary<string, int> _iapPurchased;
    
    private GameDifficult difficultyLevel;
    private int _lastHeroChoose;
    private DateTime _lastLogin;
    private DateTime _lastFreeCasino;
    private DateTime _starterPackTime;

    public GameSaveData()
    {
        _dayLogin = 0;
        _zeni = 0;
        _rewardVideoView = 0;
        // Places the last free casino time one year before creation, so any elapsed-time
        // comparison against it sees at least a year.
        _lastFreeCasino = DateTime.Now.AddYears(-1);
        difficultyLevel = GameDifficult.EASY;
        _dailyTask = new Dictionary<int, DailyTaskData>();
        _iapPurchased = new Dictionary<string, int>();
        // With no field initializer, _starterPackTime is still default(DateTime), year 1, here, so
        // the check is always true in the constructor and the field is stamped with the creation
        // time.
        if (_starterPackTime.Year < 2000)
            _starterPackTime = DateTime.Now;
    }

    /// <summary>
    /// The saved JSON uses "cv", so the property can be renamed freely, but changing this string
    /// stops older saves from filling the field.
    /// </summary>
    [JsonProperty(PropertyName = "cv")]
    public int codeVersion
    {
        get { return _codeVersion; }
        set { _codeVersion = value; }
    }

    /// <summary>
    /// Returns the live list, so callers who modify it change the saved state directly.
    /// </summary>
    public List<string> unlockCharacter
    {
        get { return _unlockCharacter; }
        set { _unlockCharacter = value; }
    }

    public bool isUnlockAds
    {
        get { return _isUnlockAds; }
        set { _isUnlockAds = value; }
    }

    public int zeni
    {
        get { return _zeni; }
        set { _zeni = value; }
    }

    public int diamond
    {
        get { return _diamond; }
        set { _diamond = value; }
    }
    
    /// <summary>
    /// Without a JsonProperty name, Json.NET writes this under the lowercase property name
    /// "buffgold", which differs from the field's casing.
    /// </summary>
    public bool buffgold
    {
        get { return _buffGold; }
        set { _buffGold = value; }
    }

    public int dayLogin
    {
        get { return _dayLogin; }
        set { _dayLogin = value; }
    }

    public int rewardVideoView
    {
        get { return _rewardVideoView; }
        set { _rewardVideoView = value; }
    }

    public bool doubleDailyTaskReward
    {
        get { return _doubleDailyTaskReward; }
        set { _doubleDailyTaskReward = value; }
    }
    
    public DateTime starterPackTime
    {
        get { return _starterPackTime; }
        set { _starterPackTime = value; }
    }
    
    public bool refreshDailyTaskReward
    {
        get { return _refreshDailyTaskReward; }
        set { _refreshDailyTaskReward = value; }
    }
    
    public int dailyDiamondRemain
    {
        get { return _dailyDiamondRemain; }
        set { _dailyDiamondRemain = value; }
    }

    public int friezaAdsWatched
    {
        get { return _friezaAdsWatched; }
        set { _friezaAdsWatched = value; }
    }

    public int totalAdsWatched
    {
        get { return _totalAdsWatched; }
        set { _totalAdsWatched = value; }
    }
    
    public int vegetaAdsWatched
    {
        get { return _vegetaAdsWatched; }
        set { _vegetaAdsWatched = value; }
    }
    
    public int boostPower
    {
        get { return _boostPower; }
        set { _boostPower = value; }
    }
    public int boostHp
    {
        get { return _boostHp; }
        set { _boostHp = value; }
    }
    public int boostKi
    {
        get { return _boostKi; }
        set { _boostKi = value; }
    }

    /// <summary>
    /// Stored under "dt". The getter hands out the same dictionary instance, not a copy.
    /// </summary>
    [JsonProperty(PropertyName = "dt")]
    public Dictionary<int, DailyTaskData> dailyTask
    {
        get { return _dailyTask; }
        set { _dailyTask = value; }
    }
    
    /// <summary>
    /// Maps a string key to an int count and is stored under "iap".
    /// </summary>
    [JsonProperty(PropertyName = "iap")]
    public Dictionary<string, int> iapPurchased
    {
        get { return _iapPurchased; }
        set { _iapPurchased = value; }
    }

    /// <summary>
    /// Setter and getter both use difficultyLevel, the same field that GetGameDifficulty and
    /// SetGameDifficulty use.
    /// </summary>
    public GameDifficult gameDifficult
    {
        set { difficultyLevel = value; }
        get { return difficultyLevel; }
    }

    public int lastHeroChoose
    {
        get { return _lastHeroChoose; }
        set { _lastHeroChoose = value; }
    }
    
    public DateTime lastLogin
    {
        get { return _lastLogin; }
        set { _lastLogin = value; }
    }
    
    public DateTime lastFreeCasino
    {
        get { return _lastFreeCasino; }
        set { _lastFreeCasino = value; }
    }
    
    /// <summary>
    /// Appends without a duplicate check, so adding one name twice stores it twice. Throws
    /// NullReferenceException while the list is still null.
    /// </summary>
    public void UnlockNewCharacter(string name)
    {
        _unlockCharacter.Add(name);
    }

    /// <summary>
    /// Same body as UnlockNewCharacter, so the two are interchangeable.
    /// </summary>
    public void AddUnlockedCharacter(string name)
    {
        _unlockCharacter.Add(name);
    }

    public int GetCodeVersion()
    {
        return _codeVersion;
    }

    public void SetCodeVersion(int value)
    {
        _codeVersion = value;
    }

    /// <summary>
    /// Returns the same list instance that the property exposes.
    /// </summary>
    public List<string> GetUnlockedCharacters()
    {
        return _unlockCharacter;
    }

    /// <summary>
    /// Replaces the reference rather than copying, so later changes to the caller's list show up in
    /// the save.
    /// </summary>
    public void SetUnlockedCharacters(List<string> value)
    {
        _unlockCharacter = value;
    }

    public bool GetUnlockAdsState()
    {
        return _isUnlockAds;
    }

    public void SetUnlockAds(bool value)
    {
        _isUnlockAds = value;
    }

    public int GetZeni()
    {
        return _zeni;
    }

    public void SetZeni(int value)
    {
        _zeni = value;
    }

    public int GetDiamond()
    {
        return _diamond;
    }

    public void SetDiamond(int value)
    {
        _diamond = value;
    }

    public bool IsBuffGoldActive()
    {
        return _buffGold;
    }

    public void SetBuffGoldActive(bool value)
    {
        _buffGold = value;
    }

    public int GetDayLogin()
    {
        return _dayLogin;
    }

    public void SetDayLogin(int value)
    {
        _dayLogin = value;
    }

    public int GetRewardVideoView()
    {
        return _rewardVideoView;
    }

    public void SetRewardVideoView(int value)
    {
        _rewardVideoView = value;
    }

    public bool GetDoubleDailyTaskReward()
    {
        return _doubleDailyTaskReward;
    }

    public void SetDoubleDailyTaskReward(bool value)
    {
        _doubleDailyTaskReward = value;
    }

    public DateTime GetStarterPackTime()
    {
        return _starterPackTime;
    }

    public void SetStarterPackTime(DateTime value)
    {
        _starterPackTime = value;
    }

    public bool GetRefreshDailyTaskReward()
    {
        return _refreshDailyTaskReward;
    }

    public void SetRefreshDailyTaskReward(bool value)
    {
        _refreshDailyTaskReward = value;
    }

    public int GetDailyDiamondRemain()
    {
        return _dailyDiamondRemain;
    }

    public void SetDailyDiamondRemain(int value)
    {
        _dailyDiamondRemain = value;
    }

    public int GetFriezaAdsWatched()
    {
        return _friezaAdsWatched;
    }

    public void SetFriezaAdsWatched(int value)
    {
        _friezaAdsWatched = value;
    }

    public int GetTotalAdsWatched()
    {
        return _totalAdsWatched;
    }

    public void SetTotalAdsWatched(int value)
    {
        _totalAdsWatched = value;
    }

    public int GetVegetaAdsWatched()
    {
        return _vegetaAdsWatched;
    }

    public void SetVegetaAdsWatched(int value)
    {
        _vegetaAdsWatched = value;
    }

    public int GetBoostPower()
    {
        return _boostPower;
    }

    public void SetBoostPower(int value)
    {
        _boostPower = value;
    }

    public int GetBoostHp()
    {
        return _boostHp;
    }

    public void SetBoostHp(int value)
    {
        _boostHp = value;
    }

    public int GetBoostKi()
    {
        return _boostKi;
    }

    public void SetBoostKi(int value)
    {
        _boostKi = value;
    }

    /// <summary>
    /// Returns the live dictionary that the dailyTask property serializes.
    /// </summary>
    public Dictionary<int, DailyTaskData> GetDailyTask()
    {
        return _dailyTask;
    }

    public void SetDailyTask(Dictionary<int, DailyTaskData> value)
    {
        _dailyTask = value;
    }

    public Dictionary<string, int> GetIapPurchased()
    {
        return _iapPurchased;
    }

    public void SetIapPurchased(Dictionary<string, int> value)
    {
        _iapPurchased = value;
    }

    public GameDifficult GetGameDifficulty()
    {
        return difficultyLevel;
    }

    public void SetGameDifficulty(GameDifficult value)
    {
        difficultyLevel = value;
    }

    public int GetLastHeroChoose()
    {
        return _lastHeroChoose;
    }

    public void SetLastHeroChoose(int value)
    {
        _lastHeroChoose = value;
    }

    public DateTime GetLastLogin()
    {
        return _lastLogin;
    }

    public void SetLastLogin(DateTime value)
    {
        _lastLogin = value;
    }

    public DateTime GetLastFreeCasino()
    {
        return _lastFreeCasino;
    }

    public void SetLastFreeCasino(DateTime value)
    {
        _lastFreeCasino = value;
    }

    /// <summary>
    /// Resets only currencies, counters, hero choice, two timestamps and the character list.
    /// Boosts, ad counters, daily tasks, purchases, difficulty, lastLogin and the flags keep their
    /// current values.
    /// </summary>
    public void InitData()
    {
        _dayLogin = 0;
        _zeni = 0;
        // A fresh start grants 40 diamonds while zeni stays 0.
        _diamond = 40;
        _rewardVideoView = 0;

        _lastHeroChoose = 0;
        _lastFreeCasino = DateTime.Now.AddYears(-1);
        _starterPackTime = DateTime.Now;

        // A new list replaces the old one, so every earlier unlock is discarded.
        _unlockCharacter = new List<string>();
        // Requires ConfigDataManager.configFighter and its records to be loaded first; otherwise
        // this line throws.
        List<ConfigFighterRecord> fighterRecords =
            ConfigDataManager.configFighter.records;
        for (int i = 0; i < fighterRecords.Count; i++)
        {
            // Keeps only fighters whose unlock_price is 0, in config order. With prices 0, 500, 0
            // the list holds the names of the first and third records.
            if (fighterRecords[i].unlock_price == 0)
                _unlockCharacter.Add(ConfigDataManager.configFighter
                .records[i].name);
        }
    }

    /// <summary>
    /// Same sequence of steps as InitData, with the same untouched fields. Only the diamond grant
    /// differs.
    /// </summary>
    public void ResetToLateStart()
    {
        _dayLogin = 0;
        _zeni = 0;
        // Grants 58 diamonds instead of InitData's 40.
        _diamond = 58;
        _rewardVideoView = 0;

        _lastHeroChoose = 0;
        _lastFreeCasino = DateTime.Now.AddYears(-1);
        _starterPackTime = DateTime.Now;

        // Rebuilds the unlocked list from the free fighters, dropping any character that was
        // unlocked before the reset.
        _unlockCharacter = new List<string>();
        List<ConfigFighterRecord> fighterRecords =
            ConfigDataManager.configFighter.records;
        for (int i = 0; i < fighterRecords.Count; i++)
        {
            if (fighterRecords[i].unlock_price == 0)
                _unlockCharacter.Add(ConfigDataManager.configFighter
                .records[i].name);
        }
    }
}
