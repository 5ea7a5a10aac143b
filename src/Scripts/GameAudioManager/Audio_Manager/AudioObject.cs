/// <summary>
/// Serializable record of one FMOD event instance with its path, type, position, occlusion flags
/// and owning actor; MatchTimelinePosition seeks that instance to a time given in seconds.
/// </summary>
[System.Serializable]
public class AudioObject
{
    public string selectedKey;
    public string eventPath;
    public AudioObjecType audioType;
    public FMOD.Studio.EventInstance eventInstance = new FMOD.Studio.EventInstance();
    public UnityEngine.Vector3 position;
    public bool noRoomOcclusion;
    public bool isDoor;
    public UnityEngine.GameObject parentGameObject;
    public bool isTimelineDependent;
    public float roomOcclusion;
    public Manager.Actors parentActor;
    public Manager.currentLocation instanceLocation = Manager.currentLocation.None;

    public void MatchTimelinePosition(float selectedPosition) {
        // Outside the Apartment scene type, a nonzero position wraps into a 180-second phrase, so
        // 400 becomes 40; zero passes through unchanged.
        if (selectedPosition != 0 && ToolsScenes.activeSceneType != SceneType.Apartment) {
            float musicPhraseLength = 180;
            selectedPosition = UnityEngine.Mathf.Repeat(selectedPosition, musicPhraseLength); //make sure our position is under the max track length;
        }
        // 40 seconds becomes 40000 milliseconds.
        eventInstance.setTimelinePosition((int)(selectedPosition * 1000)); //match timeline position to that of original instance
    }
}
