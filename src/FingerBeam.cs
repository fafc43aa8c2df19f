/*
 * Draws a beam from startPoint that lengthens every frame. The middle sprite stretches between the
 * start and end sprites, and a BoxCollider2D is kept at the same length. StartSkill caches sprite
 * widths and components on first use; on later reuse it clears the hit list instead. Both paths
 * then reset the beam. Each Update grows the beam first and then box-casts along it for hits.
 */
using System.Collections.Generic;
using UnityEngine;

public class FingerBeam : BaseSkill
{
	public float height;

	public float moveSpeed = 1f;

	public Transform startPoint;

	public Transform midPoint;

	public Transform endPoint;

	private float direction = 1f;

	private float midWidth;

	private float startWidth;

	private float endWidth;

	private Material midMaterial;

	private float currentLength;

	private BoxCollider2D boxCollider;

	private PathologicalGames.SpawnPool spawnPool;

	private List<int> hitIds;

	public override void StartSkill(BaseCharacter _owner)
	{
		base.StartSkill(_owner);
		// hitIds also acts as a first-use flag, so widths and components are read only once per
		// instance.
		if (hitIds == null)
		{
			hitIds = new List<int>();
			midMaterial = midPoint.GetComponent<SpriteRenderer>().material;
			startWidth = startPoint.GetComponent<SpriteRenderer>().sprite.rect.size.x;
			midWidth = midPoint.GetComponent<SpriteRenderer>().sprite.rect.size.x;
			endWidth = endPoint.GetComponent<SpriteRenderer>().sprite.rect.size.x;
			boxCollider = GetComponent<BoxCollider2D>();
		}
		else
		{
			hitIds.Clear();
		}
		ResetBeam();
	}

	private void ResetBeam()
	{
		// A negative x scale means the object is mirrored, so direction becomes -1 and the beam
		// extends the other way.
		direction = ((!(base.transform.localScale.x > 0f)) ? (-1) : 1);
		// The starting length is the sum of the three sprite widths with the middle at scale 1;
		// for example, 10+20+10 gives 40.
		currentLength = startWidth + midWidth + endWidth;
		Vector3 dir = startPoint.right * direction;
		endPoint.position = startPoint.position + dir * currentLength;
		Vector2 size = boxCollider.size;
		size.x = currentLength;
		boxCollider.size = size;
		size.y = 0f;
		// The offset is half the length along x, so the collider spans from the origin to the end
		// instead of being centred on the origin.
		size.x /= 2f;
		boxCollider.offset = size;
		Vector3 localScale = midPoint.localScale;
		localScale.x = 1f;
		midPoint.localScale = localScale;
	}

	private void OnSpawned(PathologicalGames.SpawnPool pool)
	{
		spawnPool = pool;
	}

	private void Update()
	{
		GrowBeam();
		CheckHits();
	}

	private void GrowBeam()
	{
		Vector3 dir = startPoint.right * direction;
		currentLength = currentLength + moveSpeed * Time.deltaTime;
		endPoint.position = startPoint.position + dir * currentLength;
		Vector2 size = boxCollider.size;
		size.x = currentLength;
		boxCollider.size = size;
		size.y = 0f;
		size.x /= 2f;
		boxCollider.offset = size;
		Vector3 localScale = midPoint.localScale;
		// The middle scale fills the gap between the end pieces; for example, length 60 with
		// widths 10, 20 and 10 gives (60-10-10)/20 = 2.
		localScale.x = (currentLength - startWidth - endWidth) / midWidth;
		midPoint.localScale = localScale;
		// The texture scale follows the same stretch factor as the middle sprite's x scale.
		midMaterial.mainTextureScale = new Vector2(localScale.x, 1f);
	}

	/// <summary>
	/// A box of height over the beam from start to end point; each hitbox takes the ULTIMATE_MOVE_0 hit
	/// once per StartSkill.
	/// </summary>
	private void CheckHits()
	{
		Vector3 point = (startPoint.position + endPoint.position) / 2f;
		Vector2 size = new Vector2(Vector3.Distance(startPoint.position, endPoint.position), height);
		// A zero-distance cast tests only the box at its current place, rotated by startPoint's z
		// angle.
		RaycastHit2D[] hits = Physics2D.BoxCastAll(point, size, startPoint.eulerAngles.z, Vector2.zero, 0f, targetMask);
		for (int i = 0; i < hits.Length; i++)
		{
			HitboxArea hitbox = hits[i].collider.GetComponent<HitboxArea>();
			// Skips the beam's own collider, colliders without a HitboxArea, and hitboxes already
			// recorded.
			if (hits[i].transform.Equals(base.transform) || hitbox == null || hitIds.Contains(hitbox.GetInstanceID()))
			{
				continue;
			}
			hitIds.Add(hitbox.GetInstanceID());
			HitData hitData = ownerCharacter.GetHitData(HitDataIndexName.ULTIMATE_MOVE_0);
			hitbox.parent.OnGetHit(hitData, hits[i].point);
			// The effect is placed at the contact point only when the hit data has an effect
			// prefab.
			if (hitData.hitFx != null)
			{
				ownerCharacter.effectSpam.SpawnPrefab(hitData.hitFx).position = hits[i].point;
			}
		}
	}

	private void OnDrawGizmos()
	{
	}
}
