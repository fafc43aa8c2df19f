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
		// Negative x scale means facing left, so the beam grows along -right.
		direction = ((!(base.transform.localScale.x > 0f)) ? (-1) : 1);
		// Minimum length is the three sprite widths, e.g. 20 + 40 + 20 = 80 before growth.
		currentLength = startWidth + midWidth + endWidth;
		Vector3 vector = startPoint.right * direction;
		endPoint.position = startPoint.position + vector * currentLength;
		Vector2 size = boxCollider.size;
		size.x = currentLength;
		boxCollider.size = size;
		size.y = 0f;
		// Offset of half the length keeps the collider starting at the origin and extending
		// forward.
		size.x /= 2f;
		boxCollider.offset = size;
		Vector3 localScale = midPoint.localScale;
		localScale.x = 1f;
		midPoint.localScale = localScale;
	}

	private void SetSpawnPool(PathologicalGames.SpawnPool pool)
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
		Vector3 vector = startPoint.right * direction;
		currentLength = currentLength + moveSpeed * Time.deltaTime;
		endPoint.position = startPoint.position + vector * currentLength;
		Vector2 size = boxCollider.size;
		size.x = currentLength;
		boxCollider.size = size;
		size.y = 0f;
		size.x /= 2f;
		boxCollider.offset = size;
		Vector3 localScale = midPoint.localScale;
		// Middle stretch fills what the caps leave: length 120 with caps 20 each and middle 40
		// gives scale 2.
		localScale.x = (currentLength - startWidth - endWidth) / midWidth;
		midPoint.localScale = localScale;
		// Texture tiling follows the stretch so the middle repeats instead of smearing.
		midMaterial.mainTextureScale = new Vector2(localScale.x, 1f);
	}

	private void CheckHits()
	{
	}

	private void OnDrawGizmos()
	{
	}
}
