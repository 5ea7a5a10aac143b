/*
 * A scene component holding inspector-edited lists of object descriptions, text lines and object
 * combinations.
 */
using UnityEngine;
using System.Collections.Generic;

public class Object_Manager : MonoBehaviour
{	
	public List<ObjBaseDescription> availableObjectDescriptions = new List<ObjBaseDescription>(); 
	public List<DialogLine> 			availableTextLines = new List<DialogLine>();
	public List<ObjectIDCombinations>	availableObjectCombinations = new List<ObjectIDCombinations>();
}
