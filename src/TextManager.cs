using UnityEngine;
using System.Collections;

/// <summary>
/// The dialogue box on the object named "TextManager". It shows a text page by page (Fire1 turns
/// a page) or a question with two answers (Horizontal1 picks, Fire1 confirms). The player has no
/// control while it shows.
/// </summary>
[System.Serializable]
public class TextManager : MonoBehaviour
{
	public GUISkin Skin;
	public Texture Box;
	public Texture Marker;
	public AudioClip ItemSound;
	
	// Pages turned in the current text. It is 0 on NewText and equals the page count once the box
	// has closed, so callers wait on it.
	[HideInInspector]
	public int TextNum;
	// 0 while a question is open, then 1 (answer A) or 2 (answer B). It keeps its value after
	// the box closes, so callers can read it.
	[HideInInspector]
	public int Answer;
	
	string[] Text;
	string Question;
	string AnswerA;
	string AnswerB;
	Texture Mugshot;
	bool Showing;
	bool Asking;
	int Select;
	bool JustOpened;
	bool DontEnableControl2;
	GameObject Playerspawn;
	
	public void Start()
	{
		Playerspawn = GameObject.Find("Playerspawn");
	}
	// A text with no pages closes at once, TextNum 0 being its page count.
	public void NewText(string[] aText)
	{
		Text = aText;
		TextNum = 0;
		Showing = true;
		Asking = false;
		Open();
		if (Text.Length == 0)
		{
			Close();
		}
	}
	public void NewQuestion(string aQuestion)
	{
		Question = aQuestion;
		Answer = 0;
		Select = 0;
		Asking = true;
		Showing = false;
		Open();
	}
	public void SetAnswerA(string aAnswer)
	{
		AnswerA = aAnswer;
	}
	public void SetAnswerB(string aAnswer)
	{
		AnswerB = aAnswer;
	}
	public void SetMugshot(Texture aMugshot)
	{
		Mugshot = aMugshot;
	}
	public void TextManagerDontEnableControl2()
	{
		DontEnableControl2 = true;
	}
	public void TextManagerDontEnableControl2Off()
	{
		DontEnableControl2 = false;
	}
	public void NewItemSound()
	{
		GetComponent<AudioSource>().PlayOneShot(ItemSound);
	}
	
	void Open()
	{
		// Fire1 is not read on the frame a text or question arrives, so the press that closed the
		// last box does not also turn this one.
		JustOpened = true;
		Playerspawn.SendMessage("DisableControl");
	}
	void Close()
	{
		Showing = false;
		Asking = false;
		if (!DontEnableControl2)
		{
			Playerspawn.SendMessage("EnableControl");
		}
	}
	
	public void Update()
	{
		if (JustOpened)
		{
			return;
		}
		if (Showing)
		{
			if (Input.GetButtonDown("Fire1"))
			{
				TextNum++;
				if (TextNum >= Text.Length)
				{
					Close();
				}
			}
		}
		else if (Asking)
		{
			if (Input.GetAxis("Horizontal1") > 0.5f)
			{
				Select = 1;
			}
			else if (Input.GetAxis("Horizontal1") < -0.5f)
			{
				Select = 0;
			}
			if (Input.GetButtonDown("Fire1"))
			{
				Answer = Select + 1;
				Close();
			}
		}
	}
	public void LateUpdate()
	{
		JustOpened = false;
	}
	
	public void OnGUI()
	{
		if (!Showing && !Asking)
		{
			return;
		}
		GUI.depth = -5;
		GUI.skin = Skin;
		var textStyle = new GUIStyle("label");
		textStyle.fontSize = (int)(Screen.width * 0.025f);
		
		GUI.DrawTexture(new Rect(Screen.width * 0.1f, Screen.height * 0.7f, Screen.width * 0.8f, Screen.height * 0.27f), Box);
		if (Mugshot != null)
		{
			GUI.DrawTexture(new Rect(Screen.width * 0.11f, Screen.height * 0.72f, Screen.height * 0.23f, Screen.height * 0.23f), Mugshot);
		}
		float textX = Screen.width * 0.12f + Screen.height * 0.23f;
		if (Showing)
		{
			GUI.Label(new Rect(textX, Screen.height * 0.72f, Screen.width * 0.6f, Screen.height * 0.23f), Text[TextNum], textStyle);
		}
		else
		{
			GUI.Label(new Rect(textX, Screen.height * 0.72f, Screen.width * 0.6f, Screen.height * 0.1f), Question, textStyle);
			GUI.Label(new Rect(textX + Screen.width * 0.05f, Screen.height * 0.85f, Screen.width * 0.2f, Screen.height * 0.1f), AnswerA, textStyle);
			GUI.Label(new Rect(textX + Screen.width * 0.3f, Screen.height * 0.85f, Screen.width * 0.2f, Screen.height * 0.1f), AnswerB, textStyle);
			// The marker sits before the selected answer.
			GUI.DrawTexture(new Rect(textX + Screen.width * (0.02f + Select * 0.25f), Screen.height * 0.86f, Screen.width * 0.02f, Screen.width * 0.02f), Marker);
		}
	}
}
