/*
 * Loads five ScriptableObject configs from Resources into static fields, one after another inside
 * a coroutine, and then calls the caller's callback. The fields are static, so other code can read
 * them directly, but they are only all set once the callback has run. Init and LoadConfigs start
 * the same coroutine, so either one reloads every field.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ConfigDataManager : SingletonMono<ConfigDataManager>
{
	public static ConfigBattleMap configBattleMap;
	public static ConfigFighter configFighter;
	public static ConfigAI configAI;
	public static ConfigGameMode configGameMode;
	public static ConfigDailyMission configDailyMission;
	
	/// <summary>
	/// Returns at once; callers learn that loading has finished only through callBack.
	/// </summary>
	public void Init (Action callBack) {
		StartCoroutine(Setup(callBack));
	}
	
	IEnumerator Setup (Action callBack)
	{
		// If the asset is missing or is not a ConfigBattleMap, the `as` cast leaves the field
		// null, the loop below yields every frame without end, and no later config loads.
		configBattleMap = Resources.Load(Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod("5,55,44,149,10,244,20,25,58,201,7,131,165,43,145,224,207,220,123,91,127,201,176,196,34,126,41,123,125,81,5,69,80,127,142,151,185,242,80,165,151,103,136,124,0,153,60,193,75,31,11,80,59,206,199,110,125,160,50,196,104,9,128,176,45,60,225,37,155,253,0,40,93,234,54,248,75,171,36,219,242,22,206,100,122,140,22,75,93,165,15,12,57,115,255,163,22,112,206,30,254,97,78,132,17,126,129,36,171,224,219,83,48,122,29,65,130,71,209,19,81,52,219,150,216,115,146,35", true), typeof(ScriptableObject)) as ConfigBattleMap;
		// The Unity object check also treats a destroyed object as missing, not only a null
		// reference.
		while (!configBattleMap)
		{
			yield return null;
		}

		// Runs only after the battle map is set, so the fields fill in this fixed order.
		configFighter = Resources.Load(Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod("38,127,79,103,134,48,41,181,181,253,117,75,250,51,175,144,158,135,200,18,5,172,141,242,103,134,200,57,137,126,195,236,208,180,47,18,155,185,65,33,59,183,67,56,71,180,144,67,186,222,99,246,1,29,204,123,213,100,140,69,38,78,201,72,25,172,99,237,163,37,37,20,13,102,34,20,189,161,24,96,14,86,237,213,24,18,137,42,87,148,251,28,229,75,164,65,222,200,9,107,120,21,49,181,240,74,210,135,12,124,166,67,106,33,210,70,186,67,209,80,227,159,163,152,244,163,197,53", true), typeof(ScriptableObject)) as ConfigFighter;
		while (!configFighter)
		{
			yield return null;
		}

		configAI = Resources.Load(Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod("132,48,54,115,13,86,58,146,166,77,48,48,193,179,9,238,249,118,234,253,169,139,240,78,144,170,100,250,66,29,167,17,88,232,254,102,19,133,181,194,2,89,143,167,209,73,95,204,96,196,169,159,44,189,198,117,190,124,215,167,142,196,1,200,186,215,227,35,22,218,141,87,61,54,59,146,114,255,128,43,85,55,32,156,90,125,47,244,38,227,225,233,242,189,149,72,216,10,155,102,195,5,50,61,73,77,208,156,72,196,243,103,70,55,154,178,141,129,36,135,16,57,251,7,61,151,47,154", true), typeof(ScriptableObject)) as ConfigAI;
		while (!configAI)
		{
			yield return null;
		}

		configGameMode = Resources.Load(Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod("140,178,248,159,118,33,246,227,2,22,253,171,163,239,27,231,109,149,200,85,76,229,72,35,135,55,37,200,210,49,168,105,118,110,224,219,171,40,233,74,65,119,63,177,203,249,26,212,101,137,2,100,111,137,207,117,40,71,4,238,58,231,12,64,81,65,120,182,155,36,121,163,112,2,48,3,172,163,175,72,6,63,205,7,154,68,18,142,183,23,63,3,149,190,113,218,167,199,78,142,166,248,125,167,210,61,199,7,125,94,216,75,130,223,132,157,106,213,61,83,190,161,22,229,106,230,184,168", true), typeof(ScriptableObject)) as ConfigGameMode;
		while (!configGameMode)
		{
			yield return null;
		}

		// Last of the five; once this is set, every static field is non-null.
		configDailyMission = Resources.Load(Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod("6,156,62,53,45,194,67,40,186,206,92,85,52,253,42,34,1,101,217,37,166,239,253,193,173,212,131,211,90,30,4,135,203,187,158,114,23,123,59,78,139,143,54,39,116,93,138,229,239,198,124,24,59,81,52,63,120,169,252,17,103,209,33,148,228,90,208,238,136,216,89,79,234,237,22,244,138,143,4,166,224,170,7,209,216,35,102,110,41,76,231,137,88,230,90,154,127,118,153,5,95,158,80,146,0,19,154,149,231,23,231,120,42,163,228,137,22,163,60,134,23,88,115,21,207,6,47,154", true), typeof(ScriptableObject)) as ConfigDailyMission;
		while (!configDailyMission)
		{
			yield return null;
		}

		// A null callback is allowed; loading still completes without notifying anyone.
		if(callBack!=null) callBack();
		yield return null;
	}


    /// <summary>
    /// Each call starts another coroutine, and every one of them assigns the same static fields
    /// again.
    /// </summary>
    public void LoadConfigs(Action callBack)
    {
        StartCoroutine(Setup(callBack));
    }
}
