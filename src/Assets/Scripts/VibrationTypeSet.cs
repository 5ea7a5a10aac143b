using System.Collections.Generic;

namespace RenmeVia.Vibration
{
    /// <summary>
    /// The vibrations of one kind of gamepad: one setting per event type, and the default for the others
    /// </summary>
    [System.Serializable]
    public class VibrationTypeSet
    {
        public VibrationSettings Default = new VibrationSettings();
        public List<VibrationSettings> VibrationSet = new List<VibrationSettings>();
    }
}
