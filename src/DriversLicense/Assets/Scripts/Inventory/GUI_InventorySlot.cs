using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Rewired;

/// <summary>
/// This class holds a slot of the inventory, and will store an "Item" GameObject to be shown where appropriate
/// </summary>
public class GUI_InventorySlot :
    MonoBehaviour,
    ISelectHandler,
    ISubmitHandler
{
        public Inventory_Manager inventoryManager;

        // Properties of the item object held under this slot
        public Obj_Properties_Class objectProperties;

        public UnityEngine.UI.Selectable selectable { get; private set; }   //Selectable we're attaching this code to

        public Animator animator;

        private void Awake()
        {
            // Refresh uses both cached components, so it must not run before Awake.
            selectable = GetComponent<Selectable>();
            animator = GetComponent<Animator>();
        }

        public void Refresh()
        {
            // find the item object placed under this slot
            objectProperties = gameObject.GetComponentInChildren<Obj_Properties_Class>();
            
            // A slot is only selectable and animated while it holds an item and is itself active,
            // so empty or hidden slots drop out of UI navigation.
            bool enabledState = objectProperties != null && isActiveAndEnabled;

            selectable.enabled = enabledState;
            animator.enabled = enabledState;
            if (enabledState) {
                animator.Play("Normal");
            }
        }

        public void OnSelect(BaseEventData eventData)
        {
            inventoryManager.HandleSlotSelect(this);
        }

        public void ResetAnimation()
        {
            // Layer 0 and normalized time 0 restart Normal from its first frame, even when it is
            // already playing.
            animator.Play("Normal", 0, 0);
        }

        public void OnSubmit(BaseEventData eventData)
        {
            ResetAnimation();
        }
}
