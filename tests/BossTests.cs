using System;
using UnityEngine;
using Xunit;

/// <summary>Each boss through its real start, a stretch of its cycle, the player's shots to 0 health and its cutscene's Defeated.</summary>
public class BossTests
{
	static PlayerSpawn ps;
	static Player P;

	// Factory Core with the player at 0,0 and 99 health (no game over).
	static void Lv()
	{
		ps = World.Level();
		P = ps.Player.GetComponent<Player>();
		PlayerPrefs.SetInt("MaxHealth", 99);
		P.NewItem();
		P.Heal();
	}

	// Turns text pages: Fire1 on each frame without control (with control it would fire a shot), for s seconds or until stop holds.
	static void Mash(float s, Func<bool> stop = null)
	{
		for (int i = 0; i < s * 60 && !(stop != null && stop()); i++)
		{
			if (!P.Control)
				Host.Press("Fire1");
			Host.Frame();
		}
	}

	// The player's shots, fired with Fire1 while turned to the boss, until its health is 0 (bounded).
	static void Shoot(Component b)
	{
		var e = b.GetComponent<Enemy>();
		for (int i = 0; i < 300 && e.Health > 0; i++)
		{
			Host.SetAxis("Horizontal1", b.transform.position.x < P.transform.position.x ? -.1f : .1f);
			World.Press("Fire1");
		}
		Host.SetAxis("Horizontal1", 0);
	}

	static void Hit(Component c, int n)
	{
		c.SendMessage("DMG", n);
		Host.Frame();
	}

	// Frames until f holds, at most s seconds (outcomes that hang on Random.Range).
	static bool Until(Func<bool> f, float s)
	{
		for (int i = 0; i < s * 60 && !f(); i++)
			Host.Frame();
		return f();
	}

	static void Bar(string n, Texture[] t)
	{
		Assert.Contains(n, Host.Labels);
		Assert.Contains(t[1], Host.Textures);
	}

	static int Count(string n)
	{
		int k = 0;
		for (GameObject g; (g = GameObject.Find(n + "(Clone)")) != null; k++)
			g.name = "";
		return k;
	}

	static Transform At(float x, float y) => World.Add<Animation>("Mark", new Vector2(x, y)).transform;

	// A prefab named after its field; shots (Rocket, Projectile, Projectiles) fly and deal 1 to layer 0.
	static GameObject Pre(string n)
	{
		var g = new GameObject(n);
		if (n.StartsWith("Ro") || n.StartsWith("Proj"))
		{
			g.AddComponent<Rigidbody2D>().gravityScale = 0;
			var d = g.AddComponent<Dangerous>();
			d.HitDetectPos = g.transform;
			d.WhatIsHittable = 1;
			d.Damage = 1;
			g.AddComponent<Projectile>();
		}
		return Host.Prefab(g);
	}

	// A child of the boss (Groundcheck at its feet), or for a cutscene an object of its own far off.
	static GameObject Kid(Component c, string n, bool root)
	{
		var g = new GameObject(n);
		if (root)
		{
			g.transform.position = new Vector2(50, 0);
			g.AddComponent<BoxCollider2D>();
			g.AddComponent<Rigidbody2D>();
		}
		else
		{
			g.transform.parent = c.transform;
			g.transform.localPosition = new Vector2(0, n == "Groundcheck" ? -.55f : 0);
		}
		g.AddComponent<SpriteRenderer>();
		g.AddComponent<Animator>();
		g.AddComponent<Animation>();
		g.AddComponent<Camera>();
		return g;
	}

	static object Make(Component c, string n, Type t, bool root) =>
		t == typeof(string) ? "x" : t == typeof(GameObject) ? Pre(n)
		: typeof(Component).IsAssignableFrom(t) ? Kid(c, n, root).GetComponent(t) : Activator.CreateInstance(t);

	// Sets every unset public field as a scene would: texts of 16 pages, other arrays of 8, ground on layer 0.
	static void Fill(Component c, bool root = false)
	{
		foreach (var f in c.GetType().GetFields())
		{
			Type t = f.FieldType, e = t.GetElementType();
			object v = f.GetValue(c);
			if (t == typeof(LayerMask))
				f.SetValue(c, (LayerMask)1);
			else if (e != null && ((Array)v).Length == 0)
			{
				var a = Array.CreateInstance(e, e == typeof(string) ? 16 : 8);
				for (int i = 0; i < a.Length; i++)
					a.SetValue(Make(c, f.Name, e, root), i);
				f.SetValue(c, a);
			}
			else if (v == null)
				f.SetValue(c, Make(c, f.Name, t, root));
		}
	}

	// A boss body on layer 8 (its ground check sees layer 0 only); Enemy leaves the ending to the boss.
	static GameObject Foe(string n, int hp, float x, bool kill = false)
	{
		var g = new GameObject(n);
		g.tag = "Enemy";
		g.layer = 8;
		g.transform.position = new Vector2(x, 0);
		g.AddComponent<Rigidbody2D>();
		g.AddComponent<BoxCollider2D>();
		g.AddComponent<AudioSource>();
		var e = g.AddComponent<Enemy>();
		e.Health = hp;
		e.Boss = true;
		e.DestroyOnDeath = kill;
		e.Sprite = Kid(g.transform, "S", false).transform;
		return g;
	}

	static T Boss<T>(int hp, float x) where T : Component
	{
		var b = Foe("Boss", hp, x).AddComponent<T>();
		Fill(b);
		return b;
	}

	static T Cut<T>() where T : Component => World.Add<T>("Cut", new Vector2(60, 0));

	[Fact]
	public void SlimeTeleportsOverThePlayerAndItsDefeatSavesSlimeDefeated()
	{
		Lv();
		var b = Boss<BossSlime>(100, 4);
		var c = Cut<CutsceneSlime>();
		c.Bot = b.transform;
		b.Cutscene = c.transform;
		c.Text2 = new[] { "t1", "t2", "t3", "t4" };
		Fill(c, true);
		Host.Frame();
		Assert.DoesNotContain("Mega Slime", Host.Labels);
		c.SendMessage("Cutscene");
		Mash(1);
		Assert.True(b.Enabled && P.Bosslock);
		Bar("Mega Slime", b.GUITextures);
		Host.Run(6.5f);
		Assert.Equal(P.transform.position.x, b.transform.position.x, 1);
		// Out from under the slime.
		Host.SetAxis("Horizontal1", -1);
		Host.Run(0.5f);
		Shoot(b);
		// Text2's last page closes into the fade: no control until Wyrms is gone and the screen is back.
		Mash(12, () => Host.Labels.Contains("t4"));
		Assert.Contains("t4", Host.Labels);
		World.Press("Fire1");
		Assert.False(Until(() => P.Control, 2.9f));
		Assert.False(c.Wyrms);
		Mash(1);
		Assert.Equal(1, PlayerPrefs.GetInt("SlimeDefeated"));
		Assert.True(P.Control);
		Assert.False(b || c.Wyrms || P.Bosslock);
	}

	[Fact]
	public void SlimeSpawnsAPairOfMinionsForEachTenthOfHealthLost()
	{
		Lv();
		var b = Boss<BossSlime>(100, 4);
		Host.Frame();
		Hit(b, 25);
		Assert.Equal(4, Count("Enemies"));
		Hit(b, 10);
		Assert.Equal(2, Count("Enemies"));
	}

	[Fact]
	public void BravioJumpsAtThePlayerAndItsDefeatUnlocksPi()
	{
		Lv();
		var b = Boss<BossBravio>(100, 4);
		// Not yet enabled, it stands though the player is in reach.
		Host.Run(1);
		Assert.Equal(4, b.transform.position.x, 3);
		b.gameObject.SetActive(false);
		var c = Cut<CutscenePi>();
		c.BravioBoss = b.transform;
		b.Cutscene = c.transform;
		Fill(c, true);
		Host.Frame();
		c.SendMessage("Cutscene");
		Mash(1.5f);
		Assert.True(b.Enabled && P.Bosslock);
		Bar("Bravio", b.GUITextures);
		Host.Run(5);
		Assert.NotNull(GameObject.Find("Shockwave(Clone)"));
		Assert.NotEqual(4, b.transform.position.x);
		Shoot(b);
		Mash(12);
		Assert.Equal(1, PlayerPrefs.GetInt("PiUnlocked"));
		Assert.Equal(1, PlayerPrefs.GetInt("BravioDefeated"));
		Assert.Equal("Factory Core", PlayerPrefs.GetString("SavedScene"));
		Assert.False(b || P.Bosslock);
	}

	[Fact]
	public void CrazedBotRocketHitsThePlayerAndItsDefeatDropsTheReward()
	{
		Lv();
		var b = Boss<BossCrazedBot>(200, 4);
		var c = Cut<CutsceneCrazedBot>();
		c.Bot = b.transform;
		b.Cutscene = c.transform;
		Fill(c, true);
		Host.Frame();
		c.SendMessage("Cutscene");
		Mash(0.5f);
		Bar("Crazed Robot", b.GUITextures);
		Host.Run(4);
		Assert.Equal(98, P.Health);
		Shoot(b);
		Mash(5);
		Assert.Equal(2, PlayerPrefs.GetInt("Progress"));
		Assert.NotNull(GameObject.Find("Reward(Clone)"));
		Assert.False(b || P.Bosslock || c.Block.GetComponent<Collider2D>().enabled);
	}

	[Fact]
	public void CrazedBotFiresMoreRocketsPerAttackAsHealthFalls()
	{
		foreach (var (hp, hits) in new[] { (150, 1), (149, 2), (49, 3) })
		{
			Lv();
			var b = Boss<BossCrazedBot>(hp, 4);
			Host.Frame();
			b.Enable();
			Host.Run(6.5f);
			Assert.Equal(99 - hits, P.Health);
		}
	}

	[Fact]
	public void OctopusShootsOrSummonsAndItsDefeatSavesBloodsquidDefeated()
	{
		Lv();
		var b = Boss<BossOctopus>(300, 4);
		var c = Cut<CutsceneOcto>();
		c.Bot = b.transform;
		b.Cutscene = c.transform;
		Fill(c, true);
		Host.Frame();
		c.SendMessage("Cutscene");
		Mash(2);
		Bar("King Bloodsquid", b.GUITextures);
		Assert.True(Until(() => P.Health < 99, 10));
		Shoot(b);
		Mash(20);
		Assert.Equal(1, PlayerPrefs.GetInt("BloodsquidDefeated"));
		Assert.Equal(c.Center.position.x, P.transform.position.x, 1);
		Assert.False(b || P.Bosslock);
	}

	[Fact]
	public void OreenShootsAtThePlayerAndItsDefeatSavesSwampShack()
	{
		Lv();
		var b = Boss<BossOreen>(90, 4);
		b.gameObject.SetActive(false);
		var c = Cut<CutsceneSwampShack>();
		b.Cutscene = c.transform;
		Fill(c, true);
		c.Transforms[3] = b.transform;
		Host.Frame();
		c.SendMessage("Cutscene");
		Mash(6);
		Assert.True(b.Enabled && P.Bosslock);
		Bar("Oreen", b.GUITextures);
		Assert.True(Until(() => GameObject.Find("Projectile(Clone)"), 2));
		Assert.Equal(1, GameObject.Find("Projectile(Clone)").GetComponent<Projectile>().MoveDir);
		// It walks only on the frame of each choice; half a second of such frames on the ground is a footstep.
		Assert.True(Until(() => b.GetComponent<AudioSource>().played.Contains(b.Sounds[0]), 150));
		Shoot(b);
		Mash(6);
		Assert.Equal(1, PlayerPrefs.GetInt("SwampShack"));
		Assert.False(b || P.Bosslock);
	}

	[Fact]
	public void PhantomDefenderFadesInHoversSummonsAndItsDefeatSavesCastle()
	{
		Lv();
		var b = Boss<BossPhantomDefender>(300, 4);
		var c = Cut<CutscenePhantomDefender>();
		Fill(c, true);
		c.Transforms[0] = b.transform;
		b.Transforms[0] = ps.transform;
		b.Transforms[5] = c.transform;
		Host.Frame();
		c.SendMessage("Cutscene");
		Host.Run(2.1f);
		Assert.Equal(1, b.Transforms[6].GetComponent<Animator>().GetInteger("FadeIn"));
		// The FadeIn animation brings the sprite to full alpha.
		var r = b.Transforms[1].GetComponent<SpriteRenderer>();
		var k = r.color;
		k.a = 1;
		r.color = k;
		Host.SetAxis("Horizontal1", -1);
		Host.Run(0.1f);
		Host.SetAxis("Horizontal1", 0);
		Host.Run(1.1f);
		Assert.True(b.Enabled && P.Control && P.Bosslock && !P.FacingRight);
		Bar("Phantom Defender", b.GUITextures);
		Assert.True(Until(() => GameObject.Find("Enemies(Clone)"), 20));
		Assert.NotEqual(4, b.transform.position.x);
		Shoot(b);
		Mash(12);
		Assert.Equal(2, PlayerPrefs.GetInt("Castle"));
		Assert.False(b || P.Bosslock);
	}

	[Fact]
	public void PitDemonPinsThePlayerFiresFromItsAnchorAndDies()
	{
		Lv();
		var b = Boss<BossPitDemon>(10, -5);
		b.GetComponent<Rigidbody2D>().isKinematic = true;
		b.Transforms[0] = ps.transform;
		b.Transforms[2] = At(1, 0);
		b.Transforms[4] = At(-5, 0);
		Host.Run(3.2f);
		Assert.Equal(1, P.transform.position.x, 1);
		Assert.Equal(RigidbodyConstraints2D.FreezePositionY, P.GetComponent<Rigidbody2D>().constraints);
		Bar("Pit Demon", b.GUITextures);
		Assert.NotNull(GameObject.Find("Projectiles(Clone)"));
		// Two of the player's shots, fired to the left.
		Host.SetAxis("Horizontal1", -1);
		World.Press("Fire1");
		Host.SetAxis("Horizontal1", 0);
		World.Press("Fire1");
		Host.Run(3.5f);
		Assert.NotNull(GameObject.Find("DestroyEffect(Clone)"));
		Assert.False(b);
	}

	[Fact]
	public void StrealFollowsItsPathLosesItsShellAndItsDefeatSavesPitRainhalls()
	{
		Lv();
		var b = Boss<BossStreal>(100, -4);
		b.GetComponent<Rigidbody2D>().isKinematic = true;
		b.GetComponent<Collider2D>().enabled = false;
		var sh = Foe("Shell", 10, -4, true);
		var c = Cut<CutsceneStreal>();
		c.Bot = b.transform;
		b.Cutscene = c.transform;
		Fill(c, true);
		var t = b.Transforms;
		t[0] = ps.transform;
		t[2] = At(1, 0);
		t[3] = sh.transform;
		t[4] = At(-4, 0);
		Host.Frame();
		c.SendMessage("Cutscene");
		Mash(4.5f);
		Assert.Equal(1, P.transform.position.x, 1);
		Bar("Streal", b.GUITextures);
		Assert.Contains("Shell", Host.Labels);
		// The "St Circle" animation moves the path point the boss follows.
		t[4].position = new Vector2(-6, 0);
		Assert.True(Until(() => P.Health < 99, 8));
		Assert.True(b.transform.position.x < -5);
		Shoot(sh.transform);
		Host.Run(2.6f);
		Assert.True(b.GetComponent<Collider2D>().enabled);
		Assert.DoesNotContain("Shell", Host.Labels);
		Shoot(b);
		Mash(1);
		Assert.False(P.Control);
		Mash(5);
		Assert.Equal(5, PlayerPrefs.GetInt("PitRainhalls"));
		Assert.True(P.Control);
		Assert.False(b || P.Bosslock || c.Block.GetComponent<Collider2D>().enabled);
	}
}
