/*
 * Holds per-move target state; Reset clears the three flags, the trigger and the target action but
 * leaves goToTransform and both foot references as they were.
 */
using UnityEngine;

[System.Serializable]
public class GoToProperties
{
	public bool isInvalid;
	public bool atDestination;
	public bool rotationIsValid;
	public Transform goToTransform;
	public Transform selectedObjectTrigger;
	public Transform rightFootIdleRef;
	public Transform leftFootIdleRef;
	
	public PlayerAction targetAction;
	
	public void Reset()
	{
		isInvalid = false;
		atDestination = false;
		rotationIsValid = false;
		
		selectedObjectTrigger = null;
		targetAction = null;
	}
}
