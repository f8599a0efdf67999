using UnityEngine;

[System.Serializable]
public class Switches : MonoBehaviour
{
	/// <summary>
	/// One name a switch that the story has turned on.
	/// </summary>
	public UnityScript.Lang.Array switches = new UnityScript.Lang.Array();
}
