/*
 * Play-mode tests of combat and enemy behaviour in Factory Core: damage from hazards and shots,
 * reflection and ownership, hit feedback, death, drops and dependants, AI movement and targeting,
 * the camera, and small timed components. Level resets the world, loads Factory Core and moves the
 * players onto layer 8 so that masks built from the constants below match them. The helpers
 * assemble bodies, foes, hazards and shots from bare GameObjects. Tests advance time with Host.Run
 * or Host.Frame and assert on health, positions and PlayerPrefs; expected numbers follow from the
 * players' 10 health, a foe's default 20 and 5 damage per hit unless set.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class FightTests
{
	// Layers: 0 ground, 8 player, 9 shots, 10 enemies.
	const int G = 1, P = 1 << 8, S = 1 << 9, E = 1 << 10;

	// Factory Core with one or two players on the player layer; returns player 1.
	static GameObject Level(bool two = false)
	{
		World.Fresh();
		if (two)
			PlayerPrefs.SetInt("Playercount", 2);
		Host.LoadLevel("Factory Core");
		Host.Frame();
		var ps = GameObject.Find("Playerspawn").GetComponent<PlayerSpawn>();
		foreach (var p in new[] { ps.Player, ps.Player2 })
			if (p)
				p.layer = 8;
		return ps.Player;
	}

	/// <summary>
	/// Planar distance; z is ignored.
	/// </summary>
	static float Dist(Vector3 a, Vector3 b) => (float)Math.Sqrt((a.x - b.x) * (a.x - b.x) + (a.y - b.y) * (a.y - b.y));

	static int Hp(GameObject p) => p.GetComponent<Player>().Health;

	static GameObject Go(string name, float x, float y, int layer = 0, string tag = "Untagged")
	{
		var go = new GameObject(name) { layer = layer, tag = tag };
		go.transform.position = new Vector2(x, y);
		return go;
	}

	static GameObject Kid(GameObject go, string name, float x, float y)
	{
		var k = Go(name, 0, 0);
		k.transform.parent = go.transform;
		// Placed relative to the parent, so Kid(go, "Feet", 0, -0.55f) sits just under the body.
		k.transform.localPosition = new Vector2(x, y);
		return k;
	}

	/// <summary>
	/// A template for spawning; its clones are found as name + "(Clone)".
	/// </summary>
	static GameObject Prefab(string name) => Host.Prefab(new GameObject(name));

	// An enemy-layer body with a 1x1 box; returns its rendered "Sprite" child.
	static Transform Body(float x, float y, string tag = "Untagged")
	{
		var go = Go("Body", x, y, 10, tag);
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<BoxCollider2D>();
		var s = Kid(go, "Sprite", 0, 0);
		s.AddComponent<SpriteRenderer>();
		s.AddComponent<Animator>();
		// The body is the sprite's parent, which On<T> relies on.
		return s.transform;
	}

	static T On<T>(Transform sprite) where T : Component => sprite.parent.gameObject.AddComponent<T>();

	static Enemy Foe(float x, float y, int health = 20)
	{
		var s = Body(x, y, "Enemy");
		var e = On<Enemy>(s);
		e.Sprite = s;
		e.Health = health;
		return e;
	}

	static Dangerous Hazard(float x, float y, int mask, float range) => Levels.Hazard("Hazard", new Vector2(x, y), mask, range);

	// A shot flying dir (Projectile's 0..7), hitting mask, with a small trigger on the shot layer.
	static GameObject Shot(float x, float y, int dir, int mask, GameObject fx = null)
	{
		var go = Go("Shot", x, y, 9);
		go.AddComponent<Rigidbody2D>().gravityScale = 0;
		var c = go.AddComponent<CircleCollider2D>();
		c.radius = 0.1f;
		c.isTrigger = true;
		go.AddComponent<Projectile>().MoveDir = dir;
		var d = go.AddComponent<Dangerous>();
		// Hits are checked from the shot's own position against the given mask.
		d.HitDetectPos = go.transform;
		d.WhatIsHittable = mask;
		d.DestroyEffect = fx;
		return go;
	}

	[Fact]
	public void SpikesHurtThePlayerWalkingThroughThemOnce()
	{
		var p = Level();
		// Spikes at x 2 that stay after a hit; walking right for 1.5 s takes the player past x 3
		// and costs a single 5, leaving 10 - 5 = 5.
		var d = Hazard(2, 0, P, 0.3f);
		d.DestroyOnImpactWithTargets = d.DestroyOnImpactWithAnything = false;
		Host.SetAxis("Horizontal1", 1);
		Host.Run(1.5f);
		Assert.True(p.transform.position.x > 3);
		Assert.Equal(5, Hp(p));
	}

	[Fact]
	public void PlayersShotTurnedByAFoesReflectorBecomesTheFoesAndHitsThePlayerDouble()
	{
		var p = Level();
		var foe = Foe(6, 0);
		var shield = Hazard(3, 0, G, 0.3f);
		shield.Reflective = true;
		shield.DestroyOnImpactWithTargets = shield.DestroyOnImpactWithAnything = false;
		// Makes the foe the shield's owner, so shots it turns count as the foe's.
		shield.SendMessage("IOwnYou", foe.transform);
		World.Press("Fire1");
		var shot = GameObject.Find("Shot(Clone)");
		Host.Run(1.3f);
		// The turned shot is gone after 1.3 s and the foe's 20 is untouched.
		Assert.False(shot);
		Assert.Equal(20, foe.Health);
		// No longer the player's: it hits him with its 5, doubled.
		Assert.Equal(0, Hp(p));
	}

	[Fact]
	public void PlayerShotsAndTheirBlastSpareThePlayerAndCoresPassOnTriple()
	{
		var p = Level(true);
		var p2 = GameObject.Find("Playerspawn").GetComponent<PlayerSpawn>().Player2;
		var foe = Foe(1.5f, 0, 40);
		var foe2 = Foe(1.5f, 0, 40);
		// A blast hitting both players and enemies with damage 3, used as the shot's destroy
		// effect.
		var blast = Hazard(0, 0, P | E, 2);
		blast.Damage = 3;
		Shot(-1, 0, 0, P | E, Host.Prefab(blast.gameObject)).BroadcastMessage("IOwnYou", p.transform);
		Host.Run(0.5f);
		// The shot's 5 and its one blast's 3, though it hit two foes at once.
		Assert.Equal(32, foe.Health);
		Assert.Equal(32, foe2.Health);
		// Both players keep all 10 even though the shot's and the blast's masks include P, because
		// player 1 owns the shot.
		Assert.Equal(10, Hp(p));
		Assert.Equal(10, Hp(p2));

		var core = Go("Core", 3, 3, 10, "PlayerCore");
		core.AddComponent<BoxCollider2D>();
		core.AddComponent<Dependant>().theObject = foe.transform;
		// The shot flies right from x 1 into the PlayerCore at x 3, whose Dependant points at foe:
		// 32 - 15 = 17, three times the shot's 5, and the core survives.
		Shot(1, 3, 0, E).BroadcastMessage("IOwnYou", p.transform);
		Host.Run(0.5f);
		Assert.Equal(17, foe.Health);
		Assert.True(core);
	}

	[Fact]
	public void HazardsSwitchOnAndOffAfterTheirDelaysAndCheckBetweenFrames()
	{
		Level();
		var a = Foe(-6, 0);
		// Disabled at first and enabled after one second, over foe a.
		var late = Hazard(-6, 0, E, 0.5f);
		late.Disabled = true;
		late.EnableDelay = 1;
		var b = Foe(6, 0);
		// Active at first and disabled after one second.
		Hazard(-3, 0, E, 0.5f).DisableDelay = 1;
		Host.Run(0.5f);
		Assert.Equal(20, a.Health);
		b.transform.position = new Vector2(-3, 0);
		Host.Run(0.1f);
		// b, moved under the second hazard at 0.5 s, is hit before it turns off: 20 - 5 = 15.
		Assert.Equal(15, b.Health);
		Host.Run(0.6f);
		// By 1.2 s the late hazard has turned on and hit a once.
		Assert.Equal(15, a.Health);

		// A thin foe midway between two frames' places of a fast hazard.
		var thin = Foe(1, 3);
		thin.GetComponent<Rigidbody2D>().gravityScale = 0;
		thin.GetComponent<BoxCollider2D>().size = new Vector2(0.1f, 1);
		var fast = Hazard(-1, 3, E, 0.1f);
		Host.Run(0.1f);
		// One frame moves the hazard from x -1 to 3, past the thin foe at x 1, and the foe is
		// still hit.
		fast.transform.position = new Vector2(3, 3);
		Host.Frame();
		Assert.Equal(15, thin.Health);
	}

	[Fact]
	public void ShotsFlyEightWaysTurnReflectAccelerateAndGoFarOffCamera()
	{
		var p = Level();
		var shots = Enumerable.Range(0, 8).Select(i => Shot(0, 2, i, 0)).ToArray();
		var fast = Shot(0, -3, 0, 0).GetComponent<Projectile>();
		fast.AccelerateSpeed = 60;
		var near = Shot(14.5f, 0, 0, 0);
		var far = Shot(-15.5f, 0, 0, 0);
		near.GetComponent<Projectile>().MoveSpeed = far.GetComponent<Projectile>().MoveSpeed = 0;
		Host.Run(0.3f);
		// Per direction 0 to 7: signs of x and y travel, z rotation in degrees and x scale; 4 goes
		// up-right at 45°, 6 up-left at 315° with x scale -1.
		int[] dx = { 1, -1, 0, 0, 1, 1, -1, -1 }, dy = { 0, 0, 1, -1, 1, -1, 1, -1 }, sx = { 1, -1, 1, 1, 1, 1, -1, -1 };
		float[] z = { 0, 0, 90, 270, 45, 315, 315, 45 };
		for (int i = 0; i < 8; i++)
		{
			var t = shots[i].transform;
			// Rounding to three places makes the float noise of vertical shots sign as 0.
			Assert.Equal(dx[i], Math.Sign(Math.Round(t.position.x, 3)));
			Assert.Equal(dy[i], Math.Sign(Math.Round(t.position.y - 2, 3)));
			Assert.Equal(z[i], t.localEulerAngles.z, 3);
			Assert.Equal(sx[i], t.localScale.x);
			shots[i].SendMessage("Reflect", p);
		}
		// Reflect swaps 0 and 1, 2 and 3, 4 and 7, 5 and 6.
		Assert.Equal(new[] { 1, 0, 3, 2, 7, 6, 5, 4 }, shots.Select(s => s.GetComponent<Projectile>().MoveDir));
		Assert.Equal(30, fast.MoveSpeed);
		// A still shot 14.5 to the right survives, while one 15.5 to the left is gone.
		Assert.True(near);
		Assert.False(far);
		Host.Run(2);
		// Two seconds later every moving shot has flown far enough to be destroyed.
		Assert.All(shots, s => Assert.False(s));
	}

	[Fact]
	public void StraightMoverGoesAlongItsRightAndTurnsOnceOnReflect()
	{
		Level();
		var m = Go("Mover", 0, 3).AddComponent<StraightMovement>();
		m.gameObject.AddComponent<Rigidbody2D>();
		m.TheEnemy = m.transform;
		Host.Run(0.5f);
		float x = m.transform.position.x;
		// About two units a second: 0.8 to 1.1 after half a second.
		Assert.InRange(x, 0.8f, 1.1f);
		m.SendMessage("Reflect");
		m.SendMessage("Reflect");
		Host.Run(0.5f);
		// Two Reflects in a row still turn it only once: it comes back about as far left, at the
		// same height.
		Assert.InRange(m.transform.position.x, x - 1.1f, x - 0.8f);
		Assert.Equal(3, m.transform.position.y, 3);
	}

	// A damage number prefab: TextMesh, DamageText, a 3D Rigidbody and its second text.
	static GameObject Number()
	{
		var go = new GameObject("DMG");
		go.AddComponent<TextMesh>();
		go.AddComponent<Rigidbody>();
		// The DamageText's second text is the Shadow child's TextMesh.
		go.AddComponent<DamageText>().othertext = Kid(go, "Shadow", 0, 0).AddComponent<TextMesh>().transform;
		return Host.Prefab(go);
	}

	[Fact]
	public void HitEnemyFlashesShakesShowsOneNumberThenDiesForGood()
	{
		var p = Level();
		var foe = Foe(3, 0, 12);
		foe.DMGText = Number();
		foe.DestroyEffect = Prefab("Boom");
		foe.StayDestroyed = true;
		foe.StayDestroyedVar = "Foe1";
		var hb = Kid(foe.gameObject, "Hitbox", 0, 0);
		hb.layer = 10;
		hb.AddComponent<BoxCollider2D>().isTrigger = true;
		hb.AddComponent<EnemyHitbox>().Enemy = foe.gameObject;
		// The player's own shot, fired right from inside him: it spares him.
		World.Press("Fire1");
		Host.Run(0.3f);
		// The player's shot takes 5: 12 - 5 = 7, and the player keeps his 10.
		Assert.Equal(7, foe.Health);
		Assert.Equal(10, Hp(p));

		hb.SendMessage("DMG", 4);
		var mat = foe.Sprite.GetComponent<Renderer>().material;
		// The hit sets the red channel to 6, and 0.1 s later it is back to 1.
		Assert.Equal(6, mat.color.r);
		Host.Run(0.1f);
		Assert.Equal(1, mat.color.r);
		Assert.NotEqual(0, foe.Sprite.localPosition.x);
		Host.Run(0.8f);
		Assert.Equal(0, foe.Sprite.localPosition.x);
		// The sprite shakes and settles within 0.9 s, with no number yet; shortly after, one
		// number shows "-9", the shot's 5 plus the hitbox's 4.
		Assert.Null(GameObject.Find("DMG(Clone)"));
		Host.Run(0.2f);
		var num = GameObject.Find("DMG(Clone)");
		Assert.Equal("-9", num.GetComponent<TextMesh>().text);

		hb.SendMessage("Die");
		Host.Frame();
		// Die through the hitbox destroys the foe within a frame, spawns Boom and sets its Foe1
		// flag to 1.
		Assert.False(foe);
		Assert.NotNull(GameObject.Find("Boom(Clone)"));
		Assert.Equal(1, PlayerPrefs.GetInt("Foe1"));
		Host.Run(1);
		Assert.False(num);
		var again = Foe(3, 0);
		again.StayDestroyed = true;
		again.StayDestroyedVar = "Foe1";
		Host.Frame();
		Host.Frame();
		// A new foe with the same StayDestroyedVar is removed within two frames.
		Assert.False(again);
	}

	[Fact]
	public void DeadEnemiesDropByChanceAndTheirDependantGoesWithTheLast()
	{
		Level();
		// Two rows of twelve: x = i % 12 - 6 runs from -6 to 5, y is 3 then 4.
		var foes = Enumerable.Range(0, 24).Select(i => Foe(i % 12 - 6, 3 + i / 12)).ToArray();
		for (int i = 0; i < 24; i++)
			foes[i].CommonDrops = new[] { Prefab("Coin" + i) };
		var gate = Go("Gate", 0, 4).AddComponent<Dependant>();
		gate.theObject = foes[0].transform;
		gate.theObject2 = foes[1].transform;
		gate.DestroyEffect = Prefab("Dust");
		Host.Frame();
		foes[0].SendMessage("Die");
		Host.Run(0.1f);
		// The gate outlives its first object and goes, with its Dust, once the second is dead too.
		Assert.True(gate);
		foreach (var f in foes.Skip(1))
			f.SendMessage("Die");
		Host.Run(0.1f);
		Assert.False(gate);
		Assert.NotNull(GameObject.Find("Dust(Clone)"));
		// Each foe has its own coin prefab; at least one and not all drop.
		Assert.InRange(Enumerable.Range(0, 24).Count(i => GameObject.Find("Coin" + i + "(Clone)") != null), 1, 23);
	}

	[Fact]
	public void WaterKillsOrSlowsAndABossScalesWithPlayercount()
	{
		Level();
		var pool = Go("Pool", 6, 0, 4, "Water");
		pool.AddComponent<BoxCollider2D>().isTrigger = true;
		var a = Foe(6, 0);
		var b = Foe(6, 0);
		a.WhatIsWater = b.WhatIsWater = 1 << 4;
		b.DieInWater = false;
		var boss = Foe(-6, 0, 10);
		boss.Boss = true;
		Host.Run(0.2f);
		// a, in the Water-tagged pool on layer 4, dies; b, with DieInWater false, gets gravity
		// 0.2.
		Assert.False(a);
		Assert.Equal(0.2f, b.GetComponent<Rigidbody2D>().gravityScale);
		Assert.Equal(10, boss.Health);
		PlayerPrefs.SetInt("Playercount", 2);
		Host.Frame();
		// A boss's health follows Playercount each frame: 10 for one player, 20 for two, and back
		// to 10.
		Assert.Equal(20, boss.Health);
		PlayerPrefs.SetInt("Playercount", 1);
		Host.Frame();
		Assert.Equal(10, boss.Health);
	}

	// A walking enemy: ground and ledge checks, targets the player layer.
	static EnemyAI Walker(float x, float y)
	{
		var s = Body(x, y);
		var ai = On<EnemyAI>(s);
		ai.Sprite = s;
		ai.TargetLayers = P;
		ai.WhatIsGround = G;
		// Ground check 0.55 below the body, ledge check 0.6 ahead.
		ai.Groundcheck = Kid(s.parent.gameObject, "Feet", 0, -0.55f).transform;
		ai.Edgecheck = Kid(s.parent.gameObject, "Edge", 0.6f, 0).transform;
		return ai;
	}

	[Fact]
	public void EnemyChasesThePlayerAheadToStopRangeAndShootsAfterItsDelay()
	{
		var p = Level();
		var ai = Walker(-6, 0);
		ai.StopRange = 2;
		ai.FirePos = ai.transform;
		ai.Projectile = Host.Prefab(Shot(0, 0, 1, P));
		var behind = Walker(6, 0);
		Host.Run(1.5f);
		// Coming from -6 it stops about StopRange 2 short of the player, at rest, while the walker
		// behind stays at x 6.
		Assert.InRange(ai.transform.position.x, -2.3f, -1.7f);
		Assert.Equal(0, ai.GetComponent<Rigidbody2D>().velocity.x);
		Assert.Equal(6, behind.transform.position.x, 3);
		Assert.Equal(10, Hp(p));
		Host.Run(1.5f);
		// After the delay its first shot lands: 10 - 5 = 5.
		Assert.Equal(5, Hp(p));
	}

	[Fact]
	public void EnemyFindingThePlayerOnItsLeftAfterItsDelayShootsLeftAtOnce()
	{
		var p = Level();
		// In sight, but the player is out of its FollowRange (8).
		var ai = Walker(8.5f, 0);
		ai.TargetAnywhere = true;
		ai.StopRange = 2;
		ai.FirePos = ai.transform;
		// The prefab flies direction 0, right, yet must hit the player on the left within a
		// second.
		ai.Projectile = Host.Prefab(Shot(0, 0, 0, P));
		Host.Run(2.5f);
		Assert.Null(ai.Target);
		p.transform.position = new Vector2(5, 0);
		Host.Run(1);
		Assert.Equal(5, Hp(p));
	}

	[Fact]
	public void EnemyFindsANewTargetAfterLosingOneAndSwimsUpOnlyInWaterAfterOne()
	{
		Level();
		var ai = Walker(-6, 0);
		ai.TargetLayers = 1 << 5;
		ai.TargetAnywhere = ai.CanMoveInAir = true;
		ai.MoveSpeedY = 2;
		var body = ai.GetComponent<Rigidbody2D>();
		body.gravityScale = 0.5f;
		var first = Go("First", -4, 0, 5);
		first.AddComponent<BoxCollider2D>().isTrigger = true;
		Host.Run(0.3f);
		Assert.Same(first, ai.Target);
		// Aimed at layer 5, it locks onto First and rises while its gravity is 0.5.
		Assert.True(ai.transform.position.y > 0.2f);
		// Out of the water it falls.
		body.gravityScale = 1;
		Host.Run(1);
		Assert.True(ai.transform.position.y < 0.1f);

		// Its target gone, it sinks, and picks the next one up ahead.
		body.gravityScale = 0.5f;
		Host.Run(0.3f);
		UnityEngine.Object.Destroy(first);
		Host.Run(1.5f);
		Assert.True(ai.transform.position.y < 0.1f);
		var next = Go("Next", ai.transform.position.x + 3, 0, 5);
		next.AddComponent<BoxCollider2D>().isTrigger = true;
		Host.Run(0.5f);
		Assert.Same(next, ai.Target);
	}

	[Fact]
	public void MeleeEnemyPlaysItsAttackAfterItsDelay()
	{
		Level();
		var ai = Walker(-3, 0);
		ai.StopRange = 1;
		ai.AttackAnimation = true;
		ai.AttackAnimDur = 0.5f;
		var anim = ai.Sprite.GetComponent<Animator>();
		Host.Run(1.9f);
		Assert.Equal(0, anim.GetInteger("Attack"));
		Host.Run(0.3f);
		Assert.Equal(1, anim.GetInteger("Attack"));
		Host.Run(0.5f);
		Assert.Equal(0, anim.GetInteger("Attack"));
	}

	[Fact]
	public void WandererTurnsAtLedgeAndWallAndABouncerJumps()
	{
		Level();
		Levels.Box("Ledge", new Vector2(0, 2), new Vector2(6, 1));
		Levels.Box("Wall", new Vector2(3.5f, 4), new Vector2(1, 4));
		var w = Walker(0, 3);
		w.Wandering = true;
		w.Targeting = false;
		var b = Walker(6, 0);
		b.Targeting = false;
		b.BounceOnGroundDelay = 0.5f;
		float lo = 0, hi = 0, top = 0;
		for (int i = 0; i < 1800; i++)
		{
			Host.Frame();
			var x = w.transform.position.x;
			lo = Math.Min(lo, x);
			hi = Math.Max(hi, x);
			top = Math.Max(top, b.transform.position.y);
			Assert.True(w.transform.position.y > 2.9f);
		}
		// The wanderer covers both sides of the ledge's middle, turns before the wall at x 3 (hi
		// under 2.2) and never drops below y 2.9.
		Assert.True(lo < -1.5f && hi > 1.5f && hi < 2.2f);
		Assert.True(top > 0.5f);
	}

	[Fact]
	public void FlyersWanderAroundTheirSpawnOrHomeOnThePlayer()
	{
		var p = Level();
		var s = Body(3, 3);
		var r = On<EnemyFlyRandom>(s);
		r.Sprite = s;
		r.range = 1;
		r.TargetLayers = P;
		s = Body(-5, 3);
		var t = On<EnemyFlyTowardsPlayer>(s);
		t.Sprite = s;
		t.TargetLayers = P;
		r.GetComponent<Rigidbody2D>().gravityScale = t.GetComponent<Rigidbody2D>().gravityScale = 0;
		float far = 0, near = 9;
		for (int i = 0; i < 600; i++)
		{
			Host.Frame();
			far = Math.Max(far, Dist(r.transform.position, new Vector3(3, 3)));
			near = Math.Min(near, Dist(t.transform.position, p.transform.position));
		}
		// The random flyer stays between 0.3 and 2.5 of its spawn (3, 3) and faces left; the
		// homing one gets within 1.5 of the player.
		Assert.InRange(far, 0.3f, 2.5f);
		Assert.True(near < 1.5f);
		Assert.Equal(-1, r.transform.localScale.x);
	}

	[Fact]
	public void CameraParallaxPixelSizeAndScreenshake()
	{
		var p = Level();
		var cam = Camera.main.transform;
		var px = Go("Parallax", 0, 0).AddComponent<Parallax>();
		px.Cam = cam;
		px.BasePos = new Vector2(1, 1);
		px.Background = Go("Bg", 0, 0).transform;
		px.Sky = Go("Sky", 0, 0).transform;
		Go("Pixels", 0, 0).AddComponent<PixelManager>();
		Host.SetAxis("Horizontal1", 1);
		Host.Run(1);
		Host.SetAxis("Horizontal1", 0);
		Host.Frame();
		// PixelManager sets orthographic size 7.2.
		Assert.Equal(7.2f, Camera.main.orthographicSize, 3);
		var c = cam.position;
		Assert.True(c.x > 3);
		// Background follows BasePos plus 0.1 of the camera's x and 0.05 of its y; the sky plus
		// 0.98 of its x.
		Assert.Equal(1 + c.x * 0.1f, px.Background.position.x, 3);
		Assert.Equal(1 + c.y * 0.05f, px.Background.position.y, 3);
		Assert.Equal(1 + c.x * 0.98f, px.Sky.position.x, 3);

		Go("Shake", 0, 0).AddComponent<Screenshake>().dur = 4;
		bool shook = false;
		// The shake moves the camera off the player on at least one of six frames; 0.3 s later it
		// is back on him.
		for (int i = 0; i < 6; i++, Host.Frame())
			shook |= cam.position.x != p.transform.position.x;
		Assert.True(shook);
		Host.Run(0.3f);
		Assert.Equal(p.transform.position.x, cam.position.x);
	}

	[Fact]
	public void TimedBehavioursActOnTime()
	{
		World.Fresh();
		var rb = Go("Drag", 0, 0).AddComponent<Rigidbody2D>();
		rb.gameObject.AddComponent<DragDelay>();
		var shown = Go("Shown", 0, 0);
		shown.active = false;
		var ec = Go("Timer", 0, 0).AddComponent<EnableControl>();
		ec.Obj = shown.transform;
		ec.EnableAfterTime = ec.DisableAfterTime = 1;
		var flash = Go("Flash", 0, 0).AddComponent<SpriteRenderer>();
		flash.gameObject.AddComponent<FlashGrow>();
		var late = Go("Late", 0, 0).AddComponent<SpriteRenderer>();
		late.gameObject.AddComponent<RenderWaitAFrame>();
		var kid = Kid(Go("Parent", 5, 0), "Kid", 1, 1);
		kid.AddComponent<Unparent>().Timer = 1;
		var temp = Go("Temp", 0, 0);
		var left = Kid(temp, "Left", 1, 1);
		temp.AddComponent<TimedObjectDestructor>().detachChildren = true;

		Host.Frame();
		// RenderWaitAFrame hides the renderer for the first frame only.
		Assert.False(late.enabled);
		Host.Frame();
		Assert.True(late.enabled);
		Host.Run(0.4f);
		// At 0.4 s nothing has acted yet; by 1.1 s drag is 10, the object shown, the kid
		// unparented at world x 6 (5 + 1), and Temp destroyed while its detached child lives on.
		Assert.Equal(0, rb.drag);
		Assert.False(shown.activeSelf);
		Assert.NotNull(kid.transform.parent);
		Assert.True(temp);
		Host.Run(0.7f);
		Assert.Equal(10, rb.drag);
		Assert.True(shown.activeSelf);
		Assert.Null(kid.transform.parent);
		Assert.Equal(6, kid.transform.position.x);
		Assert.False(temp);
		Assert.True(left);
		Host.Run(1);
		// One second after showing the object is hidden again.
		Assert.False(shown.activeSelf);
		// FlashGrow starts opaque and is about half faded 1.4 s later.
		Assert.Equal(1, flash.material.color.a);
		Host.Run(1.4f);
		Assert.InRange(flash.material.color.a, 0.4f, 0.6f);
	}

	[Fact]
	public void StartNudgesMoveAndPushByChanceWithinTheirRange()
	{
		World.Fresh();
		var rp = Go("Rnd", 2, 2);
		rp.AddComponent<RandomPosition>().range = 1;
		var rb = Go("Push", 0, 0).AddComponent<Rigidbody2D>();
		rb.gravityScale = 0;
		rb.gameObject.AddComponent<ForceAtStart>().StartForce = new Vector2(0, 100);
		Host.Frame();
		var v = rp.transform.position;
		Assert.InRange(v.x, 1, 3);
		Assert.InRange(v.y, 1, 3);
		// RandomPosition moves each coordinate within ±1 and never leaves it at 2.
		Assert.True(v.x != 2 && v.y != 2);
		Assert.Equal(0, rb.velocity.x);
		// The upward start force gives a vertical speed between 1 and 2 and no sideways speed.
		Assert.InRange(rb.velocity.y, 1, 2);
	}
}
