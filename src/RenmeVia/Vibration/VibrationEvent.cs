/*
 * Enum of named vibration triggers; its values are implicit, so Default is 0 and each later member
 * adds one.
 */
using Rewired;
using UnityEngine;


namespace RenmeVia.Vibration
{
    public enum VibrationEventType
    {
        Default,
        Item_Hover,
        DraggedItemSnaps,
        Thunder_Far,
        Thunder_Close,
        ThunderStorm_Start,
        Door_Bang,
        Door_Break,
        LightSwitch_Toggle,
        Gun_Fire,
        Vibration_On,
    }
}
