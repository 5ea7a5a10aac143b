/*
 * Wraps a parameterless callback with two interrupt flags, takes its ActionID by parsing the
 * callback method's name against that enumeration, and adds itself to a list the caller supplies.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class ActionGlobalProperties
{
    public delegate void Action();

    public ActionID actionID;
    public bool neverStoredIfInterrupted;
    public bool impossibleToInterrupt;

    public ActionGlobalProperties.Action action;

	// Constructor
	public ActionGlobalProperties (ActionGlobalProperties.Action action, bool neverStoredIfInterrupted, bool impossibleToInterrupt, List<ActionGlobalProperties> allPossibleActions)
    {
        try
        {
            // The method name must match an ActionID member exactly; if it does not, only an error
            // is logged, actionID keeps its default, and the object is still registered.
            this.actionID = (ActionID)Enum.Parse(typeof(ActionID), action.Method.Name);
        }
        catch (Exception)
        {
            Utilities.LogError("AddActionResult() for method [" + action.Method.Name + "] ERROR: Method is not a member of the ActionID enumeration.");
        }
        this.action = action;
        this.neverStoredIfInterrupted = neverStoredIfInterrupted;
        this.impossibleToInterrupt = impossibleToInterrupt;
        allPossibleActions.Add(this);
	}
}
