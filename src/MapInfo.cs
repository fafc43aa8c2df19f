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
    // The computer fighter's tuning on this map, read by AIControl: chance rates in percent, then
    // distances and the delay between actions.
    public int defend_rate;
    public int dash_counter_rate;
    public int counter_atk_rate;
    public int counter_strong_atk_rate;
    public int counter_counter_rate;
    public int counter_block_rate;
    public int block_counter_rate;
    public int melee_rate;
    public int atk_combo_rate;
    public int atk_strong_rate;
    public int stop_atk_rate;
    public int dash_atk_counter_rate;
    public int dash_atk_strong_rate;
    public int dash_atk_combo_rate;
    public int normal_skill_rate;
    public int super_skill_rate;
    public int charge_rate;
    public int transorm_rate;
    public float melee_range;
    public float defend_move_range;
    public float strong_atk_range;
    public float action_delay;
}
