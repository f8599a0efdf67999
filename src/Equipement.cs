using UnityEngine;

[System.Serializable]
public class Equipement : MonoBehaviour
{
	/// <summary>
	/// What the creature wears.
	/// </summary>
	public GameObject[] stuff = new GameObject[0];

	public virtual void DisableStuffAtStart()
	{
		for ( var i = 0; i < stuff.Length; i++ )
		{
			stuff[i].SetActive(false);
		}
	}
}
