using UnityEngine;

namespace RenmeVia.ObiBlood
{
    /// <summary>
    /// One quality profile of the Obi blood: the emitter prefabs and how long their particles are simulated.
    /// A simulate override above 0 replaces maxSimulateTime for that emitter.
    /// </summary>
    [System.Serializable]
    public class ObiBloodSettings
    {
        public GameObject obiBloodEmitterPrefab;
        public GameObject obiBloodPoolEmitterPrefab;
        public GameObject obiBloodSpurtEmitterPrefab;
        public GameObject obiBloodPunchEmitterPrefab;

        /// <summary>
        /// Applies to every emitter whose override is 0 or below. An override of 0 with this
        /// default gives 10.
        /// </summary>
        public float maxSimulateTime = 10f;
        public float bloodSimulateOverride;
        public float bloodPoolSimulateOverride;
        public float bloodSpurtSimulateOverride;
        public float bloodPunchSimulateOverride;

        public int sleepCheckInterval = 10;      // frames between two checks of sleeping particles
    }
}
