namespace RenmeVia.Vibration
{
    /// <summary>
    /// How the gamepad vibrates for one kind of event
    /// </summary>
    [System.Serializable]
    public class VibrationSettings
    {
        public VibrationEventType VibrationEventType;
        public float lowAmplitude = 0.5f;
        public float duration = 0.2f;
    }
}
