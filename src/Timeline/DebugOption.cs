using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine;

[System.Serializable]
public class DebugOption
{
    public string name;
    public bool isEnabled;
    public bool isButton;
    public buttonAction isButtonAction;

    //delegate definition
    public delegate void buttonAction(bool state);

    public DebugOption() { }
    /// <summary>
    /// The option registers itself in selectedList, so every new option lands in that list.
    /// </summary>
    public DebugOption(string name, List<DebugOption> selectedList)
    {
        this.name = name;
        this.isEnabled = false;
        // .Add is part of the List<> class
        selectedList.Add(this);
    }

    public DebugOption(string selectedName, buttonAction selectedAction, List<DebugOption> selectedList)
    {
        this.name = selectedName;
        isButton = true;
        isButtonAction = selectedAction;
        // The action runs before the option is added, so if it throws, the option never reaches
        // selectedList.
        isEnabled = false;
        // hack to ensure the value of 'isEnabled' matches the
        // actual state of the game
        selectedAction(isEnabled);
        selectedList.Add(this);
    }
}
