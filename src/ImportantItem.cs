/*
 * Handles a one-time pickup whose taken state is stored in PlayerPrefs under ItemName. Start
 * removes the item if it was already taken. Take records the pickup, optionally raises stored
 * maxima, then tells Playerspawn and TextManager to show text, play the item cues and save.
 */
using System;
using UnityEngine;

[Serializable]
public class ImportantItem : MonoBehaviour
{
    private GameObject Playerspawn;

    private GameObject Textmanager;

    private Animator Anim;

    public string[] Text;

    public string ItemName;

    public bool HeartCapsule;

    public bool MissileExpansion;

    public Texture Mugshot;

    public virtual void Start()
    {
        this.Anim = this.GetComponent<Animator>();
        this.Playerspawn = GameObject.Find("Playerspawn");
        this.Textmanager = GameObject.Find("TextManager");

        // GetInt returns 0 for a missing key, so an item that was never taken stays.
        if (PlayerPrefs.GetInt(this.ItemName) == 1)
            Destroy(this.gameObject);
    }

    public virtual void Take()
    {
        PlayerPrefs.SetInt(this.ItemName, 1);

        if (this.HeartCapsule)
            PlayerPrefs.SetInt("MaxHealth", PlayerPrefs.GetInt("MaxHealth") + 2);

        if (this.MissileExpansion)
            PlayerPrefs.SetInt("LauncherAmmoMax", PlayerPrefs.GetInt("LauncherAmmoMax") + 2);

        this.Playerspawn.SendMessage("NewText", this.Text);
        this.Textmanager.SendMessage("SetMugshot", this.Mugshot);
        this.Playerspawn.SendMessage("NewItem");
        this.Playerspawn.SendMessage("NewItemSound");
        this.Playerspawn.SendMessage("AutoSave");

        Destroy(this.gameObject);
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
