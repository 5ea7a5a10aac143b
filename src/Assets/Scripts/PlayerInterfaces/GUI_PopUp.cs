/*
 * Base class for modal pop-ups built from a root object, two buttons, and title, context and
 * button texts. Awake hides the root, InitializePopUp finds the Manager through the object tagged
 * PlayerInputReader, and subclasses supply localised text through UpdatePopUpLanguage. While a
 * pop-up is open in gamepad UI mode, Update saves the current UI selection once and moves the
 * selection to ButtonA. DisablePopUp hides the root and puts the saved selection back.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using UnityEngine.EventSystems;

public abstract class GUI_PopUp : MonoBehaviour
{
    [HideInInspector]
    protected Manager manager;

    [SerializeField]
    protected GameObject PopUpgameObject = null;
    [SerializeField]
    protected Button ButtonA;
    [SerializeField]
    protected Button ButtonB;
    [SerializeField]
    protected TextMeshProUGUI TitleText;
    [SerializeField]
    protected TextMeshProUGUI ContextText;
    [SerializeField]
    protected TextMeshProUGUI ButtonAText;
    [SerializeField]
    protected TextMeshProUGUI ButtonBText;

    GameObject lastSelected;
    /// <summary>
    /// True from the first selection change in Update until the next DisablePopUp; it keeps Update
    /// from saving the pop-up's own button as the last selection.
    /// </summary>
    bool isPopupSelected = false;

    private void Awake()
    {
        if (PopUpgameObject != null && TitleText != null && ButtonA != null)
        { 
            /* 
                Starting PopUp Disabled had Transform.Position bug in Assembly CSharp first pass
                Initialize first and then disable
             */
        }
        // Runs whatever the null checks above find, so every pop-up starts hidden.
        PopUpgameObject.SetActive(false);
    }

    internal virtual void InitializePopUp()
    {
        manager = GameObject.FindWithTag("PlayerInputReader").GetComponent<Manager>();
    }

    private void Update()
    {
        // Restore user Selection on Update, when Selection gets clear by Mouse Hover
        if (isPopupSelected || NotInUIGamePadMode()) { return; }
        
        if(IsPopOpen)
        { 
            // Saving before selecting ButtonA captures the selection that was active before the
            // pop-up took focus.
            SetLastSelected(true);
            SetCurrentUISelectable(ButtonA.gameObject);
        }
    }

    bool NotInUIGamePadMode()
    {
        // Until InitializePopUp has set manager, this reports not-in-UI-mode, so Update does
        // nothing.
        if (!ManagersExist()) { return true; }
        if (Input_Manager.currentInputMode != Input_Manager.InputMode.Gamepad || manager.inputManager.gamePadMode != Input_Manager.GamePadMode.UI) { return true; }
        return false; 
    }

    bool ManagersExist()
    { 
        if (manager == null) { return false; }
        if (manager.inputManager == null) { return false; }
        return true;
    }

    void SetCurrentUISelectable(GameObject gameObject)
    {
        if(ManagersExist())
        { 
            manager.inputManager.controllerInputModule.DeselectUnderPointer();
            EventSystem.current.SetSelectedGameObject(gameObject);
        }     
    }

    void SetLastSelected(bool popUpSelected)
    {
        if (popUpSelected)
        {
            lastSelected = EventSystem.current.currentSelectedGameObject;
            isPopupSelected = true;
        }
        else
        {
            lastSelected = null;
            isPopupSelected = false;
        }
    }

    public virtual void DisablePopUp()
    {
        // Returning early when already hidden keeps a second call from setting the UI selection to
        // the now-null lastSelected.
        if (PopUpgameObject.activeSelf == false) { return; }
        PopUpgameObject.SetActive(false);
        SetCurrentUISelectable(lastSelected);
        SetLastSelected(false);
    }

    internal virtual void EnablePopUp()
    {
        PopUpgameObject.SetActive(true);
    }

    public virtual bool IsPopOpen
    {
        get { return PopUpgameObject.activeSelf; }
    }

    public Selectable GetUISelectable()
    {
        // Returns ButtonA only while the pop-up is open and the button is assigned; otherwise it
        // returns null.
        if (IsPopOpen)
        { 
            if(ButtonA != null)
                return ButtonA;
        }
        return null;
    }

    public abstract void UpdatePopUpLanguage();
}
