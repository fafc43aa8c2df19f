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
    // The computer fighter's tuning on this map, read by AIControl: chance rates in percent, then distances and the delay between actions.
    public int defend_rate, dash_counter_rate, counter_atk_rate, counter_strong_atk_rate, counter_counter_rate, counter_block_rate, block_counter_rate;
    public int melee_rate, atk_combo_rate, atk_strong_rate, stop_atk_rate, dash_atk_counter_rate, dash_atk_strong_rate, dash_atk_combo_rate;
    public int normal_skill_rate, super_skill_rate, charge_rate, transorm_rate;
    public float melee_range, defend_move_range, strong_atk_range, action_delay;
}
