/*
 * A named actor flag with an optional numeric total; every constructor sets the name, and the
 * list-taking ones add the new property to that list.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class ActorProperty
{
	public string name;
	public bool state;
	public float total;
	public float defaultTotal;
	public bool isSetToExpire;
	public bool isExpired;

	public ActorProperty(string selectedName)
	{
		name = selectedName;
		state = false;
	}

	public ActorProperty(string selectedName, List<ActorProperty> selectedList)
	{
		name = selectedName;
		state = false;
		selectedList.Add(this);
	}


	public ActorProperty(string selectedName, float selectedTotal, List<ActorProperty> selectedList)
	{
		name = selectedName;
		total = selectedTotal;
		defaultTotal = selectedTotal;
		selectedList.Add(this);
	}

	/// <summary>
	/// Sets total to 0; defaultTotal keeps its constructor value.
	/// </summary>
	public void ResetValues()
	{
		state = false;
		total = 0;
		isSetToExpire = false;
		isExpired = false;
	}
}
