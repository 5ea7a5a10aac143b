/*
 * Forwards deselection of this UI object to the OnDeselection callback assigned elsewhere.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

public class Menu_SliderEvent : MonoBehaviour, IDeselectHandler
{
    public Action OnDeselection;

    public void OnDeselect(BaseEventData eventData)
    {
        OnDeselection();
    }
}
