/*
 * A projectile that flies along its right axis at moveSpeed per second. Each frame, before moving,
 * it raycasts the step it is about to take. Hitting a tagged skill destroys both. Otherwise it
 * damages any hitbox it hits and despawns, and OnDespawned shows the hit effect when hasHit is
 * set. OnSpawned clears hasHit and schedules a despawn after lifeTime.
 */
using PathologicalGames;
using UnityEngine;

public class KiBlast : BaseSkill {
    Transform cachedTransform;
    public float moveSpeed = 500f;
    public float lifeTime = 5f;
    bool hasHit;
    HitData hitData;
    private void OnDespawned(SpawnPool pool) {
        if (hasHit) {
            Transform fx = ownerCharacter.effectSpam.SpawnPrefab(hitData.hitFx);
            fx.position = cachedTransform.position;
        }
    }
    private void Start() {
        cachedTransform = transform;
    }

    public override void StartSkill(BaseCharacter owner_) {
        base.StartSkill(owner_);

        hitData = ownerCharacter.GetHitData(HitDataIndexName.NORMAL_MOVE);
    }

    public override void GetDestroy() {
        ownerCharacter.effectSpam.DespawnPrefab(transform);
    }

    private void Update() {
        Vector3 dir = cachedTransform.right * moveSpeed * Time.deltaTime;
        CheckRay(dir);

        cachedTransform.position += dir;
    }

    void CheckRay(Vector2 distant) {
        // Casting the coming step before moving keeps a fast blast from passing through a thin
        // collider within one frame.
        var hit = Physics2D.Raycast(cachedTransform.position, cachedTransform.right, distant.magnitude, targetMask);
        if (hit) {
            // This is set before the tag check, so both outcomes show the hit effect on despawn.
            hasHit = true;
            if (hit.collider.CompareTag("777638164098313517005910125224320785360541879965764406635067191483993491925294061303329185903730201")) {
				hit.collider.GetComponent<BaseSkill>().GetDestroy();
                ownerCharacter.effectSpam.DespawnPrefab(cachedTransform);
                return;
            }

            HitboxArea hitbox = hit.collider.GetComponent<HitboxArea>();
            if (hitbox) {
                hitbox.parent.OnGetHit(hitData, cachedTransform.position);
            }

            ownerCharacter.effectSpam.DespawnPrefab(cachedTransform);
        }
    }

    void OnSpawned(SpawnPool pool) {
        hasHit = false;

        pool.Despawn(transform, lifeTime);
    }
}
