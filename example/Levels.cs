using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The levels the start reaches, built as the scenes held them: only what the scripts look up or
/// are handed. Textures and clips are blank placeholders. The tests build the same levels.
/// </summary>
public static class Levels
{
	/// <summary>Layers: the player's wall check, and the things in a level that are no walls (NPCs, chests, doors, cutscene triggers, pickups); the two don't meet.</summary>
	public const int WallCheckLayer = 11, ThingLayer = 12;

	public static void Register()
	{
		Host.IgnoreLayerCollision(WallCheckLayer, ThingLayer);
		Host.RegisterLevel("Splash", Splash);
		Host.RegisterLevel("Menu", Menu);
		Host.RegisterLevel("Factory Core", FactoryCore);
		// Both matches (local and online) load "PVPFactory", built as Factory Core is.
		Host.RegisterLevel("PVPFactory", FactoryCore);
	}

	public static void Splash()
	{
		var go = new GameObject("StartGame");
		go.AddComponent<AudioSource>();
		var s = go.AddComponent<StartGame>();
		s.Fade = new Texture();
		s.CaltaNiaLogo = new Texture();
		s.CaltaNiaSound = new AudioClip();
	}

	/// <summary>Transforms: 0 the main screen's panel, 1..4 the lobby slots (2 also hidden for the first 3 s).</summary>
	public static void Menu()
	{
		var go = new GameObject("Menu");
		go.AddComponent<AudioSource>().clip = new AudioClip();
		go.AddComponent<NetworkView>();
		var m = go.AddComponent<global::Menu>();
		m.Skin = new GUISkin();
		m.Arrow = new Texture { name = "Arrow" };
		m.MPStuff = Textures(4);
		m.Version = "v1.0";
		m.MenuSounds = Clips(3);
		m.Transforms = new Transform[5];
		for (int i = 0; i < 5; i++)
			m.Transforms[i] = new GameObject(i == 0 ? "MainScreen" : "Slot" + (i - 1)).transform;
	}

	public static void FactoryCore()
	{
		var cam = new GameObject("Main Camera");
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		var area = new GameObject("AreaText");
		area.AddComponent<Text>();
		area.AddComponent<Animator>();
		var hurt = new GameObject("PlayerHurtEff");
		hurt.AddComponent<Animator>();
		var sfx = new GameObject("SFXSource");
		sfx.AddComponent<AudioSource>();
		var tm = TextManager();

		var go = new GameObject("Playerspawn");
		go.AddComponent<AudioSource>();
		go.AddComponent<NetworkView>();
		var ps = go.AddComponent<PlayerSpawn>();
		ps.AreaName = "Factory Core";
		ps.PlayerPrefabs = new GameObject[] { PlayerPrefab("Player1"), PlayerPrefab("Player2") };
		ps.Music = new AudioClip();
		ps.ComCall = new AudioClip();
		ps.Skin = new GUISkin();
		ps.Fade = new Texture();
		ps.GameOverMusic = Clips(1);
		ps.GameOverTextures = Textures(3);
		ps.Cam = cam.transform;
		ps.AreaText = area.transform;
		ps.TextManager = tm.transform;
		ps.PlayerHurtEff = hurt.transform;
		ps.SFXSource = sfx.transform;

		Box("Floor", new Vector2(0, -1), new Vector2(200, 1));
		// Spikes to the right: walking into them ends the game, whose "No" leads back to the menu.
		var spikes = Hazard("Spikes", new Vector2(12, -0.3f), 1, 0.5f);
		spikes.Damage = 10;
		spikes.DestroyOnImpactWithTargets = spikes.DestroyOnImpactWithAnything = false;
	}

	/// <summary>The "TextManager" object the scripts find by name.</summary>
	public static GameObject TextManager()
	{
		var go = new GameObject("TextManager");
		go.AddComponent<AudioSource>();
		var t = go.AddComponent<global::TextManager>();
		t.Skin = new GUISkin();
		t.Box = new Texture();
		t.Marker = new Texture();
		t.ItemSound = new AudioClip();
		return go;
	}

	/// <summary>A player prefab: tagged "Player", Player, Rigidbody2D, a 0.8 x 1 box, a wall-check child (tagged PlayerColliders, which hazards skip) ahead of it above the feet,
	/// and its shot: a Dangerous (5 damage, hitting every layer but the things'; its owner and Player-tagged ones are spared) with a Projectile, free of gravity, a small trigger circle (so other hazards find it) and a blank sprite.</summary>
	public static GameObject PlayerPrefab(string name)
	{
		var go = new GameObject(name);
		go.tag = "Player";
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<BoxCollider2D>().size = new Vector2(0.8f, 1);
		var wall = new GameObject("WallCheck");
		wall.tag = "PlayerColliders";
		wall.layer = WallCheckLayer;
		wall.transform.parent = go.transform;
		wall.transform.localPosition = new Vector3(0.45f, 0.1f, 0);
		var wc = wall.AddComponent<BoxCollider2D>();
		wc.size = new Vector2(0.1f, 0.6f);
		wc.isTrigger = true;
		go.AddComponent<Player>().WallCheck = wall.AddComponent<PlayerWallCheck>();
		var shot = Hazard("Shot", new Vector2(0, 0), ~(1 << ThingLayer), 0.1f).gameObject;
		shot.AddComponent<Rigidbody2D>().gravityScale = 0;
		var hit = shot.AddComponent<CircleCollider2D>();
		hit.radius = 0.1f;
		hit.isTrigger = true;
		shot.AddComponent<SpriteRenderer>();
		shot.AddComponent<Projectile>();
		go.GetComponent<Player>().Shot = Host.Prefab(shot);
		return Host.Prefab(go);
	}

	/// <summary>A hazard at pos: a Dangerous hitting what is on the layers in mask within range of it.</summary>
	public static Dangerous Hazard(string name, Vector2 pos, int mask, float range)
	{
		var d = new GameObject(name).AddComponent<Dangerous>();
		d.transform.position = pos;
		d.HitDetectPos = d.transform;
		d.WhatIsHittable = mask;
		d.HitBoxRange = range;
		return d;
	}

	/// <summary>A solid box (floor, wall) centred at pos.</summary>
	public static GameObject Box(string name, Vector2 pos, Vector2 size)
	{
		var go = new GameObject(name);
		go.transform.position = pos;
		go.AddComponent<BoxCollider2D>().size = size;
		return go;
	}

	public static Texture[] Textures(int n)
	{
		var a = new Texture[n];
		for (int i = 0; i < n; i++) a[i] = new Texture();
		return a;
	}

	public static AudioClip[] Clips(int n)
	{
		var a = new AudioClip[n];
		for (int i = 0; i < n; i++) a[i] = new AudioClip();
		return a;
	}
}
