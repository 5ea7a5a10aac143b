/*
 * Keeps the scene's pop-ups in one list and passes calls on to them: initialisation, language
 * updates, open checks and enabling by type. Queries go in list order, so when several pop-ups are
 * open, the first open one in the list supplies the selectable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GUI_PopUpManager : MonoBehaviour
{
    public List<GUI_PopUp> PopUps = new List<GUI_PopUp>();

    internal void InitializePopUps()
    {
        foreach (GUI_PopUp p in PopUps)
        { 
            p.InitializePopUp();
        }
    }

    public bool IsPopupsOpen()
    {
        foreach(GUI_PopUp p in PopUps)
        { 
            if(p.IsPopOpen) { return true; }
        }
        return false;
    }

    public bool IsPopupsOpen<T>() where T : GUI_PopUp
    {
        // Matches the exact runtime type, not subclasses, and answers for the first match only.
        foreach (GUI_PopUp p in PopUps)
        {
            if (typeof(T) == p.GetType())
                return p.IsPopOpen;
        }

        return false;
    }

    public Selectable GetUISelectable()
    {
        foreach (GUI_PopUp p in PopUps)
        {
            if (p.IsPopOpen)
            { 
                return p.GetUISelectable();
            }
        }
        return null;
    }

    public void UpdatePopUpsLanguage()
    {
        foreach (GUI_PopUp p in PopUps)
        {
            p.UpdatePopUpLanguage();    
        }
    }

    public void EnablePopup<T>() where T : GUI_PopUp
    {
        // Enables every pop-up whose exact type is T, not just the first.
        foreach (GUI_PopUp p in PopUps)
        {
            if (typeof(T) == p.GetType())
                p.EnablePopUp();
        }
    }
}
