// Stand-in for cInput, the third-party input manager: it only keeps the name of the key bound to
// each action, so that the game's texts can show it.
using System.Collections.Generic;

public static class cInput
{
	private static Dictionary<string, string> touches = new Dictionary<string, string>();

	public static void SetKey( string action, string touche )
	{
		touches[action] = touche;
	}

	public static string GetText( string action )
	{
		return touches.TryGetValue(action, out var touche) ? touche : "None";
	}
}
