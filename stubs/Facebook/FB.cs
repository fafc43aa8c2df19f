// Stands in for the analytics SDK the game reports to (namespace Facebook.Unity). The service is
// not rebuilt: Init marks the SDK initialized and calls back, ActivateApp does nothing, and each
// app event is written as one line to the log.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public delegate void HideUnityDelegate(bool isUnityShown);

	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		public static void Init(InitDelegate onInitComplete = null, HideUnityDelegate onHideUnity = null, string authResponse = null)
		{
			IsInitialized = true;
			if (onInitComplete != null)
			{
				onInitComplete();
			}
		}

		public static void ActivateApp()
		{
		}

		public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
		{
			string line = "App event: " + logEvent;
			if (valueToSum.HasValue)
			{
				line += " value=" + valueToSum.Value;
			}
			if (parameters != null && parameters.Count > 0)
			{
				line += " {" + string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value)) + "}";
			}
			Debug.Log(line);
		}
	}
}
