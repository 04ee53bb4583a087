/*
 * Integration tests for the scripted story scenes: each test builds a small level "Cut" on top of
 * Factory Core through a builder such as Slime or Castle, walks the player into a CutsceneTrigger,
 * pages through text with Fire1, and then checks the actors, cameras and PlayerPrefs flags the
 * scene leaves behind. Load wipes the world, registers the builder and loads the level. Reload
 * loads it again, so a test can check that a played or finished scene has removed itself, which
 * shows as the lookup of "Cutscene" returning null. Walk and Read are bounded loops that fail
 * through Assert instead of hanging.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class CutsceneTests
{
	/// <summary>
	/// A property rather than a cached field, so each access finds the player under the current
	/// Playerspawn, including after a reload.
	/// </summary>
	static Player P => GameObject.Find("Playerspawn").GetComponent<PlayerSpawn>().Player.GetComponent<Player>();
	static TextManager TM => GameObject.Find("TextManager").GetComponent<TextManager>();

	// A fresh world in level "Cut": Factory Core plus what build adds; returns the object named "Cutscene".
	static GameObject Load(Action build)
	{
		World.Fresh();
		// The registered build runs Factory Core first and the test's builder second, so builders
		// such as Intro can already find Playerspawn and TextManager.
		Host.RegisterLevel("Cut", () => { Levels.FactoryCore(); build(); });
		return Reload();
	}

	// Reloads "Cut" where the last AutoSave put the player (x 0 before any), often inside a used trigger.
	static GameObject Reload()
	{
		Host.LoadLevel("Cut");
		// A twentieth of a second lets the freshly loaded scenes act on their saved flags before
		// the lookup; the tests treat a null result as the scene having removed itself.
		Host.Run(0.05f);
		return GameObject.Find("Cutscene");
	}

	/// <summary>
	/// Scenes are named "Cutscene" by default, the name Reload and Trigger's default message use; a
	/// second scene object, as in Swamp and Pit, gets its own name so it is not the one Reload
	/// returns.
	/// </summary>
	static T New<T>(string name = "Cutscene") where T : Component => new GameObject(name).AddComponent<T>();

	// A prop: camera (off), animator, kinematic body, collider (off), out of the player's way.
	static Transform Go(string name, float x = 0, float y = 3)
	{
		var go = new GameObject(name);
		go.transform.position = new Vector2(x, y);
		// Camera and collider start disabled and the body kinematic, so tests can see the scene
		// switch them on or release the body, as Slime checks afterwards.
		go.AddComponent<Camera>().enabled = false;
		go.AddComponent<Animator>();
		go.AddComponent<Rigidbody2D>().isKinematic = true;
		go.AddComponent<BoxCollider2D>().enabled = false;
		return go.transform;
	}

	// A scene's trigger area at x under the cutscene object, named after its message, on the layer the wall check doesn't meet.
	static Transform Trigger(Component cut, float x, string msg = "Cutscene")
	{
		var t = new GameObject(msg + "Trigger");
		t.layer = Levels.ThingLayer;
		t.transform.parent = cut.transform;
		t.transform.position = new Vector2(x, 0);
		var b = t.AddComponent<BoxCollider2D>();
		b.isTrigger = true;
		// Half a unit wide and two high, centred at y 0, so a player walking along the floor
		// passes through it.
		b.size = new Vector2(0.5f, 2);
		// The trigger points at the scene and carries its message; Walk treats this trigger object
		// being destroyed as the sign that it fired.
		var c = t.AddComponent<CutsceneTrigger>();
		c.Cutscene = cut.gameObject;
		c.Message = msg;
		return t.transform;
	}

	/// <summary>
	/// Pages("s", 3) gives s0, s1, s2; the distinct labels let tests check through Host.Labels
	/// which page was shown.
	/// </summary>
	static string[] Pages(string s, int n) => Enumerable.Range(0, n).Select(i => s + i).ToArray();

	// The player walks right until the trigger of that message (untouched so far, though it lies on the floor) is used.
	static void Walk(string msg = "Cutscene")
	{
		var t = GameObject.Find(msg + "Trigger");
		Assert.True(t);
		Host.SetAxis("Horizontal1", 1);
		// At most 600 frames; the loop ends as soon as the trigger is destroyed, since a destroyed
		// Unity object tests false.
		for (int i = 0; i < 600 && t; i++)
			Host.Frame();
		// The axis is released before the assert so the player does not carry on into the next
		// trigger.
		Host.SetAxis("Horizontal1", 0);
		Assert.False(t);
	}

	// Turns pages with Fire1 until done (bounded).
	static void Read(Func<bool> done)
	{
		// One press per iteration; 6000 presses bound a scene that never finishes, and the final
		// assert reports it.
		for (int i = 0; i < 6000 && !done(); i++)
			World.Press("Fire1");
		Assert.True(done());
	}

	static void Slime()
	{
		var s = New<CutsceneSlime>();
		s.Cam = Go("Cam");
		s.Text = Pages("s", 3);
		s.Bot = Go("Bot", 10);
		s.BotAnim = s.Bot.GetComponent<Animator>();
		s.Block = Go("Block", -3);
		Trigger(s, 3);
	}

	[Fact]
	public void SlimeSceneStartsWhenThePlayerWalksIntoItsTrigger()
	{
		// After the three pages the scene gives control back under the boss lock, enables the
		// block and the bot's collider, makes the bot's body dynamic and turns its camera off;
		// with SlimeDefeated set the scene removes itself on reload.
		var s = Load(Slime).GetComponent<CutsceneSlime>();
		Walk();
		Assert.Contains("s0", Host.Labels);
		Assert.False(P.Control);
		Assert.True(s.Cam.GetComponent<Camera>().enabled);
		Read(() => s.Block.GetComponent<Collider2D>().enabled);
		// TextNum 3 means all three pages of Pages("s", 3) were shown.
		Assert.Equal(3, TM.TextNum);
		Assert.True(P.Control && P.Bosslock);
		Assert.True(s.Bot.GetComponent<Collider2D>().enabled);
		Assert.False(s.Bot.GetComponent<Rigidbody2D>().isKinematic);
		Assert.False(s.Cam.GetComponent<Camera>().enabled);
		PlayerPrefs.SetInt("SlimeDefeated", 1);
		Assert.Null(Reload());
	}

	static T Off<T>(T c) where T : Component
	{
		// Deactivates the object before the scene starts so tests can see the scene show or hide
		// it, and returns the component for use in an initializer.
		c.gameObject.SetActive(false);
		return c;
	}

	static void Intro()
	{
		var c = New<CutsceneIntro>();
		// The test reads index 0 as the lab and 3 as the pod, both starting inactive; 1 and 2 are
		// the spawn and text manager that Factory Core provides.
		c.Transforms = new[] { Off(Go("Lab")), GameObject.Find("Playerspawn").transform, GameObject.Find("TextManager").transform, Off(Go("Pod")) };
		c.Text = Pages("a", 1);
		c.Text2 = Pages("b", 1);
		c.Text3 = Pages("c", 7);
		c.Text4 = Pages("d", 5);
		c.Text5 = Pages("e", 4);
	}

	[Fact]
	public void IntroPlaysByItselfOnANewGameThenNeverAgain()
	{
		// No trigger: the intro starts on load, showing the pod and holding the player; after its
		// pages Progress becomes 1, the lab replaces the pod, the scene is saved and a reload
		// plays nothing.
		var t = Load(Intro).GetComponent<CutsceneIntro>().Transforms;
		Assert.True(t[3].gameObject.activeSelf);
		Assert.False(P.Control);
		Read(() => PlayerPrefs.GetInt("Progress") == 1);
		Assert.True(t[0].gameObject.activeSelf && !t[3].gameObject.activeSelf);
		Assert.True(P.Control);
		Assert.Equal("Cut", PlayerPrefs.GetString("SavedScene"));
		Assert.Null(Reload());
		Assert.True(P.Control);
	}

	static void Bravio()
	{
		var c = New<CutsceneBravio>();
		c.Cam = Go("Cam");
		c.Text = Pages("b", 2);
		c.Bravio = Go("Bravio", 5);
		Trigger(c, 3);
	}

	[Fact]
	public void BravioSceneWalksBravioOffAndIsRemembered()
	{
		var b = Load(Bravio).GetComponent<CutsceneBravio>().Bravio;
		Walk();
		Read(() => TM.TextNum == 2);
		// After the last page Bravio walks right: one second takes him past x 8, and after a
		// further 2.1 s he is destroyed and control returns.
		Host.Run(1);
		Assert.True(b.position.x > 8);
		Assert.False(P.Control);
		Host.Run(2.1f);
		Assert.False(b);
		Assert.True(P.Control);
		Assert.Equal(1, PlayerPrefs.GetInt("BravioCutscene1"));
		Assert.Null(Reload());
		Assert.True(P.Control);
	}

	static void CrazedBot()
	{
		var c = New<CutsceneCrazedBot>();
		c.Cam = Go("Cam");
		c.Text = Pages("c", 3);
		c.Bot = Go("Bot", 10);
		c.Block = Go("Block", -3);
		c.Pos = Go("Pos", 7);
		// A prefab, so the scene's spawn appears as "Launcher(Clone)".
		c.Launcher = Host.Prefab(new GameObject("Launcher"));
		Trigger(c, 3);
	}

	[Fact]
	public void CrazedBotSceneStartsTheFightAndLaterLeavesOnlyTheLauncher()
	{
		var c = Load(CrazedBot).GetComponent<CutsceneCrazedBot>();
		Walk();
		Read(() => c.Block.GetComponent<Collider2D>().enabled);
		Assert.True(P.Control && P.Bosslock);
		Assert.False(c.Cam.GetComponent<Camera>().enabled);
		PlayerPrefs.SetInt("Progress", 2); // as its Defeated sets after the boss
		Assert.Null(Reload());
		// With Progress 2 the scene object is gone but the launcher spawns at Pos, x 7; once
		// HasLauncher is set, no launcher spawns.
		Assert.Equal(7, GameObject.Find("Launcher(Clone)").transform.position.x);
		PlayerPrefs.SetInt("HasLauncher", 1);
		Assert.Null(Reload());
		Assert.Null(GameObject.Find("Launcher(Clone)"));
	}

	static void Camp()
	{
		var c = New<CutsceneCamp1>();
		c.Cam = Go("Cam");
		c.Mugshots = Levels.Textures(3);
		c.GUITextures = Levels.Textures(4);
		c.Text = Pages("a", 18);
		c.Text2 = Pages("b", 5);
		c.Text3 = Pages("c", 8);
		c.Text4 = Pages("d", 22);
		c.Yohn = Go("Yohn", 10, 0);
		// Yohn gets an Enemy with 4 health and DestroyOnDeath false, and the test reads the fight
		// as over once the Camp flag becomes 1.
		c.Yohn.gameObject.tag = "Enemy";
		var e = c.Yohn.gameObject.AddComponent<Enemy>();
		e.Health = 4;
		e.DestroyOnDeath = false;
		e.Sprite = Go("YohnSprite");
		e.Sprite.parent = c.Yohn;
		e.Sprite.gameObject.AddComponent<SpriteRenderer>();
		// All four guns start hidden; Read waits for Guns[2] to show as the mark that the fight
		// has begun.
		c.Guns = new[] { Off(Go("Gun0")), Off(Go("Gun1")), Off(Go("Gun2")), Off(Go("Gun3")) };
		c.Shot = Host.Prefab(new GameObject("Shot"));
		c.Xander = Go("Xander", -5);
		Trigger(c, 3);
	}

	[Fact]
	public void Camp1SceneFightsYohnThenTalksAndIsRemembered()
	{
		var c = Load(Camp).GetComponent<CutsceneCamp1>();
		Walk();
		Read(() => c.Guns[2].gameObject.activeSelf);
		Assert.True(P.Control);
		Assert.True(c.Yohn.GetComponent<Collider2D>().enabled);
		// Half a second into the fight a Shot clone exists and the label "Yohn" has been shown.
		Host.Run(0.5f);
		Assert.NotNull(GameObject.Find("Shot(Clone)"));
		Assert.Contains("Yohn", Host.Labels);
		// Fire1 fires the player's shots at Yohn until he falls, then turns the pages.
		Read(() => PlayerPrefs.GetInt("Camp") == 1);
		// At the end Xander has moved past x 5 and the gun is hidden again.
		Assert.True(c.Xander.position.x > 5);
		Assert.False(c.Guns[2].gameObject.activeSelf);
		Assert.True(P.Control);
		Assert.Null(Reload());
	}

	static void Castle()
	{
		var c = New<CutsceneCastle1>();
		c.Cam = Go("Cam");
		c.Text = Pages("a", 4);
		c.Text2 = Pages("b", 3);
		c.Text3 = Pages("c", 3);
		c.Butler = Go("Butler", 1);
		// Seven slots, of which 0, 1, 2, 3 and 6 are filled; P2 starts at y 5 under the cutscene
		// object and the test watches it move down.
		var p = c.Poses = new Transform[7];
		p[0] = Go("P0", 4);
		p[1] = Go("P1", 7);
		p[2] = Go("P2", 20, 5);
		p[2].parent = c.transform;
		p[3] = Go("P3", 20, 4.5f);
		p[6] = Off(Go("P6"));
		// Up to x 11: the spikes lie at 12.
		for (int i = 1; i <= 6; i++)
			Trigger(c, 2 * i - 1, i == 1 ? "Cutscene" : "Cutscene" + i);
	}

	[Fact]
	public void Castle1ScenesWalkTheButlerLowerTheGateAndSaveAtTheEnd()
	{
		var c = Load(Castle).GetComponent<CutsceneCastle1>();
		var p = c.Poses;
		Walk();
		// Each of the first two scenes ends with the camera at its pose, P0's x 4 and then P1's x
		// 7, with the butler at or past it.
		Read(() => c.Cam.position.x == 4);
		Assert.True(c.Butler.position.x >= 4 && P.Control);
		Walk("Cutscene2");
		Read(() => c.Cam.position.x == 7);
		Assert.True(c.Butler.position.x >= 7 && P.Control);
		Walk("Cutscene3");
		Read(() => P.Control);
		Assert.Equal(3, TM.TextNum);
		Walk("Cutscene4");
		Assert.False(c.Butler.gameObject.activeSelf);
		// After 10.5 s P2 has come down below y 5 and P6 is shown.
		Host.Run(10.5f);
		Assert.True(p[2].position.y < 5 && p[6].gameObject.activeSelf);
		Walk("Cutscene5");
		Host.Frame(); // the lowering's loop ends on the next frame
		var y = p[2].position.y;
		Host.Run(1);
		// Once Cutscene5 has been used, P2 stays where it stopped.
		Assert.Equal(y, p[2].position.y);
		Walk("Cutscene6");
		Assert.Equal(1, PlayerPrefs.GetInt("Castle1"));
		Assert.Equal("Cut", PlayerPrefs.GetString("SavedScene"));
		Assert.Null(Reload());
		// P2 is still found after the reload even though the scene object is gone.
		Assert.NotNull(GameObject.Find("P2"));
	}

	static void Octo()
	{
		var c = New<CutsceneOcto>();
		c.Cam = Go("Cam");
		c.Mugshot = Levels.Textures(5);
		c.Text = Pages("o", 3);
		c.Bot = Go("Bot", 10);
		c.BotAnim = c.Bot.GetComponent<Animator>();
		c.Block = Go("Block", -3);
		Trigger(c, 3);
	}

	[Fact]
	public void OctoSceneWakesTheBotForTheFight()
	{
		var c = Load(Octo).GetComponent<CutsceneOcto>();
		Walk();
		Read(() => c.Block.GetComponent<Collider2D>().enabled);
		// Wake-up done: the animator has Enabled set and WakingUp cleared, and the bot's body is
		// dynamic.
		Assert.True(c.BotAnim.GetBool("Enabled") && !c.BotAnim.GetBool("WakingUp"));
		Assert.False(c.Bot.GetComponent<Rigidbody2D>().isKinematic);
		Assert.True(P.Control && P.Bosslock);
		PlayerPrefs.SetInt("BloodsquidDefeated", 1); // as its Defeated sets after the boss
		Assert.Null(Reload());
	}

	static void Phantom()
	{
		var c = New<CutscenePhantomDefender>();
		// Eight slots, only 0, 1 and 7 filled: boss, wall and gate.
		var t = c.Transforms = new Transform[8];
		t[0] = Go("Boss", 10);
		t[1] = Go("Wall", -3);
		t[7] = Go("Gate", 8);
		Trigger(c, 3);
	}

	[Fact]
	public void PhantomDefenderSceneLocksTheArenaAndCastleClearsIt()
	{
		var c = Load(Phantom).GetComponent<CutscenePhantomDefender>();
		Walk();
		// No pages: walking in enables the wall at once and locks the player in.
		Assert.True(c.Transforms[1].GetComponent<Collider2D>().enabled);
		Assert.True(P.Control && P.Bosslock);
		PlayerPrefs.SetInt("Castle", 2); // as its Defeated sets after the boss
		// Castle 2 keeps the scene object but removes the gate; Castle 3 removes the scene.
		Assert.NotNull(Reload());
		Assert.Null(GameObject.Find("Gate"));
		PlayerPrefs.SetInt("Castle", 3);
		Assert.Null(Reload());
	}

	static void Pi()
	{
		var c = New<CutscenePi>();
		c.Cam = Go("Cam");
		c.Mugshots = Levels.Textures(7);
		c.ZeemoEffect = Host.Prefab(new GameObject("Poof"));
		c.Text = Pages("a", 13);
		c.Text2 = Pages("yes", 1);
		c.Text3 = Pages("no", 1);
		c.Text4 = Pages("d", 3);
		c.Bravio = Go("Bravio", 6);
		c.BravioBoss = Off(Go("BravioBoss", 6));
		c.Zeemo = Go("Zeemo", 7);
		c.Block = Off(Go("Block", -3));
		Trigger(c, 3);
	}

	[Fact]
	public void PiSceneAsksItsQuestionAndTheAnswerPicksTheReply()
	{
		// Two passes: a 1 holds the axis at 0 and expects answer 1 with the "yes" page, a 2 holds
		// it right and expects answer 2 with "no".
		for (int a = 1; a <= 2; a++)
		{
			var c = Load(Pi).GetComponent<CutscenePi>();
			var z = c.Zeemo;
			Walk();
			Host.SetAxis("Horizontal1", a - 1);
			Read(() => Host.Labels.Contains(a == 1 ? "yes0" : "no0"));
			Host.SetAxis("Horizontal1", 0);
			Assert.Equal(a, TM.Answer);
			Assert.False(z);
			Assert.NotNull(GameObject.Find("Poof(Clone)"));
			// Either way Zeemo is destroyed with a Poof and Bravio is flipped to x scale -1; after
			// the last page BravioBoss replaces Bravio and the block appears.
			Assert.Equal(-1, c.Bravio.localScale.x);
			Read(() => c.Block.gameObject.activeSelf);
			Assert.False(c.Bravio);
			Assert.True(c.BravioBoss.gameObject.activeSelf);
			Assert.True(P.Control && P.Bosslock);
		}
		PlayerPrefs.SetInt("BravioDefeated", 1); // as its Defeated sets after the boss
		Assert.Null(Reload());
	}

	static void Streal()
	{
		var c = New<CutsceneStreal>();
		c.Cam = Go("Cam");
		c.Mugshots = Levels.Textures(1);
		c.Text = Pages("s", 1);
		c.TextWin = Pages("w", 1);
		c.Bot = Go("Bot", 10);
		c.Block = Go("Block", -3);
		Trigger(c, 3);
	}

	[Fact]
	public void StrealSceneStartsTheFightAndItsWinEndsThePitStory()
	{
		var c = Load(Streal).GetComponent<CutsceneStreal>();
		Walk();
		Read(() => c.Block.GetComponent<Collider2D>().enabled);
		Assert.True(P.Control && P.Bosslock);
		PlayerPrefs.SetInt("PitRainhalls", 5); // as its Defeated sets after the boss
		Assert.Null(Reload());
	}

	static void Shack()
	{
		var c = New<CutsceneSwampShack>();
		c.Cam = Go("Cam");
		c.Mugshot = Levels.Textures(6);
		c.Text = Pages("a", 9);
		c.Text2 = Pages("b", 15);
		c.Text3 = Pages("c", 1);
		c.Text4 = Pages("d", 2);
		// TextWin and Text5 share one array.
		c.TextWin = c.Text5 = Pages("w", 2);
		var t = c.Transforms = new[] { Go("Oreen", 8), Off(Go("Guard", 6)), Off(Go("Guard2", 7)), Off(Go("Boss", 7)) };
		c.Anims = new[] { t[0].GetComponent<Animator>(), t[1].GetComponent<Animator>() };
		Trigger(c, 3);
	}

	[Fact]
	public void SwampShackSceneMovesItsActorsAndStartsTheBoss()
	{
		var c = Load(Shack);
		var t = c.GetComponent<CutsceneSwampShack>().Transforms;
		Walk();
		Read(() => P.Control);
		// Oreen has walked past x -2 and been hidden, the first guard is hidden, the second
		// destroyed and the boss shown.
		Assert.True(t[0].position.x < -2 && !t[0].gameObject.activeSelf);
		Assert.False(t[1].gameObject.activeSelf);
		Assert.False(t[2]);
		Assert.True(t[3].gameObject.activeSelf);
		Assert.True(P.Bosslock);
		c.SendMessage("Defeated"); // as BossOreen sends it; BossTests runs the fight
		Read(() => PlayerPrefs.GetInt("SwampShack") == 1);
		Host.Frame(); // off the 0.1 s beat, so the reload's first frame has a physics step
		Assert.Null(Reload());
		Assert.True(P.Control);
	}

	static void Swamp()
	{
		var c = New<Cutsceneswamplands1>();
		c.Cam = Go("Cam");
		c.Cam2 = Go("Cam2");
		c.Cam3 = Go("Cam3");
		c.Mugshots = Levels.Textures(9);
		c.Text = Pages("a", 1);
		c.Text2 = Pages("b", 6);
		c.Text3 = Pages("c", 1);
		c.Text4 = Pages("d", 10);
		c.Text5 = Pages("e", 17);
		c.Yohn = Off(Go("Yohn", 14));
		c.Pi = Go("Pi", 5);
		c.Pauline = Go("Pauline", 7);
		// The first object takes scenes 1 to 3; the second, named Cutscene45 with num 1, takes
		// scenes 4 and 5 through its own Scene1 and Scene2.
		c.Scene1 = Trigger(c, 2);
		c.Scene2 = Trigger(c, 4, "Cutscene2");
		c.Scene3 = Trigger(c, 6, "Cutscene3");
		var d = New<Cutsceneswamplands1>("Cutscene45");
		d.num = 1;
		d.Mugshots = Levels.Textures(2);
		d.Text = Pages("f", 6);
		d.Text2 = Pages("g", 12);
		d.Scene1 = Trigger(d, 8, "Cutscene4");
		d.Scene2 = Trigger(d, 10, "Cutscene5");
	}

	[Fact]
	public void Swamplands1FiveScenesCountTheirStepAndAreSkippedOncePlayed()
	{
		var c = Load(Swamp).GetComponent<Cutsceneswamplands1>();
		for (int i = 1; i <= 5; i++)
		{
			var m = i == 1 ? "Cutscene" : "Cutscene" + i;
			// The actor each scene moves: Yohn, Pi, Pauline, and none for scenes 4 and 5, which
			// never read c.
			var a = i == 1 ? c.Yohn : i == 2 ? c.Pi : i == 3 ? c.Pauline : null;
			// A null actor counts as false, so x is 0 and the move check below is skipped.
			var x = a ? a.position.x : 0;
			Walk(m);
			Assert.False(P.Control);
			// Each scene sets Swamplands to its own number, 1 to 5.
			Read(() => PlayerPrefs.GetInt("Swamplands") == i);
			Assert.True(P.Control);
			if (a)
				Assert.True(a.position.x != x && !a.gameObject.activeSelf);
			// The null-conditional allows Reload to return null once the first scene object is
			// gone.
			c = Reload()?.GetComponent<Cutsceneswamplands1>();
			Assert.True(P.Control && !GameObject.Find(m + "Trigger"));
		}
		Assert.Null(GameObject.Find("Cutscene45"));
	}

	static void Pit()
	{
		var c = New<CutsceneBottomlessPitRainhalls>();
		c.Mugshots = Levels.Textures(3);
		c.Text = Pages("a", 3);
		c.Text2 = Pages("b", 4);
		c.Scene1 = Trigger(c, 2);
		c.Scene2 = Trigger(c, 4, "Cutscene2");
		// A second object with num 1 takes scenes 3 and 4; it shares the mugshots and fills Text4
		// and Text3.
		var d = New<CutsceneBottomlessPitRainhalls>("Cutscene34");
		d.num = 1;
		d.Mugshots = c.Mugshots;
		d.Text4 = Pages("c", 9);
		d.Text3 = Pages("d", 8);
		d.Scene1 = Trigger(d, 6, "Cutscene3");
		d.Scene2 = Trigger(d, 8, "Cutscene4");
	}

	[Fact]
	public void PitRainhallsFourScenesCountTheirStepAndAreSkippedOncePlayed()
	{
		Load(Pit);
		string[] m = { "Cutscene", "Cutscene2", "Cutscene3", "Cutscene4" };
		for (int i = 1; i <= 4; i++)
		{
			Walk(m[i - 1]);
			Read(() => PlayerPrefs.GetInt("PitRainhalls") == i);
			Assert.True(P.Control);
			// Expects SFXSource to have played nothing after scene 1 and one clip after each later
			// scene.
			Assert.Equal(i > 1 ? 1 : 0, GameObject.Find("SFXSource").GetComponent<AudioSource>().played.Count);
			Reload();
			// Every trigger used so far stays gone after the reload.
			Assert.True(P.Control && m.Take(i).All(n => !GameObject.Find(n + "Trigger")));
		}
		PlayerPrefs.SetInt("PitRainhalls", 5); // as Streal's Defeated sets
		Reload();
		Assert.Null(GameObject.Find("Cutscene34"));
	}
}
