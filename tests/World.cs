using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Shared start for the tests: a fresh stand-in world with the start's levels (example/Levels.cs)
/// registered, as the start registers them.
/// </summary>
static class World
{
	public static void Fresh()
	{
		Host.Reset();
		Levels.Register();
	}

	/// <summary>A fresh world in "Factory Core" after its first frame; returns its PlayerSpawn.</summary>
	public static PlayerSpawn Level()
	{
		Fresh();
		Host.LoadLevel("Factory Core");
		Host.Frame();
		return GameObject.Find("Playerspawn").GetComponent<PlayerSpawn>();
	}

	/// <summary>Presses a button and runs the frame that reads it.</summary>
	public static void Press(string button)
	{
		Host.Press(button);
		Host.Frame();
	}

	/// <summary>The player's interact push: Vertical1 up for one frame, then let go.</summary>
	public static void Push()
	{
		Host.SetAxis("Vertical1", 1);
		Host.Frame();
		Host.SetAxis("Vertical1", 0);
		Host.Frame();
	}

	/// <summary>An object with one component at pos, in the running scene.</summary>
	public static T Add<T>(string name, Vector2 pos) where T : Component
	{
		var go = new GameObject(name);
		go.transform.position = pos;
		return go.AddComponent<T>();
	}
}
