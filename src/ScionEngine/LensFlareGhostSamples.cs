/*
 * Values run 4 to 8, so default 0 matches no member.
 */
using UnityEngine;

namespace ScionEngine {
    public enum LensFlareGhostSamples
    {
        x2 = 4,
        x3 = 5,
        x5 = 6,
        x7 = 7,
        x9 = 8
    }
}
