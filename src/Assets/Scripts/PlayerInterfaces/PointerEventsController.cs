using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Records which canvas the pointer is over in static fields on Inventory_Manager, which every
/// instance shares.
/// </summary>
public class PointerEventsController: MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
{
    Canvas currentCanvas;

    public CanvasType thisCanvasType = CanvasType.None;
    public CanvasTypeDetail thisCanvasTypeDetail = CanvasTypeDetail.None;

    bool pointerExitIgnoreTouchRelease = false;
    int pointerExitFrame = 0;

    Manager manager;

    #region CANVAS TYPES
    [Serializable]
    public enum CanvasType
    {
        None,
        Phone,
        Inventory,
        Debug,
        SkipDialog,
        Dialogues
    }

    [Serializable]
    public enum CanvasTypeDetail
    {
        None,
        InventoryPlayer,
        InventoryNPC,
        Inventory_TopPanel,
        Inventory_BottomPanel,
    }

    #endregion

    private void Awake()
    {
        currentCanvas = GetComponent<Canvas>();
        // Falls back to the parent's Canvas, so the object must have a parent.
        if(currentCanvas == null)
            currentCanvas = transform.parent.GetComponent<Canvas>();

        manager = GameObject.FindWithTag("PlayerInputReader").GetComponent<Manager>();
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (currentCanvas.enabled == true)
        {
            #region TOUCH CONTROLS

            // On touch, an enter that arrives the frame after an exit is ignored, leaving whatever
            // canvas type that exit left.
            if (Input_Manager.currentInputMode == Input_Manager.InputMode.Touch)
            {
                // Ignore TouchRelease if its the same frame as PointerExit
                if (Time.frameCount == pointerExitFrame + 1) { return; }
                
                // Check if new canvasType is different then the old canvas type   
                // Need to ignore touch release since on touch, PointerExit is called on the same frame as PointerEnter, so current canvas type gets reset on TouchRelease
                pointerExitIgnoreTouchRelease = (Inventory_Manager.currentCanvasType != thisCanvasType) ? true : false;
            }

            #endregion

            // Update currentCanvasType to thisCanvasType
            Inventory_Manager.currentCanvasType = thisCanvasType;
            Inventory_Manager.currentCanvasTypeDetail = thisCanvasTypeDetail;
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if(currentCanvas.enabled == true)
        {
            #region TOUCH CONTROLS

            if (Input_Manager.currentInputMode == Input_Manager.InputMode.Touch)
            {
                // Stored so that the next frame's OnPointerEnter can tell it directly follows this
                // exit.
                pointerExitFrame = Time.frameCount;

                // Ignore canvas type to None - prevents inventory actions getting cut off short everytime they click an item, because pointerExit is called on the same frame as pointerEnter + canvas type called to None
                if (pointerExitIgnoreTouchRelease == true)
                {
                    // The flag covers one exit only.
                    pointerExitIgnoreTouchRelease = false;

                    // Cant tap anywhere else but canvas on OnPointerExit during dialogues
                    bool touchIsRelease = true;
                    // With zero touches or several touches, touchIsRelease stays true.
                    if (Input.touchCount == 1)
                    {
                        Touch currentTouch = Input.GetTouch(0);
                        touchIsRelease = (currentTouch.phase == TouchPhase.Ended || currentTouch.phase == TouchPhase.Canceled) ? true : false;
                    }

                    // On release with the inventory enabled, keep the canvas type set on enter
                    // instead of clearing it.
                    if (touchIsRelease == true && manager.inventoryManager.currentInventoryState != PlayerInventoryState.Disabled) { return; }
                }

                
            }
            #endregion
            // Update currentCanvasType to None
            Inventory_Manager.currentCanvasType = CanvasType.None;
            Inventory_Manager.currentCanvasTypeDetail = CanvasTypeDetail.None;
        }
    } 

}
