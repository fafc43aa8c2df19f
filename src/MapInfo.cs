using UnityEngine;

/// <summary>
/// Arena bounds and spawn points for one battle map, set on the map prefab.
/// </summary>
public class MapInfo : MonoBehaviour {
    public float left;
    public float right;
    public float sky;
    public float ground;
    public Transform p2SpawmPoint;
    public Transform p1SpawmPoint;
}
