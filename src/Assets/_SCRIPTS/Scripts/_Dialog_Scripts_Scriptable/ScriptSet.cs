/*
 * One language's named script set, split into regular scripts and sequence scripts.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class ScriptSet
{
    public string scriptSetTitle;
    public AvailableLanguages language;

    public List<Script> presetAllScriptsList = new List<Script>();
    public List<Script> presetAllSequencesScriptList = new List<Script>();
}
