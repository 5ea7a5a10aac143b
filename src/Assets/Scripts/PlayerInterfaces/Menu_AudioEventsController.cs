/*
 * Plays menu one-shot sounds through the Manager's music interactions when a UI element is
 * hovered, selected, clicked or submitted. InitializeController must run before any event arrives,
 * because every handler reads manager.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Menu_AudioEventsController: MonoBehaviour, IPointerEnterHandler, ISelectHandler, IPointerClickHandler, ISubmitHandler
{
    Manager manager;

    [SerializeField]
    private bool PlayAudioOnClick = false;
    [SerializeField]
    private bool PlayAudioOnHover = false;

    [SerializeField]
    private OneShotEvent AudioOnClick;
    [SerializeField]
    private OneShotEvent AudioOnHover;

    public void InitializeController(Manager manager)
    {
        // Default setup: both flags off, Menu_SelectButton as the click sound and Menu_HoverButton
        // as the hover sound.
        InitializeController(manager, false, false, OneShotEvent.Menu_SelectButton, OneShotEvent.Menu_HoverButton);
    }

    /// <summary>
    /// The bool parameters come hover then click, while the sound parameters come click then hover.
    /// </summary>
    public void InitializeController(Manager manager, bool playAudioOnHover, bool playAudioOnClick, OneShotEvent audioOnClick, OneShotEvent audioOnHover)
    {
        this.manager = manager;
        this.PlayAudioOnHover = playAudioOnHover;
        this.PlayAudioOnClick = playAudioOnClick;
        this.AudioOnClick = audioOnClick;
        this.AudioOnHover = audioOnHover;
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Plays when the gamepad mode is Pointer or PlayAudioOnHover is set, and returns only when
        // neither holds; OnSelect applies the same rule for UI mode, so both pointer hover and
        // gamepad selection get the hover sound.
        if (manager.inputManager.gamePadMode != Input_Manager.GamePadMode.Pointer && !PlayAudioOnHover)
            return;

        manager.musicInteractions.PlayOneShotMenuEventInstance(AudioOnHover);
    }

    public void OnSelect(BaseEventData eventData)
    {
        if (manager.inputManager.gamePadMode != Input_Manager.GamePadMode.UI && !PlayAudioOnHover)
            return;

        manager.musicInteractions.PlayOneShotMenuEventInstance(AudioOnHover);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        // Same rule as hover: Pointer mode or PlayAudioOnClick plays the click sound, and OnSubmit
        // covers UI mode.
        if (manager.inputManager.gamePadMode != Input_Manager.GamePadMode.Pointer && !PlayAudioOnClick)
            return;

        manager.musicInteractions.PlayOneShotMenuEventInstance(AudioOnClick);
        }

    public void OnSubmit(BaseEventData eventData)
    {
        if (manager.inputManager.gamePadMode != Input_Manager.GamePadMode.UI && !PlayAudioOnClick)
            return;

        manager.musicInteractions.PlayOneShotMenuEventInstance(AudioOnClick);
    }
}
