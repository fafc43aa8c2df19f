/*
 * Base class for skill objects; its virtual hooks do nothing unless a subclass overrides them.
 */
using UnityEngine;

public class BaseSkill : MonoBehaviour
{
	public LayerMask targetMask;

	protected BaseCharacter ownerCharacter;

	public virtual bool CanHitOppenent()
	{
		return false;
	}

	public virtual void OwnerPushSpeed(float speed)
	{
	}

	public virtual void StartSkill(BaseCharacter owner_)
	{
		ownerCharacter = owner_;
		// The mask holds this object's own layer bit plus the owner's opMask; for example, layer 8
		// gives bit 256.
		targetMask = 1 << base.gameObject.layer;
		targetMask |= ownerCharacter.opMask;
	}

	public virtual void OppenentPushSpeed(float speed)
	{
	}

	public virtual void GetDestroy()
	{
	}
}
