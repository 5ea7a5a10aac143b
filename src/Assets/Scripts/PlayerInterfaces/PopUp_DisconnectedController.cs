using Rewired;
using UnityEngine;
using TMPro;

public class PopUp_DisconnectedController : GUI_PopUp
{
    internal override void InitializePopUp()
    {
        base.InitializePopUp();
        // Passes null, which DisableDisconnectInputPopUp ignores.
        ButtonA.onClick.AddListener(() => { DisableDisconnectInputPopUp(null); });
        ReInput.ControllerDisconnectedEvent += EnableDisconnectInputPopUp;
        ReInput.ControllerConnectedEvent += DisableDisconnectInputPopUp;
    }

    public override void UpdatePopUpLanguage()
    {
        ContextText.text = ToolsDialog.GetTextLineFromID(TextLineID.ControllerDialog_Context).GetActiveLanguageLineFromGamePrefs();
        TitleText.text = ToolsDialog.GetTextLineFromID(TextLineID.ControllerDialog_Title).GetActiveLanguageLineFromGamePrefs();
        ButtonAText.text = ToolsDialog.GetTextLineFromID(TextLineID.Menu_Continue).GetActiveLanguageLineFromGamePrefs();
    }

    public void EnableDisconnectInputPopUp(ControllerStatusChangedEventArgs controllerStatus)
    {
        // Opens only when no Joystick-type controller remains; keyboard and mouse do not count.
        if (controllerStatus.controller == null && AreAnyControllersConnected() == false)
        { 
            EnablePopUp();
            // Player is stuck on the UI when the controller gets disconnected
            // When they reconnect controller -> no selected UI object, controller not allowed move selected UI
        }
    }

    bool AreAnyControllersConnected()
    {
        foreach(Controller c in ReInput.controllers.Controllers)
        {
            if (c.type == ControllerType.Joystick)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Also runs on every controller connection. DisablePopUp returns early if the popup is hidden,
    /// but the unpause check still runs.
    /// </summary>
    public void DisableDisconnectInputPopUp(ControllerStatusChangedEventArgs controllerStatus)
    {
        DisablePopUp();
        // Unpause when popup closes, if a canvas menu is not opened
        if (manager.guiMainMenu.IsShowing() == false) { manager.worldInteractions.UnPauseForCanvasMenu(); }
    }
}
