/*
 * A component that holds four mouse-image textures in public fields and has no logic.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class Texture_Manager : MonoBehaviour
{
    public Texture2D imageMouse;
    public Texture2D imageMouseLeft;
    public Texture2D imageMouseRight;
    public Texture2D imageMouseClickDrag;
}
