/*
 * Declares a MonoBehaviour component that has no fields or methods of its own.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;
using UnityEngine.SceneManagement;


using TMPro;

using System.Runtime.Serialization.Formatters.Binary;

public class Menu_Manager : MonoBehaviour
{
}
