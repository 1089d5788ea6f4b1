// Part of the plain stand-in for the Unity engine: its UI namespace, as far as the scripts use it.
namespace UnityEngine.UI;

public class Text : Component
{
	public string text;
}
