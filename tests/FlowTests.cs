using UnityEngine;
using Xunit;

public class FlowTests
{
	[Fact]
	public void SplashLoadsTheMenuAfterItsWaits()
	{
		World.Fresh();
		Host.LoadLevel("Splash");
		Host.Run(6.5f);
		Assert.Equal("Splash", Application.loadedLevelName);
		Host.Run(1);
		Assert.Equal("Menu", Application.loadedLevelName);
	}

	[Fact]
	public void LevelSpawnsPlayerOneAtTheSavedSpawnOrTheDoor()
	{
		World.Fresh();
		PlayerPrefs.SetFloat("SpawnX", 3.5f);
		PlayerPrefs.SetFloat("SpawnY", 2);
		Host.LoadLevel("Factory Core");
		Host.Frame();
		var ps = GameObject.Find("Playerspawn").GetComponent<PlayerSpawn>();
		Assert.Equal(3.5f, ps.Player.transform.position.x);
		Assert.Equal(2, ps.Player.transform.position.y, 1);

		PlayerPrefs.SetInt("DoorSpawn", 1);
		PlayerPrefs.SetInt("DoorSpawnX", -4);
		PlayerPrefs.SetInt("DoorSpawnY", 1);
		Host.LoadLevel("Factory Core");
		Host.Frame();
		ps = GameObject.Find("Playerspawn").GetComponent<PlayerSpawn>();
		Assert.Equal(-4, ps.Player.transform.position.x);
		Assert.Equal(1, ps.Player.transform.position.y, 1);
		Host.Run(0.1f);
		Assert.Equal(0, PlayerPrefs.GetInt("DoorSpawn"));
	}
}
