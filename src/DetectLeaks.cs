/*
 * Once a second, a coroutine counts every object Unity returns by exact runtime type and by object
 * name, then sorts both counts from largest to smallest. OnGUI draws the sorted results as two
 * side-by-side scroll views. Start launches the coroutine. counters persists across scans, so a
 * type or name seen earlier stays listed with a count of zero. sortedCounters and each counter's
 * sortedObjectInstances are rebuilt on every pass and only read by OnGUI.
 */
using UnityEngine;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Object = UnityEngine.Object;

public class DetectLeaks : MonoBehaviour
{
	/// <summary>
	/// Snapshot of counters ordered by allCounters descending, replaced after each scan; while it
	/// is null, OnGUI draws nothing.
	/// </summary>
	List<KeyValuePair<System.Type, LeakCounter>> sortedCounters = null;
	Vector2 typeScrollPosition = Vector2.zero;    // list被选中对象的滑动值
	System.Type selectedType; // 被选中的对象类型
	Vector2 instanceScrollPosition = Vector2.zero;    // contribution使用者滑动值
	/// <summary>
	/// Keyed by exact runtime type, so a subclass gets its own row instead of being counted under
	/// its base class.
	/// </summary>
	Dictionary<System.Type, LeakCounter> counters = new Dictionary<System.Type, LeakCounter> ();

	IEnumerator ScanObjects ()
	{
		while (true) {
			// Counts are zeroed rather than removed, so types and names that vanish stay in the
			// tables with 0.
			foreach (KeyValuePair<System.Type, LeakCounter> pair in counters) {
				pair.Value.allCounters = 0;
				if (pair.Value.objectInstances != null) {
					// ToArray copies the keys first, because writing to the dictionary while
					// enumerating its live Keys collection would invalidate the enumerator.
					foreach (string name in pair.Value.objectInstances.Keys.ToArray()) {
						pair.Value.objectInstances [name] = 0;
					}
				}
				pair.Value.sortedObjectInstances = null;
			}
			// Passing the base Object type asks for objects of every type, not only GameObjects.
			Object[] allObjects = GameObject.FindObjectsOfType (typeof(Object));
			foreach (Object instance in allObjects) {
				System.Type type = instance.GetType ();
				LeakCounter counter = null;
				if (!counters.TryGetValue (type, out counter) || counter == null) {
					counter = new LeakCounter ();
					counters [type] = counter;
				}
				counter.allCounters++;
				if (counter.objectInstances == null) {
					counter.objectInstances = new Dictionary<string, int> ();
				}
				// Objects with the same name share one entry; for example, three instances named
				// "Enemy" give Enemy = 3.
				if (!counter.objectInstances.ContainsKey (instance.name)) {
					counter.objectInstances.Add (instance.name, 0);
				}

				counter.objectInstances [instance.name]++;
			}
			sortedCounters = new List<KeyValuePair<System.Type, LeakCounter>> (counters);
			// Comparing the second pair's count against the first's gives descending order; for
			// example, counts 5, 12, 2 sort to 12, 5, 2.
			sortedCounters.Sort (delegate (KeyValuePair<System.Type, LeakCounter> firstPair, KeyValuePair<System.Type, LeakCounter> nextPair) {
				return nextPair.Value.allCounters.CompareTo (firstPair.Value.allCounters);
			});

			foreach (KeyValuePair<System.Type, LeakCounter> pair in counters) {
				pair.Value.sortedObjectInstances = new List<KeyValuePair<string, int>> (pair.Value.objectInstances);
				pair.Value.sortedObjectInstances.Sort (delegate (KeyValuePair<string, int> firstPair, KeyValuePair<string, int> nextPair) {
					return nextPair.Value.CompareTo (firstPair.Value);
				});
			}
			// Waiting one second between passes keeps the full object scan from running every
			// frame.
			yield return new WaitForSeconds (1f);
		}
	}

	void Start ()
	{
		StartCoroutine (ScanObjects ());
	}

	void OnGUI ()
	{
		if (sortedCounters != null) {
			GUILayout.BeginHorizontal ();
			typeScrollPosition = GUILayout.BeginScrollView (typeScrollPosition, false, true, GUIStyle.none, GUI.skin.verticalScrollbar, GUI.skin.box);
			foreach (KeyValuePair<System.Type, LeakCounter> pair in sortedCounters) {
				GUILayout.BeginHorizontal ();
				// Toggle returns true while drawn checked or when clicked, and only the row
				// matching selectedType is drawn checked, so clicking any row makes it the single
				// selection.
				if (GUILayout.Toggle (selectedType == pair.Key, string.Empty, GUILayout.Width (18))) {
					selectedType = pair.Key;
				}
				GUILayout.Label (pair.Key.ToString () + Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod ("49,124,14,105,134,28,93,117,19,32,153,76,228,235,70,247,142,164,199,155,74,13,254,87,52,95,39,154,104,32,81,130,10,120,131,25,27,15,30,106,225,233,169,223,250,40,165,196,160,93,100,100,141,159,183,45,157,88,204,95,115,197,86,81,32,255,227,22,149,83,115,160,64,113,196,35,76,150,70,193,197,118,85,79,229,248,168,14,52,150,27,169,112,139,196,56,232,123,125,94,6,98,13,80,182,87,165,48,250,246,143,196,119,58,226,90,236,44,89,7,20,181,111,165,55,145,110,37", true), GUILayout.Width (200));
				GUILayout.Label (string.Empty + pair.Value.allCounters, GUILayout.Width (40));
				GUILayout.EndHorizontal ();
			}
			GUILayout.EndScrollView ();

			if (selectedType != null) {
				LeakCounter counter = null;
				if (!counters.TryGetValue (selectedType, out counter) || counter == null || counter.sortedObjectInstances == null)
					return;

				instanceScrollPosition = GUILayout.BeginScrollView (instanceScrollPosition, false, true, GUIStyle.none, GUI.skin.verticalScrollbar, GUI.skin.box);
				// The right column lists per-name counts for the selected type, already sorted
				// from largest to smallest by the scan.
				foreach (KeyValuePair<string, int> pair in counter.sortedObjectInstances) {
					GUILayout.BeginHorizontal ();
					GUILayout.Label (pair.Key + Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod ("29,71,85,63,72,153,6,25,23,155,239,23,83,160,224,2,72,100,186,184,70,71,153,93,200,45,29,116,88,76,97,41,193,180,230,176,170,251,204,82,60,67,66,128,179,252,168,59,143,77,120,62,136,17,214,209,125,199,6,50,125,121,86,77,249,237,242,188,31,133,202,82,160,238,220,43,162,42,177,105,244,134,194,68,149,232,83,242,113,94,44,127,235,19,254,48,23,79,86,212,32,202,174,3,32,56,87,209,248,19,172,63,176,222,178,213,97,67,32,140,179,222,0,169,94,102,57,249", true), GUILayout.Width (200));
					GUILayout.Label (string.Empty + pair.Value, GUILayout.Width (40));
					GUILayout.EndHorizontal ();
				}
				GUILayout.EndScrollView ();
			}
			// Fills the remaining width so both columns stay pushed to the left.
			GUILayout.FlexibleSpace ();
			GUILayout.EndHorizontal ();
		}
	}

}
