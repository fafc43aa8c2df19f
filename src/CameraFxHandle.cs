/*
 * Keeps an orthographic camera framing two tracked transforms each frame, clamped inside map
 * bounds, and passes shake requests to a child CameraShake. SetP must run first: it caches the
 * camera, map bounds and targets, and only then lets Update call UpdatePos. ShowP1 or ShowP2 makes
 * the framing follow a single target until ResetShow.
 */
using DG.Tweening;
using UnityEngine;

public class CameraFxHandle : SingletonMono<CameraFxHandle>
{
	Camera _camera;

	CameraShake cameraShake;

	Transform p1;

	Transform p2;

	UnityEngine.Transform _transform;

	private float maxOrthographicSize = 180f;

	/// <summary>
	/// Vertical counterpart of maxOrthographicSize, scaled by the screen aspect in SetP.
	/// </summary>
	private float maxOrthographicSizeH;

	private MapInfo mapInfo;

	private Vector3 targetPos = Vector3.zero;

	private float minOrthographicSize = 130f;

	private bool isUpdate = false;

	private bool isForceP1 = false;

	private bool isForceP2 = false;

	public void ShowP1()
	{
		isForceP1 = true;
		isForceP2 = false;
	}

	public void ShowP2()
	{
		isForceP1 = false;
		isForceP2 = true;
	}

	public void ResetShow()
	{
		isForceP1 = false;
		isForceP2 = false;
	}

	private void UpdatePos()
	{
		Vector3 p1Pos = p1.position;
		Vector3 p2Pos = p2.position;
		// Forcing one target copies its position onto the other, so the midpoint becomes that
		// target and both gaps are zero.
		if (isForceP1)
		{
			p2Pos = p1Pos;
		}
		else if (isForceP2)
		{
			p1Pos = p2Pos;
		}
		float gapY = Mathf.Abs(p1Pos.y - p2Pos.y);
		float gapX = Mathf.Abs(p1Pos.x - p2Pos.x);
		// On a 1920x1080 screen, maxOrthographicSizeH is 180*1080/1920 = 101.25, so a vertical gap
		// above that raises the zoom target to 175.
		if (gapY > maxOrthographicSizeH || gapX > maxOrthographicSize)
		{
			minOrthographicSize = 175f;
		}
		else
		{
			minOrthographicSize = 130f;
		}
		float viewHeight = _camera.orthographicSize * 2f;
		float viewWidth = viewHeight * Screen.width / Screen.height;
		Vector3 center = (p1Pos + p2Pos) / 2f;
		// When p2 lies beyond half the view from the camera, the centre is pinned near p1's side
		// with a 5-unit margin instead of using the midpoint.
		if (Mathf.Abs(p2Pos.x - _transform.position.x) > viewWidth / 2f)
		{
			if (p1Pos.x > p2Pos.x)
			{
				center.x = p1Pos.x - viewWidth / 2f + 5f;
			}
			else
			{
				center.x = p1Pos.x + viewWidth / 2f - 5f;
			}
		}
		if (Mathf.Abs(p2Pos.y - _transform.position.y) > viewHeight / 2f)
		{
			if (p1Pos.y > p2Pos.y)
			{
				center.y = p1Pos.y - viewHeight / 2f + 20f;
			}
			else
			{
				center.y = p1Pos.y + viewHeight / 2f - 20f;
			}
		}
		// Four clamps shift the centre so the view edges stay within ground-60, sky+20, left-20
		// and right+20; later clamps override earlier ones when both apply.
		float overflow = center.y - viewHeight / 2f - (mapInfo.ground - 60f);
		if (overflow < 0f)
		{
			center.y -= overflow;
		}
		overflow = center.y + viewHeight / 2f - (mapInfo.sky + 20f);
		if (overflow > 0f)
		{
			center.y -= overflow;
		}
		overflow = center.x - viewWidth / 2f - (mapInfo.left - 20f);
		if (overflow < 0f)
		{
			center.x -= overflow;
		}
		overflow = center.x + viewWidth / 2f - (mapInfo.right + 20f);
		if (overflow > 0f)
		{
			center.x -= overflow;
		}
		center.z = -30f;
		targetPos = center;
		// Zoom eases toward the target size by a fraction each frame, while position moves at most
		// 10 units per frame.
		_camera.orthographicSize = Mathf.Lerp(_camera.orthographicSize, minOrthographicSize, Time.deltaTime * 7f);
		_transform.position = Vector3.MoveTowards(_transform.position, targetPos, 10f);
	}

	public void ShakeShort()
	{
		cameraShake.ShakeShort();
	}

	private void Update()
	{
		if (isUpdate)
		{
			UpdatePos();
		}
	}

	public void ShakeNormal()
	{
		cameraShake.Shake();
	}

	public void SetP(Transform p1_, Transform p2_)
	{
		mapInfo = GameObject.FindGameObjectWithTag(Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod("54,26,117,233,14,98,116,209,61,15,205,135,38,118,242,148,219,40,103,188,179,197,190,68,197,182,253,33,17,232,104,9,186,195,236,226,80,60,209,230,121,45,253,212,137,126,80,153,217,35,35,203,148,37,95,76,48,189,175,12,162,193,197,49,107,179,111,72,14,118,102,118,95,147,90,129,173,63,65,54,118,13,243,12,67,46,198,102,111,42,181,152,16,7,7,160,54,30,180,125,236,229,170,191,104,219,170,253,22,7,161,165,73,25,149,123,59,86,28,240,7,38,189,42,42,158,184,240", true)).GetComponent<MapInfo>();
		_transform = base.transform;
		targetPos = base.transform.position;
		minOrthographicSize = 130f;
		_camera = Camera.main;
		cameraShake = base.GetComponentInChildren(typeof(CameraShake)) as CameraShake;
		// Computed once here from the screen size at the time of the call.
		maxOrthographicSizeH = maxOrthographicSize * Screen.height / Screen.width;
		p1 = p1_;
		p2 = p2_;
		isForceP1 = false;
		isForceP2 = false;
		isUpdate = true;
	}
}
