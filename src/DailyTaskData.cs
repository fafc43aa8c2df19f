/*
 * Stores a daily task's number and claimed flag, saved as JSON under the short keys "n" and "ic".
 */
using UnityEngine;
using Newtonsoft.Json;

public class DailyTaskData
{
    [JsonProperty(PropertyName = "n")]
    public int number { get; set; }

    [JsonProperty(PropertyName = "ic")]
    public bool isClaimed { get; set; }

    public DailyTaskData()
    {
        number = 0;
        isClaimed = false;
    }
}
