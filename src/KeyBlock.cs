/*
 * Runs a locked block that opens when the player talks to it while holding a key. Its state lives
 * in PlayerPrefs: the LockName flag marks it unlocked and the LockName + "KeyBlock" flag marks it
 * opened. Start hides opened blocks and unlocks those whose key was already used. Opening hides
 * this block and its linked blocks through DestroyNow.
 */
using System;
using UnityEngine;

[Serializable]
public class KeyBlock : MonoBehaviour
{
    public bool Load;

    public Vector2 SpawnPos;

    public string SceneName;

    private GameObject Playerspawn;

    private GameObject Textmanager;

    private Animator Anim;

    public string[] LockedText;

    public string[] OpenText;

    public string LockName;

    public string KeyName;

    public bool Locked;

    public GameObject Effect;

    public Texture[] Mugshots;

    public Transform[] OtherKeyBlocks;

    public KeyBlock()
    {
        this.Load = true;
        this.Locked = true;
    }

    public virtual void Start()
    {
        this.Anim = this.GetComponent<Animator>();
        this.Playerspawn = GameObject.Find("Playerspawn");
        this.Textmanager = GameObject.Find("TextManager");

        // An opened block is deactivated on load, not destroyed.
        if (PlayerPrefs.GetInt(this.LockName + "KeyBlock") == 1)
            this.gameObject.active = false;

        if (this.Locked && PlayerPrefs.GetInt(this.LockName) == 1)
            this.Locked = false;
    }

    public virtual void Talk()
    {
        // A block that was unlocked earlier opens at once, with no text.
        if (!this.Locked)
            Open2();
        else if (PlayerPrefs.GetInt(this.KeyName) == 1 && this.KeyName.Length > 1)
        {
            // The key is not consumed; only this lock's flag is set. KeyName must be longer than
            // one character for the key to count.
            PlayerPrefs.SetInt(this.LockName, 1);
            this.Playerspawn.SendMessage("NewText", this.OpenText);
            this.Textmanager.SendMessage("SetMugshot", this.Mugshots[0]);

            this.Locked = false;
            Open2();
        }
        else
        {
            // Without the key, LockedText is shown with Mugshots[1] and nothing is stored.
            this.Playerspawn.SendMessage("NewText", this.LockedText);
            this.Textmanager.SendMessage("SetMugshot", this.Mugshots[1]);
        }
    }

    /// <summary>
    /// Opens this block and up to four linked blocks. The chain stops at the first empty slot or
    /// the array's end, so linked blocks must fill OtherKeyBlocks from index 0 up.
    /// </summary>
    public virtual void Open2()
    {
        // Stored before anything is hidden, so the block stays open on the next load.
        PlayerPrefs.SetInt(this.LockName + "KeyBlock", 1);

        if (this.OtherKeyBlocks.Length > 0 && this.OtherKeyBlocks[0] != null)
        {
            this.OtherKeyBlocks[0].SendMessage("DestroyNow");

            if (this.OtherKeyBlocks.Length > 1 && this.OtherKeyBlocks[1] != null)
            {
                this.OtherKeyBlocks[1].SendMessage("DestroyNow");

                if (this.OtherKeyBlocks.Length > 2 && this.OtherKeyBlocks[2] != null)
                {
                    this.OtherKeyBlocks[2].SendMessage("DestroyNow");

                    if (this.OtherKeyBlocks.Length > 3 && this.OtherKeyBlocks[3] != null)
                        this.OtherKeyBlocks[3].SendMessage("DestroyNow");
                }
            }
        }

        DestroyNow();
    }

    /// <summary>
    /// Spawns Effect at the block and deactivates it. Linked blocks get only this call, so no flags
    /// are written for them.
    /// </summary>
    public virtual void DestroyNow()
    {
        Instantiate(this.Effect, this.transform.position, Quaternion.identity);
        this.gameObject.active = false;
    }

    public virtual void Main()
    {
    }
}
