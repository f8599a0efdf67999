/*
 * A component holding one int field, coiffureActuelle, and no behaviour.
 */
using UnityEngine;

[System.Serializable]
public class ChangeApparencePlayer : MonoBehaviour
{
	public int coiffureActuelle;
}
