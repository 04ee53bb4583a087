/*
 * Runs a keyboard- or gamepad-driven title menu and a small lobby for up to four networked
 * players. Update reads the Vertical1 and Horizontal1 axes and Fire1 to move the highlighted row
 * Num, cycle characters and switch screens, while OnGUI redraws the current screen from the same
 * screen and Num fields every frame. Hosting, joining and slot assignment go through Unity's
 * legacy Network and MasterServer APIs, with RPCs on this object's NetworkView keeping
 * ConnectedList, Char and screen in step across peers. PlayerPrefs carry the save flags, the
 * username, the chosen slot and the chosen character into later scenes.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Menu screen driven by screen: 0 main, 1 mode choice, 2 character select, 3 online choice, 4 host, 5
/// lobby, 6 join. Num is the highlighted row within that screen.
/// </summary>
public class Menu : MonoBehaviour
{
	
	/// <summary>
	/// Stays false until Start's three-second delay ends; Update ignores all input until then.
	/// </summary>
	bool on;
	public GUISkin Skin;
	public Texture Arrow;
	public Transform[] Transforms;
	
	int screen;
	int Num;
	/// <summary>
	/// Character index per slot, kept in 0..2 by the wrapping in Update; slot 0 is the host or the
	/// single local player.
	/// </summary>
	int[] Char = new int[4];
	
	/// <summary>
	/// Set to 1 by the host when a joiner takes slot 1, 2 or 3; index 0 is never read, as the host
	/// holds slot 0.
	/// </summary>
	int[] PlayerEnabled = new int[4];
	/// <summary>
	/// Lowest row Num can move down to, the same on every screen; on screens with fewer rows, rows
	/// past the screen's own count get no arrow in OnGUI and no Fire1 branch.
	/// </summary>
	int MaxNum = 4;
	
	/// <summary>
	/// True for 0.15 seconds after a move, so a held axis steps one row at a time instead of one
	/// row every frame.
	/// </summary>
	bool numlock;
	
	public Texture[] MPStuff;
	
	public string Version;
	
	public AudioClip[] MenuSounds;
	
	
	string Username;
	/// <summary>
	/// This peer's slot, set by SetPlayer; it stays 0 offline, so local play uses Char[0].
	/// </summary>
	int mpplayernum;
	bool valid;
	/// <summary>
	/// Names shown in the four slot panels; the host fills it in IAmConnected and clients receive
	/// the whole list through UpdateNamesRPC.
	/// </summary>
	string[] ConnectedList = new string[4];
	public string typeName = "TypeName";
	public string gameName = "ServerName";
	string gamecomment = "An awesome server!";
	string NewestMessage;
	string theIPaddress = "0.0.0.0";
	string theport = "27000";
	int portnum;
	
	public IEnumerator Start()
	{
		
	Transforms[2].gameObject.active = false;
	
		// Any stored CreatedGame flag moves the starting highlight to Load Game; GetInt returns 0
		// when the key is absent.
		if (PlayerPrefs.GetInt("CreatedGame") != 0)
		{
			Num = 1;
		}
		
		
		Username = PlayerPrefs.GetString("Username");
		// A missing key also reads as empty, so a first run stores the default name.
		if (Username == string.Empty)
		{
			Username = "UserName";
			PlayerPrefs.SetString("Username", Username);
		}
		
		ConnectedList[0] = Username;
		ConnectedList[1] = "None";
		ConnectedList[2] = "None";
		ConnectedList[3] = "None";
		
		// Input stays locked and Transforms[2] hidden for three seconds before the music starts.
		yield return new WaitForSeconds(3);
		on = true;
		GetComponent<AudioSource>().Play();
		Transforms[2].gameObject.active = true;
	}
	
	public void Update ()
	{
		if (screen == 0)
		{
			Transforms[0].gameObject.active = true;
		}
		else
		{
			Transforms[0].gameObject.active = false;
		}
		
		
			if (on)
			{
				// Axis values past ±0.5 count as a press; movement is ignored while numlock is
				// set, but the Fire1 handling below is not.
				if (!numlock)
				{
					if (Input.GetAxis("Vertical1") > 0.5f)
					{
						if (Num > 0)
						{
							
							GetComponent<AudioSource>().PlayOneShot(MenuSounds[0]);
							Num = Num - 1;
							StartCoroutine(numlocknow());
						}
					}
					else if (Input.GetAxis("Vertical1") < -0.5f)
					{
						if (Num < MaxNum)
						{
							
							GetComponent<AudioSource>().PlayOneShot(MenuSounds[0]);
							Num = Num + 1;
							StartCoroutine(numlocknow());
						}
					}
					// Left and right cycle the character 0→1→2→0 and back; offline that is
					// Char[0], online it is this peer's slot, which is also sent to the other
					// peers.
					if (screen == 2)
					{
						if (Input.GetAxis("Horizontal1") > 0.5f)
						{
							if (Network.isServer == false && Network.isClient == false)
							{
								if (Char[0] < 2)
								{
									Char[0] = Char[0] + 1;
								}
								else
								{
									Char[0] = 0;
								}
								
								StartCoroutine(numlocknow());
							}
							else
							{
								
								if (Char[mpplayernum] < 2)
								{
									Char[mpplayernum] = Char[mpplayernum] + 1;
								}
								else
								{
									Char[mpplayernum] = 0;
								}
								ChangeCharacter(mpplayernum, Char[mpplayernum]);
								StartCoroutine(numlocknow());
							}
							
							GetComponent<AudioSource>().PlayOneShot(MenuSounds[0]);
						}
						else if (Input.GetAxis("Horizontal1") < -0.5f)
						{
							if (Network.isServer == false && Network.isClient == false)
							{
								if (Char[0] > 0)
								{
									Char[0] = Char[0] - 1;
								}
								else
								{
									Char[0] = 2;
								}
								StartCoroutine(numlocknow());
							}
							else
							{
								if (Char[mpplayernum] > 0)
								{
									Char[mpplayernum] = Char[mpplayernum] - 1;
								}
								else
								{
									Char[mpplayernum] = 2;
								}
								ChangeCharacter(mpplayernum, Char[mpplayernum]);
								StartCoroutine(numlocknow());
							}
							
							GetComponent<AudioSource>().PlayOneShot(MenuSounds[0]);
						}
					}
				}
				
				// GetButtonDown is true only on the press frame, so one press runs one branch;
				// branches that change screen without resetting Num keep the old row index.
				if (Input.GetButtonDown("Fire1"))
				{
					if (screen == 0)
					{
						// New Game wipes every PlayerPrefs key, Username included, before marking
						// a game as created and loading the first scene.
						if (Num == 0)
						{
							PlayerPrefs.DeleteAll();
							PlayerPrefs.SetInt("CreatedGame", 1);
							Application.LoadLevel("Factory Core");
							GetComponent<AudioSource>().PlayOneShot(MenuSounds[2]);
						}
						else if (Num == 1)
						{
							// Load Game acts only when CreatedGame is 2 and loads the scene name
							// stored under SavedScene; otherwise only the sound plays.
							if (PlayerPrefs.GetInt("CreatedGame") == 2)
							{
								Application.LoadLevel(PlayerPrefs.GetString("SavedScene"));
							}
							
							GetComponent<AudioSource>().PlayOneShot(MenuSounds[2]);
						}
						else if (Num == 2)
						{
							Num = 0;
							screen = 1;
							GetComponent<AudioSource>().PlayOneShot(MenuSounds[2]);
						}
						else if (Num == 3)
						{
							GetComponent<AudioSource>().PlayOneShot(MenuSounds[1]);
						}
						else if (Num == 4)
						{
							Application.Quit();
						}
					}
				
					else if (screen == 1)
					{
						if (Num == 0)
						{
							screen = 0;
							GetComponent<AudioSource>().PlayOneShot(MenuSounds[2]);
						}
						else if (Num == 1)
						{
							Num = 0;
							screen = 2;
							GetComponent<AudioSource>().PlayOneShot(MenuSounds[2]);
						}
						else if (Num == 2)
						{
							Num = 0;
							screen = 3;
							GetComponent<AudioSource>().PlayOneShot(MenuSounds[2]);
						}
					}
					else if (screen == 2)
					{
						if (Num == 0)
						{
							screen = 1;
							GetComponent<AudioSource>().PlayOneShot(MenuSounds[2]);
						}
						else if (Num == 1)
						{
							StartMatch();
							GetComponent<AudioSource>().PlayOneShot(MenuSounds[2]);
						}
					}
					else if (screen == 3)
					{
						if (Num == 0)
						{
							screen = 1;
							GetComponent<AudioSource>().PlayOneShot(MenuSounds[2]);
						}
						else if (Num == 1)
						{
							screen = 4;
							GetComponent<AudioSource>().PlayOneShot(MenuSounds[2]);
						}
						else if (Num == 2)
						{
							screen = 6;
							GetComponent<AudioSource>().PlayOneShot(MenuSounds[2]);
						}
					}
					else if (screen == 4)
					{
						if (Num == 0)
						{
							screen = 3;
							GetComponent<AudioSource>().PlayOneShot(MenuSounds[2]);
						}
						else if (Num == 1)
						{
							// The screen switches before StartServer, and Connected inside it sets
							// screen to 5 again.
							screen = 5;
							StartServer();
							GetComponent<AudioSource>().PlayOneShot(MenuSounds[2]);
						}
					}
					else if (screen == 5)
					{
						if (Num == 0)
						{
							screen = 4;
							GetComponent<AudioSource>().PlayOneShot(MenuSounds[2]);
							// Leaving the lobby shuts down hosting or drops the client connection,
							// depending on which role this peer holds.
							if (Network.isServer == true && Network.isClient == false)
							{
								StopServer();
							}
							else if (Network.isServer == false && Network.isClient == true)
							{
								Disconnect();
							}
						}
						else if (Num == 1)
						{
							// StartServerGame moves this peer and, through a buffered RPC, the
							// others to character select.
							StartServerGame();
						}
					}
					else if (screen == 6)
					{
						if (Num == 0)
						{
							screen = 3;
							GetComponent<AudioSource>().PlayOneShot(MenuSounds[2]);
						}
						else if (Num == 1)
						{
							// The port text is stored; JoinGame connects to it.
							PlayerPrefs.SetString("SavedPort", theport);
							JoinGame();
							GetComponent<AudioSource>().PlayOneShot(MenuSounds[2]);
						}
					}
				}
			}
	}
	
	public IEnumerator numlocknow()
	{
		// Update starts this after every accepted axis move.
		numlock = true;
		yield return new WaitForSeconds(.15f);
		numlock = false;
	}
	
	public void NewGame()
	{
		PlayerPrefs.DeleteAll();
		PlayerPrefs.SetInt("CreatedGame", 1);
		Application.LoadLevel("Factory Core");
		GetComponent<AudioSource>().PlayOneShot(MenuSounds[2]);
	}
	
	public void LoadGame()
	{
		// Plays the confirm clip and loads the saved scene only when CreatedGame is 2; any other
		// value plays MenuSounds[1] instead.
		if (PlayerPrefs.GetInt("CreatedGame") == 2)
		{
			GetComponent<AudioSource>().PlayOneShot(MenuSounds[2]);
			Application.LoadLevel(PlayerPrefs.GetString("SavedScene"));
		}
		else
		{
			GetComponent<AudioSource>().PlayOneShot(MenuSounds[1]);
		}
	}
	
	public void Multiplayer()
	{
		GetComponent<AudioSource>().PlayOneShot(MenuSounds[1]);
	}
	
	public void Options()
	{
		GetComponent<AudioSource>().PlayOneShot(MenuSounds[1]);
	}
	
	public void Quit()
	{
		Application.Quit();
	}
	
	public void StartServer()
	{
		// Allows 4 connections on the fixed port 27000, not the port typed on the join screen, and
		// uses NAT punch-through only when the machine has no public address.
		Network.InitializeServer(4, 27000, !Network.HavePublicAddress());
		MasterServer.RegisterHost(typeName, gameName, gamecomment);
		// Connected puts the host in the lobby; its IAmConnected RPC goes to Others, so the host
		// never adds itself to a slot. ServerName is buffered, so peers that connect later still
		// receive gameName.
		Connected();
		GetComponent<NetworkView>().RPC ("ServerName", RPCMode.OthersBuffered, gameName);
	}
 
	public void StopServer()
	{
		Network.Disconnect();
		MasterServer.UnregisterHost();
	}
	
	public void StartServerGame()
	{
		screen = 2;
		GetComponent<AudioSource>().PlayOneShot(MenuSounds[2]);
		// Buffered, so a peer connecting after this call is still moved to character select.
		GetComponent<NetworkView>().RPC ("StartServerGameRPC", RPCMode.OthersBuffered);
	}
	
	[RPC]
	public void StartServerGameRPC()
	{
		screen = 2;
	}
	
	public void JoinGame()
	{
		// int.Parse throws on text that is not a whole number or is out of int range, and
		// Network.Connect is then not reached.
		portnum = int.Parse(theport);
		Network.Connect (theIPaddress, portnum);
	}
	
	public void Disconnect()
	{
		Network.Disconnect();
	}
	
	/// <summary>
	/// Unity calls this on a client once its connection succeeds; it announces the client's
	/// Username to the other peers.
	/// </summary>
	public void OnConnectedToServer()
	{
		Connected();
	}
	
	public void Connected()
	{
		var connectedname = Username;
		
		screen = 5;
		
		// Sent to Others, so only remote peers run IAmConnected; for a client, the host is the one
		// that assigns it a slot.
		GetComponent<NetworkView>().RPC ("IAmConnected", RPCMode.Others, connectedname);
	}
	
	[RPC]
	public void IAmConnected(string connectedname)
	{
		
		NewestMessage = "" + connectedname + " has joined the server!";
		
		
		// Only a pure host assigns slots: the first free of 1, 2 and 3 gets the name, its panel
		// object Transforms[slot + 1] is shown and SetPlayer is buffered to all clients. With all
		// three taken the joiner gets no slot, but the name list is still rebroadcast.
		if (Network.isServer == true && Network.isClient == false)
		{
			if (PlayerEnabled[1] == 0)
			{
				ConnectedList[1] = connectedname;
				PlayerEnabled[1] = 1;
				Transforms[2].gameObject.active = true;
				GetComponent<NetworkView>().RPC ("SetPlayer", RPCMode.OthersBuffered, 1, connectedname);
			}
			else if (PlayerEnabled[2] == 0)
			{
				ConnectedList[2] = connectedname;
				PlayerEnabled[2] = 1;
				Transforms[3].gameObject.active = true;
				GetComponent<NetworkView>().RPC ("SetPlayer", RPCMode.OthersBuffered, 2, connectedname);
			}
			else if (PlayerEnabled[3] == 0)
			{
				ConnectedList[3] = connectedname;
				PlayerEnabled[3] = 1;
				Transforms[4].gameObject.active = true;
				GetComponent<NetworkView>().RPC ("SetPlayer", RPCMode.OthersBuffered, 3, connectedname);
			}
			
				UpdateNames();
		}
	}

	[RPC]
	public void SetPlayer(int slot, string name)
	{
		// Every client receives each buffered SetPlayer, so a client takes the slot only when the
		// name equals its own Username; the match is by name alone.
		if (name == Username && slot >= 0 && slot < Char.Length)
		{
		mpplayernum = slot;
		PlayerPrefs.SetInt("MPPlayerNum", slot);
		}
	}
 	
	[RPC]
	public void ServerName(string servername)
	{
			gameName = servername;
	}
 	
	public void UpdateNames()
	{
		 // Buffered, so a late joiner replays every earlier list and ends on the latest one.
		 GetComponent<NetworkView>().RPC("UpdateNamesRPC", RPCMode.OthersBuffered, ConnectedList[0], ConnectedList[1], ConnectedList[2], ConnectedList[3]);
	}

	[RPC]
	public void UpdateNamesRPC(string connectedplayers1, string connectedplayers2, string connectedplayers3, string connectedplayers4)
	{
	
			// Overwrites the whole local list, the host name at index 0 included.
			ConnectedList[0] = connectedplayers1;
			ConnectedList[1] = connectedplayers2;
			ConnectedList[2] = connectedplayers3;
			ConnectedList[3] = connectedplayers4;
	}

	public void ChangeCharacter(int slot, int character)
	{
		// Update has already set the local Char entry; this only informs the others, buffered for
		// late joiners.
		GetComponent<NetworkView>().RPC("ChangeCharacterRPC", RPCMode.OthersBuffered, slot, character);
	}
	
	[RPC]
	public void ChangeCharacterRPC(int slot, int character)
	{
		// Slots outside 0..3 from a remote call are dropped; the character value itself is not
		// range-checked.
		if (slot < 0 || slot >= Char.Length)
		{
			return;
		}
		Char[slot] = character;
	}
	
	public void StartMatch()
	{
		// Loads the local level before the RPC, so clients are told after the server starts
		// loading. PlayerSpawn reads the chosen character from "Character".
		PlayerPrefs.SetInt("Character", Char[mpplayernum]);
		// The name comes out as PVPFactory, the same one StartMatchRPC builds from the "Factory"
		// it is sent.
		Application.LoadLevel("PVP" + "Factory" + "");
		if (Network.isServer == true)
		{	
		GetComponent<NetworkView>().RPC ("StartMatchRPC", RPCMode.Others, "Factory");
		}
	}
	
	[RPC]
	public void StartMatchRPC(string lvlname)
	{
		Application.LoadLevel("PVP" + lvlname + "");
	}
	
	// Each screen's rows (screen 0..6), as Update's Fire1 branches use them.
	static readonly string[][] Rows = { new[] { "New Game", "Load Game", "Multiplayer", "Options", "Quit" }, new[] { "Back", "Local", "Online" }, new[] { "Back", "Start Match" }, new[] { "Back", "Host", "Join" }, new[] { "Back", "Start Server" }, new[] { "Back", "Start Game" }, new[] { "Back", "Join" } };
	
	public void OnGUI()
	{
		GUI.skin = Skin;
		var ourStyle = new GUIStyle("label");
		// Font size is 2% of screen width, e.g. 1920 pixels gives 38 after truncating 38.4.
		ourStyle.fontSize = (int)(Screen.width * 0.02f);
		GUI.Label (new Rect( (Screen.width * 0.01f), (Screen.height * 0.95f), Screen.width * 1, Screen.height * 1), Version, ourStyle);
		var rows = Rows[screen];
		// Rows stack from mid-screen in steps of 8% of the height; the arrow marks the row equal
		// to Num, so a Num beyond the row count shows no arrow.
		for (int i = 0; i < rows.Length; i++)
		{
			if (i == Num)
			{
				GUI.DrawTexture (new Rect ((Screen.width * 0.4f), (Screen.height * (0.5f + i * 0.08f)), Screen.width * 0.02f ,Screen.width  *0.02f), Arrow);
			}
			GUI.Label (new Rect( (Screen.width * 0.43f), (Screen.height * (0.5f + i * 0.08f)), Screen.width * 1, Screen.height * 1), rows[i], ourStyle);
		}
		// The character screen and the lobby show the four slots, each on its MPStuff panel.
		if (screen == 2 || screen == 5)
		{
			for (int i = 0; i < 4; i++)
			{
				// Panels are 20% of the width each, spanning 10% to 90%; each label shows the
				// slot's name and character index, e.g. "None: 0".
				GUI.DrawTexture (new Rect ((Screen.width * (0.1f + i * 0.2f)), (Screen.height * 0.1f), Screen.width * 0.2f ,Screen.width  *0.1f), MPStuff[i]);
				GUI.Label (new Rect( (Screen.width * (0.11f + i * 0.2f)), (Screen.height * 0.12f), Screen.width * 1, Screen.height * 1), ConnectedList[i] + ": " + Char[i], ourStyle);
			}
		}
		if (screen == 5)
		{
			GUI.Label (new Rect( (Screen.width * 0.1f), (Screen.height * 0.35f), Screen.width * 1, Screen.height * 1), NewestMessage, ourStyle);
		}
		if (screen == 6)
		{
			// GUI.TextField returns the edited text each frame, which is how typing updates
			// theIPaddress and theport for JoinGame.
			theIPaddress = GUI.TextField (new Rect( (Screen.width * 0.43f), (Screen.height * 0.3f), Screen.width * 0.2f, Screen.height * 0.05f), theIPaddress);
			theport = GUI.TextField (new Rect( (Screen.width * 0.43f), (Screen.height * 0.37f), Screen.width * 0.2f, Screen.height * 0.05f), theport);
		}
	}
	
	
	
}
