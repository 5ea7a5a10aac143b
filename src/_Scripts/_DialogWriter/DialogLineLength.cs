/*
 * Serializable record pairing a name with a float length.
 */
using UnityEngine;
[System.Serializable]
public class DialogLineLength
{
    public string name;
    public float length;
}
