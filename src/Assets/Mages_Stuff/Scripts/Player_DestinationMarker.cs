/*
 * Unity component whose only state is the public rotationIsValid flag, which Unity serializes and
 * shows in the Inspector.
 */
using UnityEngine;
using Rewired;
 

public class Player_DestinationMarker : MonoBehaviour
{
    public bool rotationIsValid;
}
