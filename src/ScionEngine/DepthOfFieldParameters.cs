/*
 * Enum of four focus modes; ManualDistance is value 0.
 */
using UnityEngine;

namespace ScionEngine {
    public enum DepthFocusMode
    {
        ManualDistance,
        ManualRange,
        TargetTransform,
        PointAverage
    }
}
