/*
 * Plain data holder with a total, per-name counts and a pair list that starts null.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeakCounter
{
    public int allCounters;
    public Dictionary<String, int> objectInstances = new Dictionary<String, int>();
    public List<KeyValuePair<String, int>> sortedObjectInstances;
}
