// Gamepad navigation helpers for uGUI menus.
using System.Collections.Generic;
using UnityEngine.UI;

namespace RenmeVia
{
    public static class UIHelpers
    {
        /// <summary>
        /// Links the selectables in list order with explicit navigation, wrapping from the last back to the first:
        /// up/down (vertical lists) or left/right (horizontal bars such as the inventory slots).
        /// </summary>
        public static void CreateExplicitLinearNavigation(IList<Selectable> selectables, bool isHorizontal = false)
        {
            // Null entries are dropped, so their neighbours link to each other across the gap.
            List<Selectable> validSelectables = new List<Selectable>();
            foreach (Selectable selectable in selectables)
            {
                if (selectable != null)
                    validSelectables.Add(selectable);
            }

            int count = validSelectables.Count;
            // An empty list links nothing. A single selectable points to itself in both
            // directions.
            for (int i = 0; i < count; i++)
            {
                // Adding count keeps the index non-negative. With 4 items, i = 0 gives previous 3
                // and next 1.
                Selectable previous = validSelectables[(i - 1 + count) % count];
                Selectable next = validSelectables[(i + 1) % count];

                Navigation navigation = validSelectables[i].navigation;
                navigation.mode = Navigation.Mode.Explicit;
                if (isHorizontal)
                {
                    navigation.selectOnLeft = previous;
                    navigation.selectOnRight = next;
                    // The cross axis is cleared, so those directions lead nowhere.
                    navigation.selectOnUp = null;
                    navigation.selectOnDown = null;
                }
                else
                {
                    navigation.selectOnUp = previous;
                    navigation.selectOnDown = next;
                    navigation.selectOnLeft = null;
                    navigation.selectOnRight = null;
                }
                // Navigation is a struct, so the edited copy must be assigned back to take effect.
                validSelectables[i].navigation = navigation;
            }
        }
    }
}
