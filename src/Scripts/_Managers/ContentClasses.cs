using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Start and Update are empty, so this component adds no per-frame work.
/// </summary>
public class ContentClasses : MonoBehaviour
{
	void Start ()
	{}
	
	// Update is called once per frame
	void Update ()
	{}

}
