using UnityEngine;

/// <summary>
/// A fighter's body hitbox: projectiles and beams that find its collider hit the fighter it
/// belongs to.
/// </summary>
public class HitboxArea : MonoBehaviour
{
	public BaseCharacter parent;
}
