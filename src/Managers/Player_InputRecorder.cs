/*
 * Declares a MonoBehaviour component that has no fields or methods of its own.
 */
using Rewired;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Player_InputRecorder : MonoBehaviour
{
}
