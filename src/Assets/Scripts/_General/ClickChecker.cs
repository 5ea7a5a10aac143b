/*
 * Logs which mouse button triggered each pointer click this object receives.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ClickChecker : MonoBehaviour, IPointerClickHandler
{
    public void OnPointerClick(PointerEventData eventData)
    {
        Debug.Log(eventData.button);
    }
}
