/*
 * A component with no behaviour, holding only the open flag.
 */
using UnityEngine;

[System.Serializable]
public class Door : MonoBehaviour
{
	public bool open;
}
