/*
 * Moves a projectile along its right axis and raycasts ahead of it each frame. StartSkill sets the
 * owner, the mask and the COUNTER_ATK hit data, and collision checks depend on all three. When the
 * object is pooled, OnSpawned schedules a timed despawn. OnDespawned spawns the hit effect only if
 * something was struck.
 */
using UnityEngine;

public class CounterKi : BaseSkill
{
	public float moveSpeed = 500f;

	public float lifeTime = 5f;

	private Transform cachedTransform;

	private bool hasHit;

	private HitData hitData;

	private void Start()
	{
		cachedTransform = base.transform;
	}

	public override void StartSkill(BaseCharacter owner_)
	{
		base.StartSkill(owner_);
		hitData = ownerCharacter.GetHitData(HitDataIndexName.COUNTER_ATK);
	}

	private void OnDespawned(PathologicalGames.SpawnPool pool)
	{
		if (hasHit)
		{
			Transform fx = ownerCharacter.effectSpam.SpawnPrefab(hitData.hitFx);
			fx.position = cachedTransform.position;
		}
	}

	private void OnSpawned(PathologicalGames.SpawnPool pool)
	{
		hasHit = false;
		// The despawn is queued lifeTime seconds ahead, so a projectile that hits nothing leaves
		// after 5 seconds by default.
		pool.Despawn(base.transform, lifeTime);
	}

	public override void GetDestroy()
	{
		ownerCharacter.effectSpam.DespawnPrefab(base.transform);
	}

	private void Update()
	{
		Vector3 step = cachedTransform.right * moveSpeed * Time.deltaTime;
		// The ray covers this frame's step before the move, so a target inside the step is caught;
		// at 500 units/s and 0.02 s, the ray is 10 units long.
		CheckCollision(step);
		cachedTransform.position += step;
	}

	private void CheckCollision(Vector2 movement)
	{
		RaycastHit2D raycastHit2D = Physics2D.Raycast(cachedTransform.position, cachedTransform.right, movement.magnitude, targetMask);
		if (!raycastHit2D)
		{
			return;
		}
		hasHit = true;
		// A collider with this tag has its BaseSkill destroyed, and this projectile despawns
		// without applying hit data.
		if (raycastHit2D.collider.CompareTag(Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod("130,177,226,33,245,52,141,147,164,164,128,26,240,148,226,173,189,142,2,123,56,249,226,255,79,160,231,208,173,254,197,29,137,173,66,156,246,176,153,199,202,11,132,198,133,224,152,92,77,180,129,158,49,229,129,174,168,119,147,58,201,223,63,101,142,106,210,210,83,184,120,3,149,79,225,151,248,35,161,214,55,137,77,139,199,51,152,108,28,20,62,30,108,92,169,90,184,241,146,128,84,134,212,129,196,32,219,175,221,177,30,74,87,71,3,219,190,110,107,45,99,176,236,221,8,106,107,206", true)))
		{
			raycastHit2D.collider.GetComponent<BaseSkill>().GetDestroy();
			ownerCharacter.effectSpam.DespawnPrefab(cachedTransform);
			return;
		}
		// Any other hit also despawns the projectile, but damage goes only to colliders that carry
		// a HitboxArea.
		HitboxArea hitbox = raycastHit2D.collider.GetComponent<HitboxArea>();
		if (hitbox != null)
		{
			hitbox.parent.OnGetHit(hitData, cachedTransform.position);
		}
		ownerCharacter.effectSpam.DespawnPrefab(cachedTransform);
	}
}
