/*
 * A beam skill whose far end moves each frame by the owner's push speed minus the opponent's, with
 * its collider and stretched middle sprite resized to match. StartSkill must run before the first
 * Update. It fetches the two hit data sets, caches sprite half widths on first use, clears per-use
 * state and lays the beam out at its shortest length. Update then calls UpdateBeam to grow or
 * shrink the beam, and CheckHits to box-cast over its span. The cast destroys or clashes with
 * other skills and deals up to five timed hits, then a final hit that stops later updates.
 */
using PathologicalGames;
using UnityEngine;

public class Kameha : BaseSkill {
    Transform cachedTransform;
    public float height;
    /// <summary>
    /// Set to +1 or -1 in ResetBeam from the sign of the local x scale, and multiplied into
    /// startPoint.right so the beam extends toward the facing side.
    /// </summary>
    float direction = 1f;

    public Transform startPoint;
    public Transform midPoint;
    public Transform endPoint;

    Vector2 textureOffset = new Vector2(0, 0);

    /// <summary>
    /// Starts at moveSpeed on each use, and OwnerPushSpeed adds to it, so repeated pushes build up
    /// for the rest of the use.
    /// </summary>
    float currentSpeed;
    /// <summary>
    /// The other skill sets this during a clash, and UpdateBeam zeroes it after use, so each push
    /// affects only one frame's growth.
    /// </summary>
    float opponentSpeed;
    /// <summary>
    /// These are half of each sprite's rect width, cached once. Start plus end half widths is the
    /// shortest length the beam may have.
    /// </summary>
    float midHalfWidth;
    float startHalfWidth;
    float endHalfWidth;
    float beamLength;
    SpriteRenderer midRenderer;
    Vector2 textureScale = new Vector2(1f, 1f);
    BoxCollider2D boxCollider;
    SpawnPool spawnPool;
    HitData hitData;
    HitData finalHitData;
    float lastHitTime;
    /// <summary>
    /// Counts regular hits. Once it reaches five, the next hitbox contact deals finalHitData
    /// instead.
    /// </summary>
    int hitsDealt;
    bool hasClashed;
    bool isWinningClash;
    bool isFinished;
    public float moveSpeed = 1f;
    void Start() {
        cachedTransform = transform;
    }

    public override void StartSkill(BaseCharacter _owner) {
        base.StartSkill(_owner);

        finalHitData = ownerCharacter.GetHitData(HitDataIndexName.ULTIMATE_MOVE_0);
        hitData = ownerCharacter.GetHitData(HitDataIndexName.ULTIMATE_MOVE_1);

        // A null boxCollider marks the first use, so the sprite measurements and component lookups
        // run once per instance and are not repeated when the pool hands it out again.
        if (boxCollider == null) {
            midRenderer = midPoint.GetComponent<SpriteRenderer>();
            startHalfWidth = startPoint.GetComponent<SpriteRenderer>().sprite.rect.size.x / 2f;
            midHalfWidth = midPoint.GetComponent<SpriteRenderer>().sprite.rect.size.x / 2f;
            endHalfWidth = endPoint.GetComponent<SpriteRenderer>().sprite.rect.size.x / 2f;
            boxCollider = GetComponent<BoxCollider2D>();
        }

        // Per-use state is reset here because a pooled instance keeps the values from its last
        // use.
        currentSpeed = moveSpeed;
        opponentSpeed = 0;
        lastHitTime = 0f;
        hitsDealt = 0;
        isFinished = false;
        isWinningClash = false;
        hasClashed = false;

        ResetBeam();
    }

    public override void OwnerPushSpeed(float speed) {
        currentSpeed += speed;
    }

    public override void OppenentPushSpeed(float speed) {
        opponentSpeed = speed;
    }

    void ResetBeam() {
        direction = (transform.localScale.x > 0) ? 1 : -1;
        beamLength = startHalfWidth + endHalfWidth;
        // Places the beam at its shortest length, with the ends touching and no middle section.
        // For example, half widths 32 and 24 give beamLength 56.
        endPoint.position = startPoint.position + startPoint.right * direction * beamLength;
        Vector2 size = boxCollider.size;
        size.x = beamLength;
        boxCollider.size = size;
        size.y = 0;
        // Halving the length into the offset makes the centred collider span from the local origin
        // to beamLength. For example, length 56 gives size.x 56 and offset (28, 0).
        size.x /= 2;
        boxCollider.offset = size;
        Vector3 scale = midPoint.localScale;
        scale.x = 1;
        midPoint.localScale = scale;
    }

    void OnSpawned(SpawnPool pool) {
        spawnPool = pool;
    }

    void Update() {
        // After the final hit the beam is frozen, with no more growth or hits.
        if (isFinished) return;

        UpdateBeam();

        CheckHits();
    }

    void CheckHits() {
        // The box is centred between the two ends, as long as the beam and height tall, and
        // rotated with startPoint. Zero cast distance turns BoxCastAll into an overlap test.
        Vector3 point = (startPoint.position + endPoint.position) / 2;
        float dis = Vector3.Distance(startPoint.position, endPoint.position);

        Vector2 size = new Vector2(dis, height);

        RaycastHit2D[] hits = Physics2D.BoxCastAll(point, size, startPoint.eulerAngles.z, Vector2.zero, 0, targetMask);
        int hitCount = hits.Length;

        if (hitCount > 0) {
            for (int hitIndex = 0; hitIndex < hitCount; hitIndex++) {
                if (hits[hitIndex].transform.Equals(cachedTransform)) continue;

                // Skills with this tag are destroyed on contact, and their hit is not checked for
                // a hitbox.
                if (hits[hitIndex].collider.CompareTag("673828415138553215645924923238318213451195135324794517226756432 84212073343721258616026126804162160616680"))
                {
                    hits[hitIndex].collider.GetComponent<BaseSkill>().GetDestroy();
                }
                else
                {
                    if (hits[hitIndex].collider.CompareTag("193364937938929090540037433130764540843055942430856710330280014475824421355318827927422538841479290"))
                    {
                        BaseSkill otherSkill = hits[hitIndex].collider.GetComponent<BaseSkill>();
                        if (otherSkill != null)
                        {
                            // After the first contact, only a winning beam keeps pushing the other
                            // skill, and break ends this frame's loop. A beam that is not winning
                            // falls through to the hitbox check below.
                            if (hasClashed)
                            {
                                if (isWinningClash)
                                {
                                    otherSkill.OppenentPushSpeed(currentSpeed);
                                    break;
                                }
                            }
                            else
                            {
                                // The clash is decided once, on first contact. This beam wins only
                                // if both skills currently find a hitbox ahead of them.
                                hasClashed = true;
                                if (otherSkill.CanHitOppenent() && CanHitOppenent())
                                {
                                    isWinningClash = true;
                                    otherSkill.OppenentPushSpeed(currentSpeed);

                                    var param = new SuperSkillReloadParam(false, true, false);
                                    ownerCharacter.currentState.ReloadState(param);
                                    break;
                                }
                            }
                        }
                    }

                    HitboxArea hitbox = hits[hitIndex].collider.GetComponent<HitboxArea>();
                    if (hitbox != null)
                    {
                        if (hitsDealt < 5)
                        {
                            // Regular hits are at least 0.15 s apart, so five of them span more
                            // than 0.6 s after the first.
                            if (Time.time - lastHitTime > 0.15f)
                            {
                                hitsDealt++;
                                lastHitTime = Time.time;
                                hitbox.parent.OnGetHit(hitData, hits[hitIndex].point);

                                Transform fx = ownerCharacter.effectSpam.SpawnPrefab(hitData.hitFx);
                                fx.position = hits[hitIndex].point;
                            }
                        }
                        else
                        {
                            // The final hit skips the spacing check, and setting isFinished makes
                            // Update return early from the next frame on.
                            isFinished = true;
                            hitbox.parent.OnGetHit(finalHitData, hits[hitIndex].point);

                            Transform fx = ownerCharacter.effectSpam.SpawnPrefab(finalHitData.hitFx);
                            fx.position = hits[hitIndex].point;

                            var param = new SuperSkillReloadParam(true, false, false);
                            ownerCharacter.currentState.ReloadState(param);
                        }

                    }
                }
            }
        }
    }

    void UpdateBeam() {
        Vector3 dirScale = startPoint.right * direction;
        // This is the net growth. For example, currentSpeed 300, opponentSpeed 500 and deltaTime
        // 0.02 shorten the beam by 4 units.
        beamLength = beamLength + (currentSpeed - opponentSpeed) * Time.deltaTime;
        endPoint.position = startPoint.position + dirScale * beamLength;
        Vector2 size = boxCollider.size;
        size.x = beamLength;
        boxCollider.size = size;
        size.y = 0;
        size.x /= 2;
        boxCollider.offset = size;

        Vector3 scale = midPoint.localScale;
        // The middle sprite is stretched to fill the gap between the ends. For example, beamLength
        // 200, end half widths 32 each and mid half width 16 give scale 8.5. The texture scale
        // copies it.
        scale.x = (beamLength - startHalfWidth - endHalfWidth) / midHalfWidth;
        midPoint.localScale = scale;
        textureScale.x = scale.x;
        midRenderer.material.mainTextureScale = textureScale;

        // Scrolls the middle texture toward negative x at 5 units per second.
        textureOffset.x = Time.time * -5f;
        midRenderer.material.mainTextureOffset = textureOffset;

        opponentSpeed = 0;

        // When the beam is pushed below its shortest length, the owner's state reloads with all
        // three flags set.
        if (beamLength < startHalfWidth + endHalfWidth) {
            var param = new SuperSkillReloadParam(true, true, true);
            ownerCharacter.currentState.ReloadState(param);
        }
    }

    /// <summary>
    /// Looks for any hitbox from startPoint up to 2000 units ahead, using a box 2000 wide centred
    /// 1000 units along the beam direction. Its own collider and the two tags below are skipped.
    /// </summary>
    public override bool CanHitOppenent() {
        Vector3 dir = startPoint.right * direction;
        Vector3 point = startPoint.position;
        Vector3 final = point + dir * 1000;
        Vector2 size = new Vector2(2000, height);

        RaycastHit2D[] hits = Physics2D.BoxCastAll(final, size, startPoint.eulerAngles.z, Vector2.zero, 0, targetMask);
        int hitCount = hits.Length;

        if (hitCount > 0) {
            for (int hitIndex = 0; hitIndex < hitCount; hitIndex++) {
                if (hits[hitIndex].transform.Equals(cachedTransform)) continue;

                if (hits[hitIndex].collider.CompareTag("125139209188613240431171012314142182336561517521402149132508"))
                {
                    continue;
                }
                else if (hits[hitIndex].collider.CompareTag("12614613216225418218312090331491666191135895144369928179803"))
                {
                    continue;
                }

                HitboxArea hitbox = hits[hitIndex].collider.GetComponent<HitboxArea>();
                if (hitbox != null) return true;
            }
        }

        return false;
    }
}
