/*
 * Builds small test rooms on the Factory Core layout and checks how level objects react when the
 * player walks into them or pushes up at them. Room registers a level named Room that runs
 * Levels.FactoryCore and then a builder, then loads it. Load reloads a level the same way, so
 * saved PlayerPrefs can be checked on a second visit. Thing gives each interactive object a
 * trigger box, an Animator and an AudioSource on Levels.ThingLayer, and Walk steers the first
 * player along Horizontal1. Asserts read drawn labels and textures, PlayerPrefs keys, collider and
 * active states, and clips played on TextManager's AudioSource.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LevelThingsTests
{
	// "Room": Factory Core plus build's things, loaded with its fade-in over.
	static PlayerSpawn Room(Action build)
	{
		World.Fresh();
		Host.RegisterLevel("Room", () => { Levels.FactoryCore(); build(); });
		return Load("Room");
	}

	/// <summary>
	/// Waits 1.1 s after the load so the level's fade-in is over and the player can act before the
	/// caller asserts.
	/// </summary>
	static PlayerSpawn Load(string level)
	{
		Host.LoadLevel(level);
		Host.Run(1.1f);
		return GameObject.Find("Playerspawn").GetComponent<PlayerSpawn>();
	}

	// A thing the player pushes up at: a small trigger box on the floor, on the layer the wall check doesn't meet.
	static T Thing<T>(string name, float x) where T : Component
	{
		// The tests later read the Animator's Opened flag and the AudioSource's played list, so
		// every thing gets both.
		var t = World.Add<T>(name, new Vector2(x, 0));
		t.gameObject.layer = Levels.ThingLayer;
		var c = t.gameObject.AddComponent<BoxCollider2D>();
		c.size = new Vector2(0.5f, 0.5f);
		c.isTrigger = true;
		t.gameObject.AddComponent<Animator>();
		t.gameObject.AddComponent<AudioSource>();
		return t;
	}

	// Walks toward x until there or stopped.
	static void Walk(PlayerSpawn ps, float x)
	{
		var p = ps.Player.transform;
		// d is the direction sign, and o holds the previous x, starting huge so the first pass
		// always runs. The loop stops within 0.1 of x, when a 0.1 s step leaves x unchanged, or
		// after 99 steps (about 9.9 s).
		float d = Math.Sign(x - p.position.x), o = 1e9f;
		Host.SetAxis("Horizontal1", d);
		for (int i = 0; i < 99 && (x - p.position.x) * d > 0.1f && p.position.x != o; i++)
		{
			o = p.position.x;
			Host.Run(0.1f);
		}
		// The axis is released and one frame run so the player has stopped before the caller acts.
		Host.SetAxis("Horizontal1", 0);
		Host.Frame();
	}

	static string[] S(params string[] s) => s;
	static bool Shows(string s) => Host.Labels.Contains(s);
	static bool On(Component c) => c.gameObject.activeSelf;
	static bool Hit(Component c) => c.GetComponent<Collider2D>().enabled;
	static AudioSource Jingle => GameObject.Find("TextManager").GetComponent<AudioSource>();

	[Fact]
	public void ThePlayerWalksPastAnNpcAndAChestAndStillStopsAtAWall()
	{
		var ps = Room(() =>
		{
			Thing<NPC>("Npc", 2);
			Thing<Container>("Chest", 3);
			Levels.Box("Wall", new Vector2(5, 0), new Vector2(1, 3));
		});
		Walk(ps, 8);
		// The NPC at 2 and the chest at 3 are passed. A wall 1 wide centred at 5 has its left face
		// at 4.5, so the player ends between 3.5 and 4.5.
		Assert.InRange(ps.Player.transform.position.x, 3.5f, 4.5f);
	}

	[Fact]
	public void DoorsMoveThePlayerInTheSceneOrLoadTheirScene()
	{
		Door a = null;
		var ps = Room(() =>
		{
			a = Thing<Door>("DoorA", 0);
			a.Load = false;
			a.SpawnPos = new Vector2(6, 0);
			a.NewAreaName = "Rainhalls";
			var b = Thing<Door>("DoorB", 6);
			b.SceneName = "Hall";
			b.SpawnPos = new Vector2(3.7f, 2);
			// Spikes at DoorB hurt the player once as he arrives.
			var h = Levels.Hazard("Spikes", new Vector2(6, 0), -1, 0.5f);
			h.Damage = 3;
			h.DestroyOnImpactWithAnything = false;
		});
		// Hall only has to be registered by the time DoorB loads it.
		Host.RegisterLevel("Hall", Levels.FactoryCore);
		var p = ps.Player.GetComponent<Player>();
		// Pushing at DoorA (Load false) fades out, takes control and disables the door's collider.
		// Within 1 s it moves the player to SpawnPos x 6, shows NewAreaName and restores control
		// and the collider.
		World.Push();
		Assert.False(p.Control || Hit(a));
		Assert.Contains(ps.Fade, Host.Textures);
		Host.Run(1);
		Assert.Equal(6, p.transform.position.x);
		Assert.Equal("Rainhalls", GameObject.Find("AreaText").GetComponent<Text>().text);
		Assert.True(p.Control && Hit(a));
		Host.Run(1.1f);
		Assert.DoesNotContain(ps.Fade, Host.Textures);

		// The spikes at DoorB have hit once for 3 on arrival, so Health reads 7. The scene changes
		// between 0.9 and 1.1 s, and the player arrives at x 3 for SpawnPos x 3.7, matching the
		// integer DoorSpawnX that FlowTests sets.
		World.Push();
		Assert.Contains(ps.Fade, Host.Textures);
		Assert.Equal(7, PlayerPrefs.GetInt("Health"));
		Host.Run(0.9f);
		Assert.Equal("Room", Application.loadedLevelName);
		Host.Run(0.2f);
		Assert.Equal("Hall", Application.loadedLevelName);
		p = GameObject.Find("Playerspawn").GetComponent<PlayerSpawn>().Player.GetComponent<Player>();
		Assert.Equal(3, p.transform.position.x);
		Assert.Equal(7, p.Health);
	}

	[Fact]
	public void LockedDoorOpensWithEnoughKeysAndSavesItsLock()
	{
		Door a = null, b = null;
		// Two mugshots: m[1] is expected with the locked text and m[0] with the open text.
		var m = Levels.Textures(2);
		Room(() =>
		{
			a = Thing<Door>("DoorA", 0);
			b = Thing<Door>("DoorB", 5);
			foreach (var d in new[] { a, b })
			{
				d.Locked = true;
				d.LockName = "Gate";
				d.KeyName = "Key";
				d.LockedText = S("Locked");
				d.OpenText = S("Opened");
				d.Mugshots = m;
			}
			// Only DoorA needs two keys, and both doors share the lock name Gate.
			a.KeyNum = 2;
		});
		// One key is short of DoorA's two, so both doors stay locked.
		PlayerPrefs.SetInt("Key", 1);
		World.Push();
		Assert.True(Shows("Locked") && Host.Textures.Contains(m[1]));
		World.Press("Fire1");
		Assert.True(a.Locked && b.Locked);

		// With two keys DoorA opens and Gate is saved as 2, DoorA's KeyNum. DoorB, which shares
		// the lock name, is unlocked too, and after the text is closed a further push finds
		// DoorA's collider disabled.
		PlayerPrefs.SetInt("Key", 2);
		World.Push();
		Assert.True(Shows("Opened") && Host.Textures.Contains(m[0]));
		Assert.Equal(2, PlayerPrefs.GetInt("Gate"));
		Assert.False(a.Locked || b.Locked);
		World.Press("Fire1");
		World.Push();
		Assert.False(Hit(a));
	}

	[Fact]
	public void LockedDoorWithoutLockedTextLetsTheGameGoOn()
	{
		// LockedText is left at the inspector's default: no pages.
		Door d = null;
		var ps = Room(() =>
		{
			d = Thing<Door>("Door", 0);
			d.Locked = true;
			d.Mugshots = Levels.Textures(2);
		});
		World.Push();
		Assert.True(d.Locked && ps.Player.GetComponent<Player>().Control);
	}

	[Fact]
	public void ChestGivesItsItemOnceAndStaysOpen()
	{
		Container c = null, e = null;
		var ps = Room(() =>
		{
			c = Thing<Container>("Chest", 0);
			c.ItemName = "Sword";
			c.Text = S("A sword");
			c.Mugshot = new Texture();
			e = Thing<Container>("Box", 3);
			e.ItemName = "Empty";
			e.Text = S("Nothing");
		});
		// Pushing the chest shows its text and mugshot, autosaves, sets Opened, stores Sword as 1
		// and plays the jingle once. A second push after closing shows nothing.
		World.Push();
		Assert.True(Shows("A sword") && Shows("Autosaved!") && Host.Textures.Contains(c.Mugshot));
		Assert.True(c.GetComponent<Animator>().GetBool("Opened"));
		Assert.Equal(1, PlayerPrefs.GetInt("Sword"));
		Assert.Single(Jingle.played);
		World.Press("Fire1");
		World.Push();
		Assert.False(Shows("A sword"));

		// The Empty box still opens and shows its text but plays no jingle and does not autosave:
		// SpawnX stays from the first save near x 0.
		Walk(ps, 3);
		World.Push();
		Assert.True(Shows("Nothing") && e.GetComponent<Animator>().GetBool("Opened"));
		Assert.Single(Jingle.played);
		Assert.True(PlayerPrefs.GetFloat("SpawnX") < 1);

		// On reload the chest starts opened with its collider off, while the empty box keeps its
		// collider enabled.
		Load("Room");
		Assert.True(c.GetComponent<Animator>().GetBool("Opened"));
		Assert.False(Hit(c));
		Assert.True(Hit(e));
	}

	[Fact]
	public void ImportantItemsRaiseTheirMaximumAndStayTaken()
	{
		var ps = Room(() =>
		{
			var h = Thing<ImportantItem>("Heart", 0);
			h.ItemName = "Heart1";
			h.HeartCapsule = true;
			h.Text = S("Health up");
			var m = Thing<ImportantItem>("Pack", 3);
			m.ItemName = "Pack1";
			m.MissileExpansion = true;
			m.Text = S("Missiles up");
		});
		var p = ps.Player.GetComponent<Player>();
		// The heart raises MaxHealth to 12, autosaves and removes its object, and the pack raises
		// MissilesMax from 0 to 2. MaxHealth is saved, so the reload keeps 12 and neither item
		// comes back.
		World.Push();
		Assert.True(Shows("Health up") && Shows("Autosaved!"));
		Assert.Equal(12, p.MaxHealth);
		Assert.Equal(0, p.MissilesMax);
		Assert.Null(GameObject.Find("Heart"));
		Assert.Single(Jingle.played);
		World.Press("Fire1");
		Walk(ps, 3);
		World.Push();
		Assert.Equal(2, p.MissilesMax);
		Assert.Equal(12, PlayerPrefs.GetInt("MaxHealth"));

		ps = Load("Room");
		Assert.Null(GameObject.Find("Heart") ?? GameObject.Find("Pack"));
		Assert.Equal(12, ps.Player.GetComponent<Player>().MaxHealth);
	}

	[Fact]
	public void WalkingIntoAnItemGivesItsXPSpawnsItsEffectAndRemovesIt()
	{
		var ps = Room(() =>
		{
			// A saved game: health 8 of 10, missiles 0 of 4.
			PlayerPrefs.SetInt("Health", 8);
			PlayerPrefs.SetInt("LauncherAmmoMax", 4);
			var a = World.Add<Item>("Orb", new Vector2(3, -0.3f));
			a.Health = 5;
			a.Missiles = 10;
			a.XP = 5;
			// A TargetLayers of -1 matches every layer. Far, at x 1.5 on the walk, only matches
			// layer 8 and is still present afterwards.
			a.TargetLayers = -1;
			a.Effect = Host.Prefab(new GameObject("Spark"));
			var b = World.Add<Item>("Far", new Vector2(1.5f, 0));
			b.XP = 7;
			b.TargetLayers = 1 << 8;
		});
		// The orb has touched the (untagged) floor since the start.
		Assert.NotNull(GameObject.Find("Orb"));
		Walk(ps, 3);
		var p = ps.Player.GetComponent<Player>();
		// Health 8 + 5 caps at 10 and missiles 0 + 10 cap at 4, and the spark spawns at the orb's
		// own position.
		Assert.Equal(10, p.Health);
		Assert.Equal(4, p.Missiles);
		Assert.Equal(5, p.XP);
		Assert.Null(GameObject.Find("Orb"));
		Assert.Equal(new Vector3(3, -0.3f, 0), GameObject.Find("Spark(Clone)").transform.position);
		Assert.NotNull(GameObject.Find("Far"));
	}

	[Fact]
	public void KeyBlockOpensWithItsKeyAlongWithItsLinkedBlocksForGood()
	{
		KeyBlock a = null, b = null;
		Room(() =>
		{
			a = Thing<KeyBlock>("Block", 0);
			b = Thing<KeyBlock>("Block2", 5);
			foreach (var k in new[] { a, b })
			{
				k.LockName = "Red";
				k.KeyName = "RedKey";
				k.Effect = Host.Prefab(new GameObject(k.name + "Fx"));
				k.Mugshots = Levels.Textures(2);
				k.LockedText = S("Locked");
				k.OpenText = S("Unlocked");
			}
			a.OtherKeyBlocks = new[] { b.transform };
		});
		// Without RedKey the block shows Locked and stays. With the key, Red is saved, both the
		// block and its linked Block2 deactivate and each spawns its Effect at its own position,
		// and after a reload both stay gone.
		World.Push();
		Assert.True(Shows("Locked") && On(a));
		World.Press("Fire1");
		PlayerPrefs.SetInt("RedKey", 1);
		World.Push();
		Assert.True(Shows("Unlocked"));
		Assert.Equal(1, PlayerPrefs.GetInt("Red"));
		Assert.False(On(a) || On(b));
		Assert.Equal(new Vector3(5, 0, 0), GameObject.Find("Block2Fx(Clone)").transform.position);
		Assert.NotNull(GameObject.Find("BlockFx(Clone)"));

		Load("Room");
		Assert.False(On(a) || On(b));
	}

	[Fact]
	public void FactorySwitchesSolveInOrderOneToFourAndResetOtherwise()
	{
		var s = new CoreSwitch[4];
		Transform[] t = null;
		PuzzleFactory f = null;
		var ps = Room(() =>
		{
			f = World.Add<PuzzleFactory>("Puzzle", default(Vector2));
			f.gameObject.AddComponent<AudioSource>();
			f.Sounds = Levels.Clips(2);
			// Transforms 0 to 3 are the switches, 4 to 7 start inactive, and slot 12 is
			// Playerspawn.
			t = f.Transforms = new Transform[21];
			for (int i = 0; i < 21; i++)
				t[i] = new GameObject("T" + i).transform;
			t[12] = GameObject.Find("Playerspawn").transform;
			for (int i = 0; i < 4; i++)
			{
				// Switch i stands at 7.5 - 1.5i, so switch 0 is at 7.5 and switch 3 at 3.
				var c = s[i] = Thing<CoreSwitch>("Switch" + i, 7.5f - 1.5f * i);
				c.ThePref = "Btn" + i;
				c.Message = "ButtonPressed" + (i + 1);
				c.MessageObj = f.transform;
				c.SFX = new AudioClip();
				c.Switches = new[] { new GameObject("Off").transform, new GameObject("On").transform };
				t[i] = c.transform;
				t[i + 4].gameObject.active = false;
			}
		});
		var played = f.GetComponent<AudioSource>().played;
		// Buttons 4, 3, 2, 1 stand left to right: walking right presses 4-3-2-1, then back left 1-2-3-4.
		int[] order = { 3, 2, 1, 0, 0, 1, 2, 3 };
		for (int i = 0; i < 8; i++)
		{
			Walk(ps, 7.5f - 1.5f * order[i]);
			World.Push();
			// The first press, on index 3, saves Btn3, plays its SFX, swaps its Off light for On
			// and activates Transforms[7].
			if (i == 0)
			{
				Assert.Equal(1, PlayerPrefs.GetInt("Btn3"));
				Assert.Contains(s[3].SFX, s[3].GetComponent<AudioSource>().played);
				Assert.True(!On(s[3].Switches[0]) && On(s[3].Switches[1]) && On(t[7]));
			}
			// 1.1 s after the wrong order 4-3-2-1, Sounds[1] plays, switch 0 is back with its
			// collider on, and Transforms[4] is hidden again.
			if (i == 3 || i == 7)
				Host.Run(1.1f);
			if (i == 3)
			{
				Assert.Equal(f.Sounds[1], played[0]);
				Assert.True(On(s[0]) && Hit(s[0]) && !On(t[4]));
			}
		}
		// The order 1-2-3-4 solves the puzzle: FactorySwitch becomes 1, Sounds[0] plays, the game
		// autosaves, Transforms[8] turns off and [10] on. On reload the PuzzleFactory is gone,
		// Transforms[4] shows and switch 0 stays hidden.
		Assert.Equal(1, PlayerPrefs.GetInt("FactorySwitch"));
		Assert.Equal(f.Sounds[0], played[1]);
		Assert.True(Shows("Autosaved!") && !On(t[8]) && On(t[10]));

		Load("Room");
		Assert.True(f == null && On(t[4]) && !On(t[0]));
	}

	[Fact]
	public void RainhallsSwitchMovesThePlatformToItsHeightAndShakesTheCamera()
	{
		var s = new PuzzleRainhallsSwitch[3];
		Transform[] st = null;
		var ps = Room(() =>
		{
			var r = World.Add<PuzzleRainhalls>("Rainhalls", default(Vector2));
			st = r.stuff = new Transform[9];
			for (int i = 0; i < 9; i++)
				st[i] = new GameObject("S" + i).transform;
			st[6] = GameObject.Find("Playerspawn").transform;
			for (int i = 0; i < 3; i++)
			{
				// The switches stand at x -4, -2 and 0 with num 0 to 2, so the push at the start
				// reaches Sw2.
				var w = s[i] = Thing<PuzzleRainhallsSwitch>("Sw" + i, 2 * i - 4);
				w.num = i;
				w.lights = new[] { new GameObject("Off").transform, new GameObject("On").transform };
				w.transform.parent = r.transform;
				st[i + 1] = w.transform;
			}
		});
		// Pushing Sw2 lowers stuff[0] to y -16, turns Sw2's collider off with lights[0] shown,
		// re-enables Sw0 with lights[1] shown, and turns stuff[4] on and stuff[5] off.
		World.Push();
		Assert.Equal(-16, st[0].position.y);
		Assert.True(!Hit(s[2]) && On(s[2].lights[0]) && !On(s[2].lights[1]));
		Assert.True(Hit(s[0]) && !On(s[0].lights[0]) && On(s[0].lights[1]));
		Assert.True(On(st[4]) && !On(st[5]));
		// Within ten frames the camera x differs from the player's x at least once, which shows
		// the shake.
		bool shook = false;
		for (int i = 0; i < 10; i++, Host.Frame())
			shook |= ps.Cam.position.x != ps.Player.transform.position.x;
		Assert.True(shook);
	}

	[Fact]
	public void ProgressDependantFollowsASavedValueOnceOrEveryFrame()
	{
		ProgressDependant w = null, l = null;
		Room(() =>
		{
			// The chest gives Key1. The wall checks Key1 only at load, so it stays until the
			// reload. The lamp checks every frame and, with Disable false, turns its renderer and
			// collider on once Key1 is set.
			var c = Thing<Container>("Chest", 0);
			c.ItemName = "Key1";
			c.Text = S("A key");
			w = World.Add<ProgressDependant>("Wall", new Vector2(5, 0));
			w.CheckVar = "Key1";
			l = Thing<ProgressDependant>("Lamp", 7);
			l.gameObject.AddComponent<Renderer>();
			l.CheckVar = "Key1";
			l.CheckInUpdate = true;
			l.Disable = false;
		});
		Assert.False(l.GetComponent<Renderer>().enabled || Hit(l));
		World.Push();
		Assert.True(l.GetComponent<Renderer>().enabled && Hit(l) && On(w));
		Load("Room");
		Assert.False(On(w));
	}

	[Fact]
	public void ProgressDependantWithTwoValuesActsOnlyWhenBothMatch()
	{
		// With Boss1 at 1 and Boss2 at 2, the object needing Checknum2 2 matches both values and
		// is switched off. The one needing 3 does not match and stays on.
		World.Level();
		PlayerPrefs.SetInt("Boss1", 1);
		PlayerPrefs.SetInt("Boss2", 2);
		var both = Dependant(2, true);
		var half = Dependant(3, false);
		Host.Frame();
		Assert.False(both.activeSelf);
		Assert.True(half.activeSelf);
	}

	/// <summary>
	/// Adds a ProgressDependant on Boss1 and Boss2 with the given second value. It returns the
	/// target object, which starts active or inactive as given.
	/// </summary>
	static GameObject Dependant(int n, bool on)
	{
		var d = World.Add<ProgressDependant>("PD", default(Vector2));
		d.CheckVar = "Boss1";
		d.CheckVar2 = "Boss2";
		d.Checknum2 = n;
		d.obj = new GameObject("Gate").transform;
		d.obj.gameObject.active = on;
		return d.obj.gameObject;
	}
}
