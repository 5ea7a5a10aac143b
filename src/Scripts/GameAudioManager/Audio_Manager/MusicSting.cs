/// <summary>
/// Serializable state for a music sting: event set, active event, total, end flag.
/// </summary>
[System.Serializable]
public class MusicSting {
    public MusicStingEvent stingEventSet;
    public MusicStingEvent activeStingEvent;
    public int total;
    public bool reachedLastEvent;
}
