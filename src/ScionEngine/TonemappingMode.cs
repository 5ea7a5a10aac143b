/*
 * Four tonemapping choices; Reinhard, first and unassigned, is value 0.
 */
using UnityEngine;

namespace ScionEngine {
    public enum TonemappingMode
    {
        Reinhard,
        LumaReinhard,
        Filmic,
        Photographic
    }
}
