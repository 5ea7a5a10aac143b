/*
 * Serializable data classes that Unity can save in scenes and show in the inspector for dialog and
 * object text. ObjectIDCombinations groups a list of ObjectIDLine entries under one object and
 * state. Each ObjectIDLine pairs another object and a combination type with the line to use.
 * ObjBaseDescription holds an object's display name and text keys, builds default keys from its
 * ObjectID and can take every value from another description.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
//-------------------------------------------------

[System.Serializable]
public class ActorLine
{
	public string name;
	public ActorLineID lineID;
	public string textLine;
}

#region COMBINATION DESCRIPTION STRUCTURES

[System.Serializable]
public class ObjectIDLine
{
	[HideInInspector]
	public string objectName;
	public ObjectID selectedObject;
	public CombinationType combinationType;
	public ObjectStates objectState;
	public DialogLine selectedLine = new DialogLine();
}

[System.Serializable]
public class ObjectIDCombinations
{
	[HideInInspector]
	public string objectName;
	public ObjectID selectedObject;
	public ObjectStates objectState;
	public List<ObjectIDLine> combinationLines = new List<ObjectIDLine>();
}
#endregion

//-------------------------------------------------

#region BASE STRUCTURES

[System.Serializable]
public class ObjBaseDescription
	{
	public string editorDisplayName; 
	public ObjectID objectID;
	public DialogLine objName = new DialogLine(); 
	public DialogLine objNameDetail = new DialogLine(); 
	public string objDescription;
	public string pickUpImpossible;

		public ObjBaseDescription(ObjectID selectedObjectID)
		{
			editorDisplayName = selectedObjectID.ToString();
		
			objectID = selectedObjectID;

			// Keys come from the enum name. An ID named Key gives Key_objDescription and
			// Key_pickUpImpossible, while objName and objNameDetail keep their freshly created
			// default lines.
			objDescription = selectedObjectID + "_objDescription";
			pickUpImpossible = selectedObjectID + "_pickUpImpossible";
		}

		public void Clone(ObjBaseDescription masterDescription)
		{
			editorDisplayName = masterDescription.editorDisplayName;
			objectID = masterDescription.objectID;
			objName = masterDescription.objName;
			objNameDetail = masterDescription.objNameDetail;
			objDescription = masterDescription.objDescription;
			pickUpImpossible = masterDescription.pickUpImpossible;
		}
	}

#endregion

//-------------------------------------------------
//-------------------------------------------------
