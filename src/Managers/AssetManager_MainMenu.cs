/*
 * Declares a MonoBehaviour component that has no fields or methods of its own.
 */
using UnityEngine;
using UnityEngine.UI;


using TMPro;

public class AssetManager_MainMenu : MonoBehaviour
{
}
