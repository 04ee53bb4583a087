/*
 * Runs a door the player can use. Start finds the "Playerspawn" and "TextManager" objects by name,
 * so it must run before Open, and every later message to the player goes through them. Open either
 * shows locked text, unlocks the door with a key count saved in PlayerPrefs, or starts Open2.
 * Open2 fades out and then either loads SceneName, saving the spawn point for the next scene, or
 * moves the player to SpawnPos in this scene. Update keeps Locked in step with the saved lock
 * value.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class Door : MonoBehaviour
{
	public bool Load = true;

	public Vector2 SpawnPos;
	public string SceneName;
	private GameObject Playerspawn;
	private GameObject Textmanager;
	private Animator Anim;
	
    public string[] LockedText;
    public string[] OpenText;
    public string LockName;
    public string KeyName;
    /// <summary>
    /// The saved count under KeyName must reach this value to unlock, and the same value is saved
    /// under LockName once unlocked.
    /// </summary>
    public int KeyNum = 1;
    public bool Locked;
    public Texture[] Mugshots;

    public string NewAreaName;

    public void Start()
    {
        Anim = GetComponent<Animator>();
        Playerspawn = GameObject.Find("Playerspawn");
        Textmanager = GameObject.Find("TextManager");
    }

    /// <summary>
    /// A locked door with enough keys only unlocks and shows OpenText on this call; a second Open
    /// call is needed to pass through. KeyName must also be longer than one character.
    /// </summary>
    public void Open()
    {
        if (!Locked)
            StartCoroutine(Open2());
        else if (PlayerPrefs.GetInt(KeyName) >= KeyNum && KeyName.Length > 1)
        {
            PlayerPrefs.SetInt(LockName, KeyNum);
            Playerspawn.SendMessage("NewText", OpenText);
            Textmanager.SendMessage("SetMugshot", Mugshots[0]);
            Locked = false;
        }
        else
        {
            Playerspawn.SendMessage("NewText", LockedText);
            Textmanager.SendMessage("SetMugshot", Mugshots[1]);
        }
    }
    public IEnumerator Open2()
    {
        if (Anim != null)
            Anim.SetBool("Opened", true);

        // The collider stays off during the transition so the door can't be used again while Open2
        // is still running.
        GetComponent<Collider2D>().enabled = false;

        Playerspawn.SendMessage("DisableControl");
        Playerspawn.SendMessage("FadeOut");

        if (Load == true)
        {
			// The casts cut off the fraction before saving, so a SpawnPos of (3.7, -2.5) is saved
			// as (3, -2).
			PlayerPrefs.SetInt ("DoorSpawnX", (int)SpawnPos.x);
			PlayerPrefs.SetInt ("DoorSpawnY", (int)SpawnPos.y);
			PlayerPrefs.SetInt ("DoorSpawn", 1);
			
			Playerspawn.SendMessage("LevelLoad");
			// The one-second wait gives the fade-out time to play before the scene changes.
			yield return new WaitForSeconds(1);
			
			Application.LoadLevel (SceneName);
        }
        else
        {
            yield return new WaitForSeconds(1);

            Playerspawn.SendMessage("MoveToVector", SpawnPos);
            if (Anim != null)
                Anim.SetBool("Opened", false);

            GetComponent<Collider2D>().enabled = true;

            Playerspawn.SendMessage("FadeIn");
            Playerspawn.SendMessage("EnableControl");                        
            // An area name of one character or none is not announced.
            if (NewAreaName.Length > 1)
                Playerspawn.SendMessage("AreaNameNow", NewAreaName);
        }
    }

    /// <summary>
    /// Any door with the same LockName opens once the saved value reaches KeyNum, including after a
    /// scene load.
    /// </summary>
    public void Update()
    {
        if (Locked && PlayerPrefs.GetInt(LockName) >= KeyNum)
            Locked = false;
    }
}
