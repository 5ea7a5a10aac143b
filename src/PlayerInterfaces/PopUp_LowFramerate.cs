/*
 * Pop-up warning that a low frame rate was detected, with a localised title and context text and a
 * continue button.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class PopUp_LowFramerate : GUI_PopUp
{
    internal override void InitializePopUp()
    {
        base.InitializePopUp();
        // Continue only hides the pop-up and restores the earlier UI selection.
        ButtonA.onClick.AddListener(() => { DisablePopUp(); });
    }

    public override void UpdatePopUpLanguage()
    {
        ContextText.text = ToolsDialog.GetTextLineFromID(TextLineID.Setting_LowFPSDetected_Context).GetActiveLanguageLineFromGamePrefs();
        TitleText.text = ToolsDialog.GetTextLineFromID(TextLineID.Setting_LowFPSDetected_Title).GetActiveLanguageLineFromGamePrefs();
        ButtonAText.text = ToolsDialog.GetTextLineFromID(TextLineID.Menu_Continue).GetActiveLanguageLineFromGamePrefs();
    }
}
