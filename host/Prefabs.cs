using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// Stands in for the battle's Unity prefab files and their art (Resources assets): the player's and
/// the computer's fighter shells, the map, the projectiles and the effects, registered under the
/// keys the code loads (hidden strings used as they are) or that the fighter data names. Art is
/// one blank 64x64 picture and one silent clip.
/// </summary>
public static class Prefabs
{
	/// <summary>
	/// The body hitbox layers (each fighter's opMask names the other's) and the layer of all
	/// projectiles and beams, which meet each other there.
	/// </summary>
	public const int PlayerBodyLayer = 8;
	public const int NpcBodyLayer = 9;
	public const int SkillLayer = 10;

	// Keys InGameManager loads.
	const string PlayerKey = "49,39,89,71,68,183,131,190,154,212,117,33,195,92,88,8,195,170,223,208,36,45,25,2,210,31,174,29,14,100,8,182,143,167,63,70,196,182,164,81,228,164,147,17,58,58,164,55,218,60,207,102,34,41,67,230,58,60,174,161,133,99,202,215,176,217,92,207,204,47,216,55,212,157,143,222,203,39,105,96,154,216,60,117,50,167,1,102,31,173,95,222,159,50,209,237,12,30,148,71,169,196,69,55,254,231,77,212,109,170,59,231,173,44,168,146,212,201,17,154,90,149,2,160,192,85,210,127";
	const string NpcKey = "28,138,254,111,155,28,211,201,221,95,249,199,45,247,48,153,37,84,107,228,69,152,134,178,153,198,161,6,12,170,4,135,166,181,250,217,32,33,169,53,181,194,76,200,137,120,223,235,94,237,118,2,1,205,201,28,67,172,220,116,38,46,251,126,93,211,57,136,250,228,242,176,61,63,5,144,11,2,212,13,117,5,154,145,248,84,39,175,165,73,6,9,173,110,148,37,104,227,116,140,122,3,196,140,163,89,40,66,250,185,126,164,140,17,21,241,197,15,131,71,206,207,106,143,107,232,219,209";
	// The map path takes the record's prefab name, but has no place for it: one map for every record.
	const string MapKey = "42,95,178,61,188,187,148,72,73,187,174,73,114,48,193,66,221,128,103,160,148,20,8,6,244,8,192,100,165,39,251,78,79,108,199,47,153,116,129,183,99,213,179,104,203,68,78,187,79,143,171,99,19,87,194,76,239,22,5,12,26,46,163,165,236,123,158,67,46,16,124,21,171,99,199,40,238,52,235,167,192,83,23,115,181,112,25,103,53,253,166,220,180,23,45,72,24,175,246,122,175,130,22,56,213,206,177,216,36,54,204,52,205,99,78,193,59,66,48,248,227,139,93,105,178,75,69,39";

	// Child names PlayerControl finds (NpcControl reuses them).
	const string PivotName = "76,138,252,114,169,122,46,58,43,35,223,54,138,215,191,124,227,161,240,65,75,159,117,163,190,245,208,21,75,149,201,5,122,232,14,103,56,142,242,36,158,20,53,211,83,254,70,53,201,221,93,53,149,15,106,110,127,147,41,83,97,192,172,235,184,112,2,207,27,165,77,196,203,254,89,252,143,137,39,225,187,254,51,58,2,19,227,16,33,30,144,164,79,198,94,156,173,20,137,241,79,141,143,226,147,98,56,200,109,174,203,143,148,125,111,45,54,23,79,54,109,222,24,204,40,50,30,161";
	const string SmallChildName = "39,132,155,120,84,205,224,97,183,196,65,195,114,221,153,150,156,151,243,43,147,181,44,116,99,31,200,162,115,191,59,251,170,24,156,211,41,238,57,148,55,91,56,3,67,170,167,226,207,45,37,88,28,201,68,212,71,181,4,157,252,189,14,241,234,16,24,233,235,221,218,42,16,206,36,203,242,83,1,65,25,252,190,244,113,188,97,175,23,116,254,230,227,245,114,16,207,246,154,240,153,184,198,75,88,16,35,82,183,179,215,162,60,158,130,248,114,114,163,2,134,58,87,213,72,207,247,96";
	const string BodyName = "96,27,221,54,87,226,74,189,232,131,82,176,182,70,91,97,161,172,234,13,26,171,62,234,81,113,67,96,96,33,177,82,218,132,59,70,26,136,206,233,217,255,165,228,7,31,57,10,151,87,48,136,145,48,94,13,46,44,249,146,6,126,89,49,30,182,165,78,135,239,26,41,137,41,197,182,131,32,212,104,88,11,19,173,28,23,191,139,248,118,38,200,102,147,69,181,217,64,52,51,207,140,203,207,19,203,190,5,35,122,182,4,132,96,4,164,23,82,167,125,50,52,188,144,75,13,173,86";
	/// <summary>The attack hitbox, switched by the attack animations' keys.</summary>
	public const string AtkColliderName = "AtkCollider";

	// Tags: the map the camera (and the fighters' moves) find, the AI's tuning, and the skills'.
	const string MapTag = "54,26,117,233,14,98,116,209,61,15,205,135,38,118,242,148,219,40,103,188,179,197,190,68,197,182,253,33,17,232,104,9,186,195,236,226,80,60,209,230,121,45,253,212,137,126,80,153,217,35,35,203,148,37,95,76,48,189,175,12,162,193,197,49,107,179,111,72,14,118,102,118,95,147,90,129,173,63,65,54,118,13,243,12,67,46,198,102,111,42,181,152,16,7,7,160,54,30,180,125,236,229,170,191,104,219,170,253,22,7,161,165,73,25,149,123,59,86,28,240,7,38,189,42,42,158,184,240";
	const string AITag = "95,105,255,198,214,181,22,213,211,91,168,30,30,45,64,84,212,25,177,229,13,16,183,11,166,12,131,48,252,36,50,28,42,203,71,19,113,141,189,227,73,49,230,229,218,124,19,173,97,30,68,31,139,50,84,236,58,184,40,51,174,64,252,16,116,158,205,139,204,161,39,13,8,148,138,14,71,4,53,77,166,244,112,172,13,163,91,76,185,132,204,126,66,126,160,162,246,231,71,178,145,206,24,175,217,150,199,210,117,129,142,235,22,168,237,23,61,115,124,114,104,172,150,188,232,206,67,158";
	// KiBlast: ki blasts cancel each other.
	const string KiBlastTag = "777638164098313517005910125224320785360541879965764406635067191483993491925294061303329185903730201";
	// CounterKi: counter blasts cancel each other.
	const string CounterKiTag = "130,177,226,33,245,52,141,147,164,164,128,26,240,148,226,173,189,142,2,123,56,249,226,255,79,160,231,208,173,254,197,29,137,173,66,156,246,176,153,199,202,11,132,198,133,224,152,92,77,180,129,158,49,229,129,174,168,119,147,58,201,223,63,101,142,106,210,210,83,184,120,3,149,79,225,151,248,35,161,214,55,137,77,139,199,51,152,108,28,20,62,30,108,92,169,90,184,241,146,128,84,134,212,129,196,32,219,175,221,177,30,74,87,71,3,219,190,110,107,45,99,176,236,221,8,106,107,206";
	// Kameha: the beams that clash.
	const string BeamTag = "193364937938929090540037433130764540843055942430856710330280014475824421355318827927422538841479290";

	static Sprite blank;

	public static void Register()
	{
		blank = MenuKit.NewSprite();
		EngineHost.RegisterAsset("Sprites/Blank", blank);
		EngineHost.RegisterAsset("Sounds/Blank", MenuKit.NewClip("silent"));

		foreach (string name in new[] { "HitFx", "HitHardFx", "KiHitFx", "KiBlastFx", "CounterFx", "UltimatePrepareFx",
			"UltimateAuraFx", "MoveFx", "SmokeFx", "JumpFx", "BlockFx", "GroundSmashFx" }) {
			EngineHost.RegisterAsset("Prefabs/" + name, Effect(name));
		}
		EngineHost.RegisterAsset("Prefabs/KiBlast", Projectile<KiBlast>("KiBlast", KiBlastTag));
		EngineHost.RegisterAsset("Prefabs/CounterKi", Projectile<CounterKi>("CounterKi", CounterKiTag));
		EngineHost.RegisterAsset("Prefabs/Kameha", Kameha());
		EngineHost.RegisterAsset("Prefabs/FingerBeam", FingerBeam());
		EngineHost.RegisterAsset(MapKey, Map());
		EngineHost.RegisterAsset(PlayerKey, Fighter(false));
		EngineHost.RegisterAsset(NpcKey, Fighter(true));
	}

	/// <summary>A child made under a prefab object before its components, so it is prefab-side too.</summary>
	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
	}

	static SpriteRenderer Picture(GameObject go)
	{
		SpriteRenderer renderer = go.AddComponent<SpriteRenderer>();
		renderer.sprite = blank;
		return renderer;
	}

	static GameObject Effect(string name)
	{
		GameObject go = EngineHost.CreatePrefab(name);
		Picture(go);
		return go;
	}

	/// <summary>
	/// A ki blast or counter blast. Its collider trails behind its centre, so the blast's own ray
	/// (cast forward from the centre) never starts inside it, while blasts flying at each other meet.
	/// </summary>
	static GameObject Projectile<T>(string name, string tag) where T : BaseSkill
	{
		GameObject go = EngineHost.CreatePrefab(name);
		go.layer = SkillLayer;
		go.tag = tag;
		go.AddComponent<T>();
		BoxCollider2D collider = go.AddComponent<BoxCollider2D>();
		collider.size = new Vector2(8f, 8f);
		collider.offset = new Vector2(-12f, 0f);
		Picture(go);
		return go;
	}

	/// <summary>Start cap, stretched middle and end cap of a beam, and its collider on the root.</summary>
	static GameObject Beam(string name, out Transform start, out Transform mid, out Transform end)
	{
		GameObject go = EngineHost.CreatePrefab(name);
		go.layer = SkillLayer;
		go.tag = BeamTag;
		GameObject startGo = Child(go, "Start");
		Picture(startGo);
		GameObject midGo = Child(go, "Mid");
		Picture(midGo);
		GameObject endGo = Child(go, "End");
		Picture(endGo);
		go.AddComponent<BoxCollider2D>().size = new Vector2(64f, 30f);
		start = startGo.transform;
		mid = midGo.transform;
		end = endGo.transform;
		return go;
	}

	static GameObject Kameha()
	{
		Transform start, mid, end;
		GameObject go = Beam("Kameha", out start, out mid, out end);
		Kameha beam = go.AddComponent<Kameha>();
		beam.startPoint = start;
		beam.midPoint = mid;
		beam.endPoint = end;
		beam.height = 30f;
		beam.moveSpeed = 300f;
		return go;
	}

	static GameObject FingerBeam()
	{
		Transform start, mid, end;
		GameObject go = Beam("FingerBeam", out start, out mid, out end);
		FingerBeam beam = go.AddComponent<FingerBeam>();
		beam.startPoint = start;
		beam.midPoint = mid;
		beam.endPoint = end;
		beam.height = 20f;
		beam.moveSpeed = 400f;
		return go;
	}

	/// <summary>
	/// The arena: its bounds and spawn points on the object the camera's tag finds, and the AI's
	/// rates and distances on a child with the AI's tag.
	/// </summary>
	static GameObject Map()
	{
		GameObject go = EngineHost.CreatePrefab("Map");
		go.tag = MapTag;
		GameObject p1 = Child(go, "P1Spawn");
		p1.transform.localPosition = new Vector3(-100f, 0f, 0f);
		GameObject p2 = Child(go, "P2Spawn");
		p2.transform.localPosition = new Vector3(100f, 0f, 0f);
		GameObject aiGo = Child(go, "AITuning");
		aiGo.tag = AITag;
		Picture(Child(go, "Background"));

		MapInfo map = go.AddComponent<MapInfo>();
		map.left = -400f;
		map.right = 400f;
		map.sky = 300f;
		map.ground = 0f;
		map.p1SpawmPoint = p1.transform;
		map.p2SpawmPoint = p2.transform;

		MapInfo ai = aiGo.AddComponent<MapInfo>();
		ai.defend_rate = 40;
		ai.dash_counter_rate = 30;
		ai.counter_atk_rate = 40;
		ai.counter_strong_atk_rate = 30;
		ai.counter_counter_rate = 30;
		ai.counter_block_rate = 30;
		ai.block_counter_rate = 40;
		ai.melee_rate = 60;
		ai.atk_combo_rate = 60;
		ai.atk_strong_rate = 25;
		ai.stop_atk_rate = 10;
		ai.dash_atk_counter_rate = 40;
		ai.dash_atk_strong_rate = 50;
		ai.dash_atk_combo_rate = 40;
		ai.normal_skill_rate = 40;
		ai.super_skill_rate = 30;
		ai.charge_rate = 30;
		ai.transorm_rate = 30;
		ai.melee_range = 60f;
		ai.defend_move_range = 150f;
		ai.strong_atk_range = 160f;
		ai.action_delay = 0.3f;
		return go;
	}

	/// <summary>
	/// A fighter shell: the fighter's components on the root; under the pivot the children the code
	/// finds by name, the attack hitbox (off until an attack animation switches it on) and the body
	/// hitbox on this fighter's layer; the auras; and, for the computer, its AI.
	/// </summary>
	static GameObject Fighter(bool isNpc)
	{
		GameObject go = EngineHost.CreatePrefab(isNpc ? "NpcFighter" : "PlayerFighter");
		GameObject pivot = Child(go, PivotName);
		GameObject small = Child(pivot, SmallChildName);
		GameObject body = Child(pivot, BodyName);
		GameObject atk = Child(pivot, AtkColliderName);
		atk.transform.localPosition = new Vector3(16f, 0f, 0f);
		atk.SetActive(false);
		GameObject hitbox = Child(pivot, "Hitbox");
		hitbox.layer = isNpc ? NpcBodyLayer : PlayerBodyLayer;
		GameObject aura = Child(go, "Aura");
		GameObject auraTransform = Child(go, "AuraTransform");
		GameObject superAura = Child(go, "SuperAura");
		GameObject aiGo = isNpc ? Child(go, "AI") : null;

		int opMask = 1 << (isNpc ? PlayerBodyLayer : NpcBodyLayer);
		BaseCharacter fighter = isNpc ? (BaseCharacter)go.AddComponent<NpcControl>() : go.AddComponent<PlayerControl>();
		fighter.opMask = opMask;
		go.AddComponent<Animator>();
		go.AddComponent<AudioHandle>();
		FighterMoveController2D moveController = go.AddComponent<FighterMoveController2D>();
		moveController.dashDistance = 50f;
		FighterEffectSpam effectSpam = go.AddComponent<FighterEffectSpam>();
		effectSpam.moveFx = Load("Prefabs/MoveFx");
		effectSpam.smokeFx = Load("Prefabs/SmokeFx");
		effectSpam.jumpFx = Load("Prefabs/JumpFx");
		effectSpam.blockFx = Load("Prefabs/BlockFx");
		effectSpam.groundSmashFx = Load("Prefabs/GroundSmashFx");
		effectSpam.aura = Picture(aura);
		effectSpam.auraTransform = Picture(auraTransform);
		effectSpam.superAura = superAura;
		Picture(superAura);

		SpriteRenderer bodySprite = Picture(body);
		bodySprite.sortingOrder = 1;
		SpriteRenderer smallSprite = Picture(small);
		GhostEffect ghost = body.AddComponent<GhostEffect>();
		ghost.sprites = new[] { bodySprite, smallSprite };

		CheckAtkCollider check = atk.AddComponent<CheckAtkCollider>();
		check.opMask = opMask;
		atk.AddComponent<BoxCollider2D>().size = new Vector2(48f, 48f);

		hitbox.AddComponent<BoxCollider2D>().size = new Vector2(24f, 48f);
		hitbox.AddComponent<HitboxArea>().parent = fighter;

		if (isNpc) {
			aiGo.AddComponent<AIControl>();
		}
		return go;
	}

	static Transform Load(string key)
	{
		return ((GameObject)Resources.Load(key)).transform;
	}
}
