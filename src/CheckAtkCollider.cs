/*
 * Once per enable, an attack box checks each frame for overlap with any collider on opMask and
 * reports the first contact point to the parent BaseCharacter.
 */
using UnityEngine;

public class CheckAtkCollider : MonoBehaviour
{
    private BaseCharacter ownerCharacter;

    private BoxCollider2D attackCollider;

    private Transform cachedTransform;

    private bool hasHit;

    public LayerMask opMask = 0;

    void Awake()
    {
        ownerCharacter = GetComponentInParent<BaseCharacter>();
        attackCollider = GetComponent<BoxCollider2D>();
        cachedTransform = transform;
    }

    private void OnEnable()
    {
        // Clearing the flag on each enable lets a reused attack object hit once per activation.
        hasHit = false;
    }

    void Update()
    {
        BOXCAST();
    }

    private void BOXCAST()
    {
        if (!hasHit)
        {

            // A zero direction and distance make this an overlap test at the current position and
            // rotation.
            RaycastHit2D hit = Physics2D.BoxCast(cachedTransform.position, attackCollider.size, cachedTransform.eulerAngles.z, Vector2.zero, 0, opMask);
            if (hit.collider != null)
            {
                ownerCharacter.hitOpponent(hit.point);
                hasHit = true;
            }
        }
    }
}
