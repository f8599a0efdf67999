/*
 * On start, puts the texture cartes[numCard] on this object's renderer material.
 */
using UnityEngine;

[System.Serializable]
public class CardGame : MonoBehaviour
{
	public int numCard;

	public Texture2D[] cartes;

	/// <summary>
	/// Shows card numCard.
	/// </summary>
	public virtual void Start()
	{
		GetComponent<Renderer>().material.mainTexture = cartes[numCard];
	}
}
