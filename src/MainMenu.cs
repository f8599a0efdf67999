/*
 * An empty component that declares no fields or methods.
 */
using UnityEngine;

[System.Serializable]
public class MainMenu : MonoBehaviour
{
}
