using UnityEngine;

/// <summary>
/// Moves a fighter by the offsets its states ask for and keeps it inside the map: between left and
/// right, under the sky and on or above the ground. The flags describe the last move.
/// </summary>
public class FighterMoveController2D : MonoBehaviour
{
	/// <summary>
	/// How far from the opponent a dash lands.
	/// </summary>
	public float dashDistance = 50f;

	private Transform _trans;
	private MapInfo _mapInfo;
	private Vector2 _velocity = Vector2.zero;

	private int _moveFrame = -1;
	private bool _becameGrounded;
	// The last move went down onto the ground: a landing, also for a fighter pushed down while standing.
	private bool _landed;
	private bool _hitWall;
	private bool _hitSky;

	public Vector2 velocity { get { return _velocity; } }

	public bool isGrounded
	{
		get
		{
			if (!CheckMap())
			{
				return true;
			}
			return _trans.position.y <= _mapInfo.ground + 0.01f;
		}
	}

	/// <summary>
	/// Each tells once what the move of this or the last frame met: a knocked-back state reads them before it moves, so it
	/// sees its previous move, and a state that stops moving once grounded sees the landing once.
	/// </summary>
	public bool becameGroundedThisFrame { get { return Take(ref _becameGrounded); } }
	public bool hitWall { get { return Take(ref _hitWall); } }
	public bool hitSky { get { return Take(ref _hitSky); } }

	private bool Take(ref bool flag)
	{
		bool value = flag && _moveFrame >= Time.frameCount - 1;
		flag = false;
		return value;
	}

	private void Awake()
	{
		_trans = base.transform;
	}

	private bool CheckMap()
	{
		if (_trans == null)
		{
			_trans = base.transform;
		}
		if (_mapInfo == null)
		{
			// The map's bounds hang on the object the camera finds by the same tag.
			GameObject map = GameObject.FindGameObjectWithTag(Obfuscator.DecryptReferenceType.DecryptStringFromBytesReferenceMethod("54,26,117,233,14,98,116,209,61,15,205,135,38,118,242,148,219,40,103,188,179,197,190,68,197,182,253,33,17,232,104,9,186,195,236,226,80,60,209,230,121,45,253,212,137,126,80,153,217,35,35,203,148,37,95,76,48,189,175,12,162,193,197,49,107,179,111,72,14,118,102,118,95,147,90,129,173,63,65,54,118,13,243,12,67,46,198,102,111,42,181,152,16,7,7,160,54,30,180,125,236,229,170,191,104,219,170,253,22,7,161,165,73,25,149,123,59,86,28,240,7,38,189,42,42,158,184,240", true));
			if (map != null)
			{
				_mapInfo = map.GetComponent<MapInfo>();
			}
		}
		return _mapInfo != null;
	}

	/// <summary>
	/// Moves by deltaMovement, stopped by the map's walls, sky and ground; velocity is what was
	/// actually moved, per second.
	/// </summary>
	public void move(Vector2 deltaMovement)
	{
		bool wasGrounded = _landed && _moveFrame >= Time.frameCount - 1;
		Vector3 position = _trans.position;
		Vector3 target = position + new Vector3(deltaMovement.x, deltaMovement.y, 0f);
		_hitWall = false;
		_hitSky = false;
		if (CheckMap())
		{
			if (target.x < _mapInfo.left)
			{
				target.x = _mapInfo.left;
				_hitWall = deltaMovement.x < 0f;
			}
			else if (target.x > _mapInfo.right)
			{
				target.x = _mapInfo.right;
				_hitWall = deltaMovement.x > 0f;
			}
			if (target.y > _mapInfo.sky)
			{
				target.y = _mapInfo.sky;
				_hitSky = deltaMovement.y > 0f;
			}
			else if (target.y < _mapInfo.ground)
			{
				target.y = _mapInfo.ground;
			}
		}
		_trans.position = target;
		if (Time.deltaTime > 0f)
		{
			_velocity = (target - position) / Time.deltaTime;
		}
		_landed = deltaMovement.y < 0f && isGrounded;
		_becameGrounded = !wasGrounded && _landed;
		_moveFrame = Time.frameCount;
	}

	/// <summary>
	/// The lunge of an attack: the same bounds, and it keeps the velocity of the last free move.
	/// </summary>
	public void moveATK(Vector2 deltaMovement)
	{
		Vector2 keep = _velocity;
		move(deltaMovement);
		_velocity = keep;
	}

	/// <summary>
	/// The offset from the opponent's position where a dash lands: behind it; when behind would
	/// leave the map, below it if it is that high off the ground, else above it if the sky allows,
	/// else on the near side.
	/// </summary>
	public Vector2 CalDashPosition(Vector2 opponentPosition)
	{
		if (_trans == null)
		{
			_trans = base.transform;
		}
		float side = (_trans.position.x < opponentPosition.x) ? 1f : -1f;
		Vector2 offset = new Vector2(side * dashDistance, 0f);
		bool behindInside = true;
		bool belowInside = true;
		bool aboveInside = true;
		if (CheckMap())
		{
			float x = opponentPosition.x + offset.x;
			behindInside = x >= _mapInfo.left && x <= _mapInfo.right;
			belowInside = opponentPosition.y - dashDistance >= _mapInfo.ground;
			aboveInside = opponentPosition.y + dashDistance <= _mapInfo.sky;
		}
		if (!behindInside)
		{
			offset = belowInside ? new Vector2(0f, -dashDistance) : aboveInside ? new Vector2(0f, dashDistance) : new Vector2(-side * dashDistance, 0f);
		}
		return offset;
	}
}
