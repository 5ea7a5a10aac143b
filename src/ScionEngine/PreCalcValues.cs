/*
 * Value struct holding one float, tanHalfFoV, and no other members.
 */
using UnityEngine;

namespace ScionEngine
{
    public struct PreCalcValues
    {
        public float tanHalfFoV;
    }

}
