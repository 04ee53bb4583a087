// Stand-in for the Unity engine's UI text component (not the engine): it only keeps its text.
namespace UnityEngine.UI
{
	public class Text : Behaviour
	{
		public string text = "";
	}
}
