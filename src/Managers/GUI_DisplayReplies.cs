/*
 * Declares a MonoBehaviour component that has no fields or methods of its own.
 */
using UnityEngine;
using TMPro;

public class GUI_DisplayReplies : MonoBehaviour
{
}
