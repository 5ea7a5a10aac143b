/*
 * Holds the runtime state of one dialog line while it is on screen: speaking actor, audio keys and
 * instance, display timing, and the text and canvas objects showing it. ResetLine returns each
 * field to its empty default so an instance can be reused for the next line.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using TMPro;

[Serializable]
public class DisplayDialogLine
{
	
	public Manager.Actors parentActor;
	public bool				usesAudio;
	public TextDisplayType	textType;
	public bool 			playingTalkToAnimation;
	public List<string> 	audioKeyNameList = new List<string>();
	public AudioObject 		audioEventInstance;
	public GameObject 		audioSource;
	public float			totalDisplayDuration;
	public float			currentDisplayDuration;
	public DialogLine		dialogLine;
	public TextMeshProUGUI	textComponent;
	public GameObject		canvasDisplayLineObject;
	public bool				isEnabled;
	
	public void ResetLine()
	{
		parentActor = Manager.Actors.None;
		usesAudio = false;
		textType = TextDisplayType.None;
		playingTalkToAnimation = false;
		audioKeyNameList = new List<string>();
		audioEventInstance = null;
		audioSource = null;
		totalDisplayDuration = 0;
		currentDisplayDuration = 0;
		dialogLine = null;
		textComponent = null;
		canvasDisplayLineObject = null;
		isEnabled = false;
	}
}
