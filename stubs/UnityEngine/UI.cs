// A stand-in for the Unity engine's UI: a text that only keeps what it reads.
namespace UnityEngine.UI
{
	public class Text : Component
	{
		public string text = "";
	}
}
