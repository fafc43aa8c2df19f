using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The afterimage trail of a fast move: while running, copies of the body sprite are left behind
/// in the given colour and fade out. Also sets the sorting order of the fighter's sprites.
/// </summary>
public class GhostEffect : MonoBehaviour
{
	/// <summary>
	/// The fighter's sprites; the body is the first.
	/// </summary>
	public SpriteRenderer[] sprites;
	public float spawnInterval = 0.05f;
	public float ghostLifeTime = 0.25f;
	public int maxGhost = 6;

	private bool isRunning;
	private Color ghostColor;
	private float spawnTime;
	private List<SpriteRenderer> ghosts = new List<SpriteRenderer>();
	private List<float> ghostTimes = new List<float>();

	public void RunGhostFx(Color color)
	{
		isRunning = true;
		ghostColor = color;
		spawnTime = 0f;
	}

	public void StopGhostFx()
	{
		isRunning = false;
	}

	public void SetSprSortingOrder(int order)
	{
		for (int i = 0; i < sprites.Length; i++)
		{
			if (sprites[i] != null)
			{
				sprites[i].sortingOrder = order;
			}
		}
	}

	private void Update()
	{
		if (isRunning)
		{
			spawnTime -= Time.deltaTime;
			if (spawnTime <= 0f)
			{
				spawnTime = spawnInterval;
				spawnGhost();
			}
		}
		for (int i = 0; i < ghosts.Count; i++)
		{
			if (ghosts[i] == null || !ghosts[i].gameObject.activeSelf)
			{
				continue;
			}
			ghostTimes[i] -= Time.deltaTime;
			if (ghostTimes[i] <= 0f)
			{
				ghosts[i].gameObject.SetActive(false);
			}
			else
			{
				Color color = ghosts[i].color;
				color.a = ghostColor.a * ghostTimes[i] / ghostLifeTime;
				ghosts[i].color = color;
			}
		}
	}

	/// <summary>
	/// Leaves a copy of the body where it is now, reusing a faded ghost when there is one.
	/// </summary>
	private void spawnGhost()
	{
		if (sprites.Length == 0 || sprites[0] == null)
		{
			return;
		}
		SpriteRenderer body = sprites[0];
		int index = -1;
		for (int i = 0; i < ghosts.Count; i++)
		{
			if (ghosts[i] != null && !ghosts[i].gameObject.activeSelf)
			{
				index = i;
				break;
			}
		}
		if (index < 0)
		{
			if (ghosts.Count >= maxGhost)
			{
				return;
			}
			GameObject go = new GameObject("Ghost");
			ghosts.Add(go.AddComponent<SpriteRenderer>());
			ghostTimes.Add(0f);
			index = ghosts.Count - 1;
		}
		SpriteRenderer ghost = ghosts[index];
		ghost.gameObject.SetActive(true);
		ghost.sprite = body.sprite;
		ghost.color = ghostColor;
		ghost.sortingOrder = body.sortingOrder - 1;
		Transform bodyTrans = body.transform;
		ghost.transform.position = bodyTrans.position;
		ghost.transform.rotation = bodyTrans.rotation;
		ghost.transform.localScale = bodyTrans.lossyScale;
		ghostTimes[index] = ghostLifeTime;
	}

	private void OnDestroy()
	{
		for (int i = 0; i < ghosts.Count; i++)
		{
			if (ghosts[i] != null)
			{
				Destroy(ghosts[i].gameObject);
			}
		}
	}
}
