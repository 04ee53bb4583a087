/*
 * Drives the splash, menu and level scenes frame by frame through the Host harness, then checks
 * loaded level names, PlayerPrefs values, drawn labels and textures, played clips and sent RPCs.
 * Most tests begin with World.Fresh, either directly or through OpenMenu or Start. Tests then go
 * through the helpers Nav, Arrowed and PS rather than the harness itself. Nav turns a key string
 * such as "ddfdf" into axis pulses and Fire1 presses, so a whole menu path fits in one short
 * argument. Many run lengths sit just before and just after a wait the scene scripts are expected
 * to keep, so each such pair of asserts pins down a timing window.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class FlowTests
{
	[Fact]
	public void SplashLoadsTheMenuAfterItsWaits()
	{
		World.Fresh();
		Host.LoadLevel("Splash");
		var splash = GameObject.Find("StartGame").GetComponent<StartGame>();
		// The two runs bracket the sound cue: no clip has played after 1.9 s, and exactly one
		// clip, CaltaNiaSound, has played by 2.1 s.
		Host.Run(1.9f);
		Assert.Empty(splash.GetComponent<AudioSource>().played);
		Host.Run(0.2f);
		Assert.Equal(splash.CaltaNiaSound, splash.GetComponent<AudioSource>().played.Single());
		// At 6.5 s the scene is still Splash and at 7.5 s it is Menu, so the menu load must fall
		// between those two times.
		Host.Run(4.4f);
		Assert.Equal("Splash", Application.loadedLevelName);
		Host.Run(1);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void LevelSpawnsPlayerOneAtTheSavedSpawnOrTheDoor()
	{
		World.Fresh();
		// No DoorSpawn flag is set, so the player should appear at the saved SpawnX/SpawnY. Only y
		// is compared to one decimal place.
		PlayerPrefs.SetFloat("SpawnX", 3.5f);
		PlayerPrefs.SetFloat("SpawnY", 2);
		Host.LoadLevel("Factory Core");
		// One frame lets the spawn script run before the player's position is read.
		Host.Frame();
		var ps = GameObject.Find("Playerspawn").GetComponent<PlayerSpawn>();
		Assert.Equal(3.5f, ps.Player.transform.position.x);
		Assert.Equal(2, ps.Player.transform.position.y, 1);

		// Setting DoorSpawn makes the integer door coordinates win over the saved float spawn,
		// which is still in PlayerPrefs.
		PlayerPrefs.SetInt("DoorSpawn", 1);
		PlayerPrefs.SetInt("DoorSpawnX", -4);
		PlayerPrefs.SetInt("DoorSpawnY", 1);
		Host.LoadLevel("Factory Core");
		Host.Frame();
		ps = GameObject.Find("Playerspawn").GetComponent<PlayerSpawn>();
		Assert.Equal(-4, ps.Player.transform.position.x);
		Assert.Equal(1, ps.Player.transform.position.y, 1);
		// Within 0.1 s the DoorSpawn flag is expected back at 0, so the door position is consumed
		// by this one load.
		Host.Run(0.1f);
		Assert.Equal(0, PlayerPrefs.GetInt("DoorSpawn"));
	}

	// The row the menu draws its Arrow before.
	static object Arrowed(Menu m) => Host.Drawn[Host.Drawn.IndexOf(m.Arrow) + 1];

	/// <summary>
	/// Waits 3.05 s, just past the three-second input lock that
	/// MenuNewGameTakesInputAfterThreeSeconds checks, so the returned Menu takes navigation at
	/// once. With CreatedGame 1 the cursor starts on Load Game.
	/// </summary>
	static Menu OpenMenu(int created)
	{
		World.Fresh();
		PlayerPrefs.SetInt("CreatedGame", created);
		Host.LoadLevel("Menu");
		Host.Run(3.05f);
		return GameObject.Find("Menu").GetComponent<Menu>();
	}

	// d/u: Vertical1 down/up, l/r: Horizontal1, f: Fire1; each step then waits out the 0.15 s lock.
	static void Nav(string keys)
	{
		foreach (var k in keys)
			if (k == 'f')
				World.Press("Fire1");
			else
			{
				var axis = "lr".Contains(k) ? "Horizontal1" : "Vertical1";
				// 'd' and 'l' push -1 and 'u' and 'r' push +1. The axis is held for one frame and
				// then released, and the 0.2 s run outlasts the lock so the next key counts as a
				// new step.
				Host.SetAxis(axis, "dl".Contains(k) ? -1 : 1);
				Host.Frame();
				Host.SetAxis(axis, 0);
				Host.Run(0.2f);
			}
	}

	static PlayerSpawn PS() => GameObject.Find("Playerspawn").GetComponent<PlayerSpawn>();

	/// <summary>
	/// Runs one frame after the load so spawn-time work (second player, music, first save) is done
	/// before the PlayerSpawn is returned.
	/// </summary>
	static PlayerSpawn Start(int players, int created = 0)
	{
		World.Fresh();
		PlayerPrefs.SetInt("Playercount", players);
		PlayerPrefs.SetInt("CreatedGame", created);
		Host.LoadLevel("Factory Core");
		Host.Frame();
		return PS();
	}

	[Fact]
	public void MenuNewGameTakesInputAfterThreeSeconds()
	{
		World.Fresh();
		PlayerPrefs.SetInt("XP", 5);
		Host.LoadLevel("Menu");
		// A Fire1 press at 2.9 s is ignored and the level stays Menu. At 3.1 s the rows are drawn
		// with the arrow on New Game, because CreatedGame is unset.
		Host.Run(2.9f);
		Nav("f");
		Assert.Equal("Menu", Application.loadedLevelName);
		Host.Run(0.2f);
		Assert.Equal(new[] { "v1.0", "New Game", "Load Game", "Multiplayer", "Options", "Quit" }, Host.Labels);
		Assert.Equal("New Game", Arrowed(GameObject.Find("Menu").GetComponent<Menu>()));
		// Choosing New Game loads Factory Core at once, clears XP from 5 to 0 and marks
		// CreatedGame as 1.
		Nav("f");
		Assert.Equal("Factory Core", Application.loadedLevelName);
		Assert.Equal(0, PlayerPrefs.GetInt("XP"));
		Assert.Equal(1, PlayerPrefs.GetInt("CreatedGame"));
	}

	[Fact]
	public void MenuCursorLoadGameQuitAndPublicCalls()
	{
		// CreatedGame 1 puts the arrow on Load Game first.
		var m = OpenMenu(1);
		var played = m.GetComponent<AudioSource>().played;
		Assert.Equal("Load Game", Arrowed(m));
		// Neither Fire1 on Load Game nor a direct LoadGame call leaves Menu here, since no
		// SavedScene is stored yet. Once NewGame has written one below, the same choice loads
		// Factory Core.
		Nav("f");
		m.LoadGame();
		Host.Frame();
		Assert.Equal("Menu", Application.loadedLevelName);
		// Holding down for 0.35 s fits three moves at one per 0.15 s lock, each playing
		// MenuSounds[0]: Load Game to Multiplayer, Options, then Quit. Holding another second adds
		// no sound because Quit is the last row.
		Host.SetAxis("Vertical1", -1);
		Host.Run(0.35f);
		Assert.Equal(3, played.Count(c => c == m.MenuSounds[0]));
		Host.Run(1);
		Host.SetAxis("Vertical1", 0);
		Assert.Equal(3, played.Count(c => c == m.MenuSounds[0]));
		Assert.Equal("Quit", Arrowed(m));
		// Three MenuSounds[1] plays are expected from the four selections so far: Fire1 on Load
		// Game, LoadGame, Options and Multiplayer.
		m.Options();
		m.Multiplayer();
		Assert.Equal(3, played.Count(c => c == m.MenuSounds[1]));
		Assert.False(Host.Quit);
		// Fire1 on Quit and a direct Quit call each set Host.Quit. The flag is cleared between
		// them so the second check proves the direct call alone.
		Nav("f");
		Assert.True(Host.Quit);
		Host.Quit = false;
		m.Quit();
		Assert.True(Host.Quit);

		// NewGame resets XP and stores Factory Core as SavedScene. In the reloaded menu, Fire1 on
		// the starting row (Load Game, since CreatedGame is now set) loads that saved scene.
		PlayerPrefs.SetInt("XP", 5);
		m.NewGame();
		Host.Run(0.1f);
		Assert.Equal(0, PlayerPrefs.GetInt("XP"));
		Assert.Equal("Factory Core", PlayerPrefs.GetString("SavedScene"));
		Host.LoadLevel("Menu");
		Host.Run(3.05f);
		Nav("f");
		Assert.Equal("Factory Core", Application.loadedLevelName);
	}

	[Fact]
	public void LocalMatchCyclesTheCharacterAndSpawnsIt()
	{
		OpenMenu(0);
		// From New Game the keys go down twice to Multiplayer, Fire1, then down once and Fire1
		// again. The second string presses left once and right three times to cycle the character,
		// then down and Fire1 to start. The net result is Character 2 and PVPFactory, whose spawn
		// uses the Player2 prefab.
		Nav("ddfdf");
		Nav("lrrrdf");
		Assert.Equal("PVPFactory", Application.loadedLevelName);
		Assert.Equal(2, PlayerPrefs.GetInt("Character"));
		Host.Frame();
		Assert.Equal("Player2(Clone)", PS().Player.name);
	}

	[Fact]
	public void HostLobbyFillsSlotsAndStartsTheMatch()
	{
		var m = OpenMenu(0);
		// The key path opens Multiplayer and then the hosting screen and starts a server. The
		// asserts read the port, the registration triple and the RPCs sent on start.
		Nav("ddfddfdff");
		Assert.True(Network.isServer);
		Assert.Equal(27000, Host.ServerPort);
		Assert.Equal(new[] { "TypeName", "ServerName", "An awesome server!" }, Host.Registration);
		Assert.Contains("ServerName", Host.RPCs);
		Assert.Contains("IAmConnected", Host.RPCs);
		// Up and Fire1 is Back, which stops the server and clears the registration. Down and Fire1
		// hosts again.
		Nav("uf");
		Assert.False(Network.isServer);
		Assert.Null(Host.Registration);
		Nav("df");
		Assert.True(Network.isServer);

		// Four clients report in. Only A, B and C get SetPlayer and a slot after the host's own
		// UserName row, while D is shown as a join message. Four UpdateNamesRPC calls go out, one
		// per report.
		foreach (var n in new[] { "A", "B", "C", "D" })
			m.IAmConnected(n);
		Host.Frame();
		Assert.Equal(new[] { "v1.0", "Back", "Start Game", "UserName: 0", "A: 0", "B: 0", "C: 0", "D has joined the server!" }, Host.Labels);
		Assert.Equal(3, Host.RPCs.Count(r => r == "SetPlayer"));
		Assert.Equal(4, Host.RPCs.Count(r => r == "UpdateNamesRPC"));

		// The host's start, character and match RPCs all go out, Character is stored as 1, and
		// PVPFactory loads. A frame later a player has spawned.
		Nav("frf");
		Assert.Contains("StartServerGameRPC", Host.RPCs);
		Assert.Contains("ChangeCharacterRPC", Host.RPCs);
		Assert.Contains("StartMatchRPC", Host.RPCs);
		Assert.Equal(1, PlayerPrefs.GetInt("Character"));
		Assert.Equal("PVPFactory", Application.loadedLevelName);
		Host.Frame();
		Assert.NotNull(PS().Player);
	}

	[Fact]
	public void JoinUsesTheTypedPortTakesItsSlotAndFollowsItsPlayer()
	{
		var m = OpenMenu(0);
		Nav("ddfddfddfu");
		// As the start runs it: a port that is not a number is logged, no connect, still the join screen.
		Host.LogExceptions = true;
		Host.Type(0, "localhost");
		Host.Type(1, "27o15");
		Host.Frame();
		Nav("f");
		Assert.StartsWith("FormatException", Assert.Single(Host.Log));
		Assert.Null(Host.ConnectedAddress);
		Assert.Equal("Join", Host.Labels[2]);
		// With a numeric port the join connects to the typed address and port and stores the port
		// text as SavedPort.
		Host.Type(1, "27015");
		Host.Frame();
		Nav("f");
		Assert.Equal("localhost", Host.ConnectedAddress);
		Assert.Equal(27015, Host.ConnectedPort);
		Assert.Equal("27015", PlayerPrefs.GetString("SavedPort"));
		Assert.True(Network.isClient);
		Assert.Contains("IAmConnected", Host.RPCs);
		// Back disconnects. A direct JoinGame call then puts Start Game in the third label, where
		// the join screen had Join.
		Nav("uf");
		Assert.False(Network.isClient);
		m.JoinGame();
		Host.Frame();
		Assert.Equal("Start Game", Host.Labels[2]);

		// SetPlayer only takes hold for this client's own name in a valid slot. Slot 1 for another
		// name and slot 9 both leave MPPlayerNum at 0, while slot 2 for UserName sets it to 2.
		m.SetPlayer(1, "Other");
		m.SetPlayer(9, "UserName");
		Assert.Equal(0, PlayerPrefs.GetInt("MPPlayerNum"));
		m.SetPlayer(2, "UserName");
		Assert.Equal(2, PlayerPrefs.GetInt("MPPlayerNum"));
		m.ServerName("Srv");
		Assert.Equal("Srv", m.gameName);
		m.UpdateNamesRPC("H", "Other", "UserName", "None");
		// ChangeCharacterRPC(1, 2) sets Other to 2, while slots 4 and -1 change nothing. After
		// StartServerGameRPC, a left press changes this client's own slot 2 and sends
		// ChangeCharacterRPC.
		m.ChangeCharacterRPC(1, 2);
		m.ChangeCharacterRPC(4, 1);
		m.ChangeCharacterRPC(-1, 1);
		m.StartServerGameRPC();
		Nav("l");
		Assert.Equal(new[] { "H: 0", "Other: 2", "UserName: 2", "None: 0" }, Host.Labels.Skip(3));
		Assert.Contains("ChangeCharacterRPC", Host.RPCs);

		// StartMatchRPC loads the match with the Player1 prefab. One frame after the player moves,
		// the camera sits at the player's x with z at -10.
		m.StartMatchRPC("Factory");
		Host.Run(0.05f);
		var ps = PS();
		Assert.Equal("Player1(Clone)", ps.Player.name);
		ps.Player.transform.position = new Vector3(5, 0, 0);
		Host.Frame();
		Assert.Equal(5, ps.Cam.position.x);
		Assert.Equal(-10, ps.Cam.position.z);
	}

	[Fact]
	public void LevelStartAddsPlayerTwoPlaysMusicSavesANewGameOnceShowsTheArea()
	{
		// With two players and CreatedGame 1, the level spawns Player2 and starts Music. It
		// records the new game by raising CreatedGame to 2 and saving the scene.
		var ps = Start(2, 1);
		Assert.Equal("Player2(Clone)", ps.Player2.name);
		Assert.Same(ps.Music, ps.GetComponent<AudioSource>().clip);
		Assert.True(ps.GetComponent<AudioSource>().isPlaying);
		Assert.Equal(2, PlayerPrefs.GetInt("CreatedGame"));
		Assert.Equal("Factory Core", PlayerPrefs.GetString("SavedScene"));
		// The area name shows on the first frame with areanamenow set. The flag is already cleared
		// on the next frame, so it is true for one frame only.
		Host.Frame();
		Assert.Equal("Factory Core", ps.AreaText.GetComponent<Text>().text);
		Assert.True(ps.AreaText.GetComponent<Animator>().GetBool("areanamenow"));
		Host.Frame();
		Assert.False(ps.AreaText.GetComponent<Animator>().GetBool("areanamenow"));

		// With CreatedGame already at 2, a reload leaves SavedScene untouched, so the first save
		// happens once per new game.
		PlayerPrefs.SetString("SavedScene", "X");
		Host.LoadLevel("Factory Core");
		Host.Frame();
		Assert.Equal("X", PlayerPrefs.GetString("SavedScene"));
	}

	[Fact]
	public void AutoSaveWritesTheSpotAndShowsAutosavedForTwoSeconds()
	{
		var ps = World.Level();
		var p = ps.Player.GetComponent<Player>();
		// Walking right for 0.5 s takes the player past x 1, so the saved SpawnX can be told apart
		// from the start spot.
		Host.SetAxis("Horizontal1", 1);
		Host.Run(0.5f);
		Host.SetAxis("Horizontal1", 0);
		p.Health = 7;
		ps.SendMessage("AutoSave");
		Assert.True(PlayerPrefs.GetFloat("SpawnX") > 1);
		Assert.Equal(p.transform.position.x, PlayerPrefs.GetFloat("SpawnX"));
		Assert.Equal(p.transform.position.y, PlayerPrefs.GetFloat("SpawnY"));
		Assert.Equal("Factory Core", PlayerPrefs.GetString("SavedScene"));
		Assert.Equal(7, PlayerPrefs.GetInt("Health"));
		// The Autosaved! label is still drawn at 1.9 s and is gone by 2.05 s.
		Host.Run(1.9f);
		Assert.Contains("Autosaved!", Host.Labels);
		Host.Run(0.15f);
		Assert.DoesNotContain("Autosaved!", Host.Labels);
	}

	[Fact]
	public void DeathStartsGameOverAndContinueChoosesTheLevelOrTheMenu()
	{
		var ps = World.Level();
		PlayerPrefs.SetString("SavedScene", "Factory Core");
		// No Fade texture is drawn 1.1 s into the level.
		Host.Run(1.1f);
		Assert.DoesNotContain(ps.Fade, Host.Textures);
		// Into the spikes at x 12.
		Host.SetAxis("Horizontal1", 1);
		Host.Run(4);
		Assert.Contains(ps.Fade, Host.Textures);
		// After the death the Fade texture is up, and 1.6 s later the game-over music, the four
		// labels and GameOverTextures[2] appear.
		Host.Run(1.6f);
		Assert.Same(ps.GameOverMusic[0], ps.GetComponent<AudioSource>().clip);
		Assert.Equal(new[] { "GAME OVER", "Continue?", "Yes", "No" }, Host.Labels);
		Assert.Contains(ps.GameOverTextures[2], Host.Textures);
		// Right then left brings the choice back to Yes. Fire1 then reloads the saved level, so
		// the old PlayerSpawn is destroyed and compares equal to null.
		Host.SetAxis("Horizontal1", 1);
		Host.Frame();
		Host.SetAxis("Horizontal1", -1);
		Host.Frame();
		Host.SetAxis("Horizontal1", 0);
		World.Press("Fire1");
		Assert.True(ps == null);

		Host.SetAxis("Horizontal1", 1);
		// Fire1 chooses once the screen comes up, 3 s after the death on the spikes.
		Host.Run(6);
		World.Press("Fire1");
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void PauseFreezesTimeAndCharacterSwitchAddsOrRemovesPlayerTwo()
	{
		var ps = World.Level();
		PlayerPrefs.SetInt("PiUnlocked", 1);
		// The first CharacterSwitch press, before pausing, adds no second player.
		World.Press("CharacterSwitch");
		Assert.True(ps.Player2 == null);
		World.Press("Pause");
		Assert.Equal(0, Time.timeScale);
		Assert.Contains("Paused", Host.Labels);
		// While paused, half a second of axis input does not move the player, and Fire1 spawns no
		// Shot.
		var x = ps.Player.transform.position.x;
		Host.SetAxis("Horizontal1", 1);
		Host.Run(0.5f);
		Host.SetAxis("Horizontal1", 0);
		Assert.Equal(x, ps.Player.transform.position.x);
		World.Press("Fire1");
		Assert.Null(GameObject.Find("Shot(Clone)"));

		ps.BossLock(true);
		World.Press("CharacterSwitch");
		Assert.True(ps.Player2 == null);
		ps.BossLock(false);
		World.Press("CharacterSwitch");
		// Player2 appears at the first player's x and Playercount becomes 2. A second press
		// removes it and sets Playercount to 1, and with PiUnlocked cleared the switch adds
		// nobody.
		Assert.Equal(x, ps.Player2.transform.position.x);
		Assert.Equal(2, PlayerPrefs.GetInt("Playercount"));
		World.Press("CharacterSwitch");
		Assert.True(ps.Player2 == null);
		Assert.Equal(1, PlayerPrefs.GetInt("Playercount"));
		PlayerPrefs.SetInt("PiUnlocked", 0);
		World.Press("CharacterSwitch");
		Assert.True(ps.Player2 == null);

		World.Press("Pause");
		Assert.Equal(1, Time.timeScale);
		Assert.DoesNotContain("Paused", Host.Labels);
	}

	[Fact]
	public void CameraFollowsShakesAndFades()
	{
		var ps = World.Level();
		// MoveToVector and StopY put the player at (3, 5) and hold y there, and the camera centres
		// on that point.
		ps.MoveToVector(new Vector2(3, 5));
		ps.StopY();
		Host.Run(0.5f);
		Assert.Equal(5, ps.Player.transform.position.y);
		Assert.Equal(3, ps.Cam.position.x);
		Assert.Equal(5, ps.Cam.position.y);
		// CamShake(4) moves the camera x by between 0.01 and 0.8 during the next 12 frames and
		// leaves it back at x 3 afterwards.
		ps.CamShake(4);
		float most = 0;
		for (int i = 0; i < 12; i++, Host.Frame())
			most = System.Math.Max(most, System.Math.Abs(ps.Cam.position.x - 3));
		Assert.InRange(most, 0.01f, 0.8f);
		Assert.Equal(3, ps.Cam.position.x);
		ps.FadeOut();
		Host.Run(1);
		Assert.Contains(ps.Fade, Host.Textures);
		ps.FadeIn();
		Host.Run(1.1f);
		Assert.DoesNotContain(ps.Fade, Host.Textures);

		// With Player2 moved to x 4, the camera is expected at x 2, between the two players.
		ps = Start(2);
		ps.Player2.transform.position = new Vector3(4, 0, 0);
		Host.Frame();
		Assert.Equal(2, ps.Cam.position.x, 2);
		// HideP2(true) deactivates Player2, and HideP2(false) brings it back at the first player's
		// x.
		ps.HideP2(true);
		Assert.False(ps.Player2.activeSelf);
		ps.HideP2(false);
		Assert.Equal(ps.Player.transform.position.x, ps.Player2.transform.position.x);
	}

	[Fact]
	public void MusicCallsAndRelaysReachBothPlayers()
	{
		var ps = Start(2);
		var src = ps.GetComponent<AudioSource>();
		var clip = new AudioClip();
		// ChangeMusic and ResetMusic each finish within 1.1 s, and StopMusic brings the volume to
		// 0 within a second. Call plays ComCall on SFXSource, and the music volume is back above 0
		// 1.6 s after the call.
		ps.SendMessage("ChangeMusic", clip);
		Host.Run(1.1f);
		Assert.Same(clip, src.clip);
		ps.SendMessage("ResetMusic");
		Host.Run(1.1f);
		Assert.Same(ps.Music, src.clip);
		ps.StopMusic();
		Host.Run(1);
		Assert.True(src.volume <= 0);
		ps.SendMessage("Call");
		Host.Run(0.4f);
		Assert.Same(ps.ComCall, ps.SFXSource.GetComponent<AudioSource>().clip);
		Host.Run(1.2f);
		Assert.True(src.volume > 0);
		ps.NewItemSound();
		Assert.Single(ps.TextManager.GetComponent<AudioSource>().played);

		// Each relay reaches both players: Heal takes health from 1 to 10, and RefillAmmo sets
		// missiles to LauncherAmmoMax 4. Health2 in PlayerPrefs also ends at 10.
		PlayerPrefs.SetInt("LauncherAmmoMax", 4);
		var both = new[] { ps.Player.GetComponent<Player>(), ps.Player2.GetComponent<Player>() };
		foreach (var p in both)
			p.Health = 1;
		ps.NewItem();
		ps.Heal();
		ps.RefillAmmo();
		ps.DisableControl();
		ps.FaceLeft();
		ps.BossLock(true);
		ps.StopY();
		ps.LevelLoad();
		foreach (var p in both)
		{
			Assert.Equal(10, p.Health);
			Assert.Equal(4, p.Missiles);
			Assert.False(p.Control);
			Assert.False(p.FacingRight);
			Assert.True(p.Bosslock);
			Assert.Equal(RigidbodyConstraints2D.FreezePositionY, p.GetComponent<Rigidbody2D>().constraints);
		}
		Assert.Equal(10, PlayerPrefs.GetInt("Health2"));
		ps.EnableControl();
		ps.FaceRight();
		Assert.True(both.All(p => p.Control && p.FacingRight));
	}
}
