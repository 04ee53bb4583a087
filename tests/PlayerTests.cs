using UnityEngine;
using Xunit;

public class PlayerTests
{
	static PlayerSpawn Load()
	{
		Host.LoadLevel("Factory Core");
		// Runs 2/60 seconds, two frames at 60 per second, before looking up the spawn.
		Host.Run(2 / 60f);
		return GameObject.Find("Playerspawn").GetComponent<PlayerSpawn>();
	}

	/// <summary>
	/// Reads the Player component from the spawn's first player object.
	/// </summary>
	static Player P(PlayerSpawn ps) => ps.Player.GetComponent<Player>();
	static TextManager Tm() => GameObject.Find("TextManager").GetComponent<TextManager>();

	// A thing with a trigger box at pos, on the layer the wall check doesn't meet.
	static T At<T>(Vector2 pos) where T : Component
	{
		var c = World.Add<T>(typeof(T).Name, pos);
		c.gameObject.layer = Levels.ThingLayer;
		c.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
		return c;
	}

	static void Hazard(Vector2 pos, int dmg)
	{
		// Damage is set after creation, so each test picks how much health one hit removes.
		Levels.Hazard("Spikes", pos, -1, 0.5f).Damage = dmg;
	}

	[Fact]
	public void PlayersWalkWithTheirAxisFaceTheirWayAndStopAtAWallOnlyWithControl()
	{
		World.Fresh();
		PlayerPrefs.SetInt("Playercount", 2);
		var ps = Load();
		// Player2 is present here only because Playercount was set to 2 before the load.
		Player p = P(ps), p2 = ps.Player2.GetComponent<Player>();
		// Player 2's body at the same spot holds player 1's wall check for a few frames first.
		Host.SetAxis("Horizontal1", -1);
		Host.Run(0.6f);
		Assert.True(p.transform.position.x < -2);
		// Player 2 stays at x 0 within three decimals, showing that Horizontal1 moves only player
		// 1.
		Assert.Equal(0, p2.transform.position.x, 3);
		Assert.False(p.FacingRight);
		// Facing left shows as a negative x scale as well as FacingRight being false.
		Assert.True(p.transform.localScale.x < 0);

		ps.SendMessage("DisableControl");
		// One frame lets the disabled control take effect before x is recorded.
		Host.Frame();
		var x = p.transform.position.x;
		Host.Run(0.2f);
		Assert.Equal(x, p.transform.position.x, 3);

		ps.SendMessage("EnableControl");
		Host.SetAxis("Horizontal1", 0);
		Host.SetAxis("Horizontal2", 1);
		// The wall is centred at x 3 and is 1 wide, so its left face sits at x 2.5.
		Levels.Box("Wall", new Vector2(3, 0), new Vector2(1, 3));
		Host.Run(1);
		Assert.Equal(x, p.transform.position.x, 3);
		Assert.True(p2.FacingRight);
		// Player 2 stops short of the wall face with zero horizontal velocity.
		Assert.InRange(p2.transform.position.x, 1.5f, 2.1f);
		Assert.Equal(0, p2.GetComponent<Rigidbody2D>().velocity.x);
		Host.SetAxis("Horizontal2", -1);
		Host.Run(0.3f);
		// Walking away from the wall is not blocked.
		Assert.True(p2.transform.position.x < 1);
	}

	[Fact]
	public void HazardHurtsThePlayerAndAtZeroHealthTheGameOverStartsWithTheBodyStill()
	{
		World.Fresh();
		var ps = Load();
		var p = P(ps);
		var hurt = GameObject.Find("PlayerHurtEff").GetComponent<Animator>();
		Hazard(p.transform.position, 4);
		// Steps at most 9 frames, stopping once health leaves 10; 10 minus 4 leaves 6.
		for (int i = 0; i < 9 && p.Health == 10; i++)
			Host.Frame();
		Assert.Equal(6, p.Health);
		Assert.True(hurt.GetBool("Hurt"));
		Assert.DoesNotContain("GAME OVER", Host.Labels);

		// A 10-damage hit on 6 health is expected to leave exactly 0.
		Hazard(p.transform.position, 10);
		Host.Run(0.1f);
		Assert.Equal(0, p.Health);
		Assert.Contains("GAME OVER", Host.Labels);
		// Choosing on the game-over screen leaves the body where it fell.
		var x = p.transform.position.x;
		Host.SetAxis("Horizontal1", -1);
		Host.Run(0.5f);
		Assert.Equal(x, p.transform.position.x);
	}

	[Fact]
	public void SaveAndAReloadOfTheLevelKeepThePlayersHealthAndXP()
	{
		World.Fresh();
		var ps = Load();
		var p = P(ps);
		Hazard(p.transform.position, 3);
		var orb = World.Add<Item>("Orb", p.transform.position);
		orb.XP = 5;
		// A layer mask of -1 has every bit set, so the orb targets any layer.
		orb.TargetLayers = -1;
		Host.Run(0.1f);
		ps.SendMessage("Save");
		p = P(Load());
		// After the reload, 10 minus 3 gives 7 health, and the orb's 5 XP is kept.
		Assert.Equal(7, p.Health);
		Assert.Equal(5, p.XP);
	}

	[Fact]
	public void PushTalksToAnNpcWhoseTextTakesControlAndGivesItsItemOnce()
	{
		World.Fresh();
		var ps = Load();
		var p = P(ps);
		var tm = Tm();
		// The NPC sits on the player so its trigger box overlaps the player's.
		var npc = At<NPC>(p.transform.position);
		npc.Mugshot = new Texture();
		npc.Text = new[] { "Hi", "Bye" };
		npc.GiveItem = npc.HasItemSound = true;
		npc.ItemVar = "Gift";
		npc.TextGiveItem = new[] { "Take it" };
		npc.TextGivenItem = new[] { "Enjoy" };
		// One frame lets the overlap register before up is held.
		Host.Frame();
		Host.SetAxis("Vertical1", 1);
		Host.Run(0.2f);
		Assert.Contains("Hi", Host.Labels);
		Assert.Contains(npc.Mugshot, Host.Textures);
		Assert.False(p.Control);
		World.Press("Fire1");
		Host.Run(0.1f);
		Assert.Equal(1, tm.TextNum);
		Assert.Contains("Bye", Host.Labels);
		Assert.Equal(0, PlayerPrefs.GetInt("Gift"));
		// Fire1 during text advances lines and spawns no shot.
		Assert.Null(GameObject.Find("Shot(Clone)"));
		World.Press("Fire1");
		Host.Run(0.1f);
		Assert.Contains("Take it", Host.Labels);
		// Pressing past the last line runs TextGiveItem and sets the Gift preference to 1.
		Assert.Equal(1, PlayerPrefs.GetInt("Gift"));
		Assert.Single(tm.GetComponent<AudioSource>().played);
		Assert.Contains("Autosaved!", Host.Labels);
		World.Press("Fire1");
		Assert.True(p.Control);
		Assert.Null(GameObject.Find("Shot(Clone)"));
		Assert.DoesNotContain("Take it", Host.Labels);

		// Held since the first push: no second talk until pushed again.
		Host.Run(0.2f);
		// Up is still held from the first push, so no second talk starts yet.
		Assert.DoesNotContain("Enjoy", Host.Labels);
		Host.SetAxis("Vertical1", 0);
		Host.Frame();
		World.Push();
		Assert.Contains("Enjoy", Host.Labels);
		World.Press("Fire1");
		// The given-item text plays no second item sound.
		Assert.Single(tm.GetComponent<AudioSource>().played);
		Assert.True(p.Control);
	}

	[Fact]
	public void RestoreAsksAndOnYesSavesHealsAndRefillsOnNoDoesNothing()
	{
		World.Fresh();
		PlayerPrefs.SetInt("LauncherAmmoMax", 4);
		var ps = Load();
		var p = P(ps);
		var tm = Tm();
		var r = At<Restore>(p.transform.position);
		r.Text = "Rest?";
		r.Health = r.Ammo = true;
		Hazard(p.transform.position, 4);
		Host.Run(0.1f);
		World.Push();
		// Answer is 0 while the question is open.
		Assert.Equal(0, tm.Answer);
		Assert.Contains("Rest?", Host.Labels);
		Assert.Contains("No", Host.Labels);
		Assert.False(p.Control);
		World.Press("Fire1");
		Host.Frame();
		Assert.Equal(1, tm.Answer);
		Assert.Equal(10, p.Health);
		Assert.Equal(4, p.Missiles);
		Assert.Equal("Factory Core", PlayerPrefs.GetString("SavedScene"));
		Assert.True(p.Control);

		// The saved scene is cleared so the No branch can be checked for not saving.
		PlayerPrefs.SetString("SavedScene", "");
		Hazard(p.transform.position, 4);
		Host.Run(0.1f);
		p.Missiles = 0;
		World.Push();
		// One frame of right moves the choice to No, which gives Answer 2.
		Host.SetAxis("Horizontal1", 1);
		Host.Frame();
		Host.SetAxis("Horizontal1", 0);
		World.Press("Fire1");
		Host.Frame();
		Assert.Equal(2, tm.Answer);
		Assert.Equal(6, p.Health);
		Assert.Equal(0, p.Missiles);
		Assert.Equal("", PlayerPrefs.GetString("SavedScene"));
		Assert.True(p.Control);
	}

	[Fact]
	public void DontEnableControl2KeepsControlOffAcrossChainedTextsUntilOff()
	{
		World.Fresh();
		var ps = Load();
		var p = P(ps);
		var tm = Tm();
		tm.SendMessage("TextManagerDontEnableControl2");
		ps.SendMessage("NewText", new[] { "a", "b" });
		// The first press leaves TextNum at 0, and the second advances it to 1.
		World.Press("Fire1");
		Assert.Equal(0, tm.TextNum);
		World.Press("Fire1");
		Assert.Equal(1, tm.TextNum);
		ps.SendMessage("NewText", new[] { "c" });
		Host.Frame();
		Assert.Equal(0, tm.TextNum);
		Assert.Contains("c", Host.Labels);
		World.Press("Fire1");
		// The labels clear after the last line, but control stays off.
		Assert.Empty(Host.Labels);
		Assert.False(p.Control);

		// With the flag off, finishing the next text gives control back.
		tm.SendMessage("TextManagerDontEnableControl2Off");
		ps.SendMessage("NewText", new[] { "d" });
		Host.Frame();
		World.Press("Fire1");
		Assert.True(p.Control);
	}
}
