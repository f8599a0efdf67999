/*
 * Holds only the int blocDisplayed, which the tests expect loading to restore.
 */
using UnityEngine;

[System.Serializable]
public class NPCDialog : MonoBehaviour
{
	public int blocDisplayed;
}
