/*
 * Confirmation pop-up shown after a display change. ButtonA reverts the resolution, ButtonB keeps
 * the settings, and if neither is pressed within timerTime seconds the change is reverted. Each
 * EnablePopUp restarts the countdown coroutine, and both buttons stop it before hiding the pop-up.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using RenmeVia;
using TMPro;

public class PopUp_DisplaySettings : GUI_PopUp
{
    /// <summary>
    /// Hidden from the Inspector, so the countdown stays at 15 seconds unless the serialized scene
    /// data holds another value.
    /// </summary>
    [SerializeField, HideInInspector]
    private float timerTime = 15f;

    List<Selectable> displaySettingButtons;
    Coroutine settingTimerCo;

    bool isNavigationSet = false;

    internal override void InitializePopUp()
    {
        base.InitializePopUp();
        this.displaySettingButtons = new List<Selectable>() { ButtonA, ButtonB };
        ButtonA.onClick.AddListener(() => { RevertDisplaySettingsPopUp(); });
        ButtonB.onClick.AddListener(() => { KeepDisplaySettings(); });
    }

    public override void UpdatePopUpLanguage()
    {
        TitleText.text = ToolsDialog.GetTextLineFromID(TextLineID.Setting_AreYouSureDisplay).GetActiveLanguageLineFromGamePrefs();
        ButtonAText.text = ToolsDialog.GetTextLineFromID(TextLineID.Menu_Revert).GetActiveLanguageLineFromGamePrefs();
        ButtonBText.text = ToolsDialog.GetTextLineFromID(TextLineID.Menu_KeepChanges).GetActiveLanguageLineFromGamePrefs();
    }

    internal override void EnablePopUp()
    {
        // DisplaySettings Timer
        if (settingTimerCo != null)
            StopCoroutine(settingTimerCo);
        // Stopping any running timer first keeps a single countdown, so reopening the pop-up
        // restarts the full wait.
        settingTimerCo = StartCoroutine(ResetSettingsTimer());

        base.EnablePopUp();
        // Initialize Buttons Navigation, only if it has not been initialized yet
        if (!isNavigationSet)
        {
            // Links the two buttons to each other for gamepad navigation once; the flag keeps
            // later opens from rebuilding it.
            UIHelpers.CreateExplicitLinearNavigation(displaySettingButtons);
            isNavigationSet = true;
        }
    }

    void DisableDisplaySettingsPopUp()
    {
        // Stop Before Disable
        if (settingTimerCo != null)
            StopCoroutine(settingTimerCo);
        DisablePopUp();
    }

    void RevertDisplaySettingsPopUp()
    {
        manager.guiMainMenu.ResetResolutionSettings();
        DisableDisplaySettingsPopUp();
    }

    void KeepDisplaySettings()
    {
        manager.guiMainMenu.CacheDisplaySettings();
        DisableDisplaySettingsPopUp();
    }

    IEnumerator ResetSettingsTimer()
    {
        yield return new WaitForSeconds(timerTime);
        // On timeout, takes the same revert path as ButtonA.
        RevertDisplaySettingsPopUp();
        settingTimerCo = null;
        yield return null;
    }
}
