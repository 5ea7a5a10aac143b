/*
 * Draws an immediate-mode debug panel for the music system and lets a tester change game state
 * from it. Awake caches the Manager on the same GameObject, and every helper reaches the music
 * event instance, the story actors and the debug audio through it. ShowMusicDebug is the entry
 * point: it builds the nested layout and calls each display helper once per GUI pass. The
 * isolateMusic flag and the currentTrackID text persist between passes because they are fields,
 * not locals.
 */
using UnityEngine;

public class GUI_DebugMusic : MonoBehaviour
{
    /// <summary>
    /// Filled in Awake from this GameObject; every helper dereferences it, so a missing Manager
    /// component fails on the first GUI pass.
    /// </summary>
    Manager manager;

    public bool allowPlayerInput;

    bool isolateMusic;

    //LAYOUT
    private int tabSpaceWidth = 20;
    public int layerNameWidth = 250;
    public int layerVolumeWidth = 100;
    public int layerActiveChildWidth = 400;
    public int layerChildVolumeWidth = 100;

    /// <summary>
    /// Backs the track ID text field; kept as text so partial typing survives between GUI passes.
    /// </summary>
    private string currentTrackID = "0";

    public void Awake()
    {
        manager = GetComponent<Manager>();
        // Forces the toggle off at startup, whatever value the inspector holds.
        allowPlayerInput = false;
    }

   /// <summary>
   /// GUILayout calls only work inside an OnGUI pass, so this must be called from one; each Begin
   /// call needs its matching End or Unity reports a layout error.
   /// </summary>
   public void ShowMusicDebug ()
    {
        GUILayout.Space (120);
        GUILayout.BeginHorizontal ();

        GUILayout.BeginVertical ();
            DisplayMainMusicDetails();
        GUILayout.EndVertical ();

        GUILayout.Space (50);

        // This vertical column stays open until the second-to-last EndVertical, so the layer table
        // sits above the row of three columns.
        GUILayout.BeginVertical ();
            DisplayEventLayerDetails();

        GUILayout.Space (50);

        GUILayout.BeginHorizontal ();

        GUILayout.BeginVertical ();
            DisplayAllMusicVariables();
        GUILayout.EndVertical ();

        GUILayout.BeginVertical ();
            DisplayKnowledgeChangeButtons();
        GUILayout.EndVertical ();

        GUILayout.BeginVertical ();
            DisplayAvailableStings();
        GUILayout.EndVertical ();


        GUILayout.EndHorizontal();

        GUILayout.EndVertical ();
         GUILayout.EndHorizontal();
    }

    void DisplayMainMusicDetails()
    {
        GUILayout.Label ("[MUSIC DEBUG]");
        GUILayout.Space(20);

        allowPlayerInput = GUILayout.Toggle(allowPlayerInput, "Allow Player Input" );

        GUILayout.Space(5);

        // The label shows the local flag before the click, and the new value is passed to
        // SetIsolatedAudioValues.
        if (GUILayout.Button("Isolate MUSIC [" + isolateMusic.ToString ().ToUpper () + "]")) 
        {
            isolateMusic = !isolateMusic;

            manager.guiDebug.debugAudio.isolateMusic = true;

            manager.guiDebug.debugAudio.SetIsolatedAudioValues(isolateMusic);
     
        }

        GUILayout.Space(5);

        if (GUILayout.Button("Trigger END Loop"))
        {
            Story_World.worldTime = 610f;
        }


        GUILayout.Space (5);

        int timelineposition;
        manager.musicInteractions.musicWorldEventInstance.eventInstance.getTimelinePosition(out timelineposition);
        // The timeline position is in milliseconds and both operands are integers, so 61500
        // becomes 61 before conversion to float.
        float myTimelinePosition = timelineposition / 1000;
        GUILayout.Label ("Timeline Pos: " + myTimelinePosition +"(" + Story_World.worldTime.ToString("f2") + ")");


        bool paused;
        manager.musicInteractions.musicWorldEventInstance.eventInstance.getPaused(out paused);
        GUILayout.Label ("Paused State: " + paused.ToString ());


        float myVolume;
         float myFinalVol;
        manager.musicInteractions.musicWorldEventInstance.eventInstance.getVolume(out myVolume, out myFinalVol);

        // The "0.0" format gives one decimal, so a requested 0.75 and final 0.5 show as "0.8 |
        // 0.5".
        string prettyVol = myVolume.ToString("0.0") + " | " + myFinalVol.ToString("0.0");
        GUILayout.Label ("Volume: " + prettyVol);


        GUILayout.Space (20);

        GUILayout.Label ("WORLD: ");
         GUILayout.Space (5);
        GUILayout.Label("Game World Time: " + Story_World.worldTime.ToString("f2") + " secs");
         GUILayout.Label("Game SCALED Time: " + Story_World.scaledWorldTime.ToString("f2") + " secs");

        GUILayout.Space (20);

        GUILayout.Label ("TIMINGS: ");
        GUILayout.Space (5);

        // Lists every EventsTiming member with its underlying integer, printed as seconds.
        foreach (EventsTiming eventTime in System.Enum.GetValues(typeof(EventsTiming))) 
        {
            GUILayout.Label(eventTime.ToString() + ": " + (int)eventTime + " secs");
        }
    }


    void DisplayEventLayerDetails()
    {
        MusicLayersListHeader();
        GUILayout.Space (20);

        ShowSelectedLayerDetails(Music_Interactions.MusicLayers.Main_Locations);
        ShowSelectedLayerDetails(Music_Interactions.MusicLayers.FastForward);
        ShowSelectedLayerDetails(Music_Interactions.MusicLayers.FastForward_Speech);
    }

    /// <summary>
    /// Reads an event parameter named after each MusicLayers member and shows the second output; a
    /// value above zero turns the row green.
    /// </summary>
    void DisplayAllMusicVariables()
    {
        GUILayout.Label ("ALL VARIABLES: " );
        GUILayout.Space (5);

        foreach(Music_Interactions.MusicLayers layers in System.Enum.GetValues(typeof(Music_Interactions.MusicLayers)))
        {
            float parameterValue;
            float labeledValue;

            manager.musicInteractions.musicWorldEventInstance.eventInstance.getParameterByName(layers.ToString (), out parameterValue, out labeledValue);

            // The colour is saved and restored so the green highlight does not carry over to later
            // controls.
            Color oldColour = GUI.contentColor;

            if (labeledValue > 0)
            {
                GUI.contentColor = Color.green;
            }


            GUILayout.Label (layers.ToString () + ": " + labeledValue, GUILayout.Width (layerNameWidth));

            GUI.contentColor = oldColour;
        }
    }

    void DisplayKnowledgeChangeButtons()
    {
        GUILayout.Label ("KNOWLEDGE CHANGE VARIABLES: " );
        GUILayout.Space (5);
        // Each button below reads and flips one ActorKnowledge entry held by the story actors on
        // the Manager.
        ChangeKnowledgeStateButton(manager.storyWife.isScaredAboutPast);
        ChangeKnowledgeStateButton(manager.storyWife.knowsSheIsInnocent);
        ChangeKnowledgeStateButton(manager.storyWife.happyAboutPregnancy);


        ChangeKnowledgeStateButton(manager.storyPlayer.provedSarahInnocenceOnce);
        ChangeKnowledgeStateButton(manager.storyPlayer.knowsAaronIsKiller);
        ChangeKnowledgeStateButton(manager.storyPlayer.livedOfficeFlashback);

        ChangeKnowledgeStateButton(manager.storyCop.isCompassionate);
    }

    void DisplayAvailableStings()
    {
        GUILayout.BeginHorizontal();
        GUILayout.Label ("MUSIC STINGS / TrackID: " );
        currentTrackID = GUILayout.TextField(currentTrackID, GUILayout.Width(50));
        GUILayout.EndHorizontal();

       
        GUILayout.Space (5);

        foreach (MusicStingEvent eventTime in System.Enum.GetValues(typeof(MusicStingEvent))) 
        {
            // Skips the enum member whose value is zero, so it never gets a button.
            if (eventTime != 0)
            {
                if (GUILayout.Button(eventTime.ToString() , GUILayout.Width (400)))
                {
                    int result = 0;
                    // A click plays the sting only when the field parses as an int; otherwise the
                    // field is reset to "0" and nothing plays.
                    if (int.TryParse(currentTrackID, out result))
                    {
                        manager.musicInteractions.PlayOneShotMusicStingEvent(eventTime); 
                    }
                    else
                    {
                        currentTrackID = "0";
                    }
                }
            }
        }
    }


    /// <summary>
    /// The header widths match the widths used in ShowSelectedLayerDetails, so the columns line up.
    /// </summary>
    void MusicLayersListHeader()
    {
           GUILayout.BeginHorizontal ();
            GUILayout.Label ("", GUILayout.Width (tabSpaceWidth));
            GUILayout.Label ("LAYER NAME", GUILayout.Width (layerNameWidth));
            GUILayout.Label ("VOLUME", GUILayout.Width (layerVolumeWidth));
            GUILayout.Label ("ACTIVE CHILD", GUILayout.Width (layerActiveChildWidth));
            GUILayout.Label ("CHILD VOLUME", GUILayout.Width (layerChildVolumeWidth));
        GUILayout.EndHorizontal ();
    }



   /// <summary>
   /// Green text marks a true state, and a click inverts it; colour is restored before the trailing
   /// space.
   /// </summary>
   void ChangeKnowledgeStateButton(ActorKnowledge selectedKnowledge)
    {
        Color oldColour = GUI.contentColor;

        if (selectedKnowledge.state ) 
        {
            GUI.contentColor = Color.green;
        }

        if (GUILayout.Button(selectedKnowledge.name))
        {
            selectedKnowledge.state = !selectedKnowledge.state;
        }
        GUI.contentColor = oldColour;
        GUILayout.Space (5);

    }


    /// <summary>
    /// Draws one table row with the layer's parameter value and the parameter named after the
    /// current music location.
    /// </summary>
    void ShowSelectedLayerDetails(Music_Interactions.MusicLayers selectedMusicLayer)
    {
        GUILayout.BeginHorizontal ();

        float parameterValue;
        float labeledValue;
        manager.musicInteractions.musicWorldEventInstance.eventInstance.getParameterByName(selectedMusicLayer.ToString (), out parameterValue, out labeledValue);

        string childName = "";

        // The child name comes from the current location, so all three rows query and show the
        // same child parameter.
        childName = manager.musicInteractions.currentMusicLocation.ToString ();
        
        
        float childParameterValue;
        float childLabel;
        manager.musicInteractions.musicWorldEventInstance.eventInstance.getParameterByName(childName, out childParameterValue, out childLabel);

        // The Main_Locations row is labelled "Apartment", and its value is forced to 1. That makes
        // it green whenever the child value is above zero.
        if (selectedMusicLayer == Music_Interactions.MusicLayers.Main_Locations)
        {
        GUILayout.Label ("Apartment", GUILayout.Width (layerNameWidth));
        labeledValue =  1;
        }
        else
        {
            GUILayout.Label (selectedMusicLayer.ToString(), GUILayout.Width (layerNameWidth));
        }
        Color oldColour = GUI.contentColor;


        // Both values must be positive: a FastForward value of 0 with a child value of 1 stays in
        // the default colour.
        if (childLabel > 0 && labeledValue > 0) 
        {
            GUI.contentColor = Color.green;
        }


        GUILayout.Label (labeledValue.ToString (), GUILayout.Width (layerVolumeWidth));
        GUILayout.Label (childName, GUILayout.Width (layerActiveChildWidth));
        GUILayout.Label (childLabel.ToString (), GUILayout.Width (layerChildVolumeWidth));
    
        GUI.contentColor = oldColour;
        
        GUILayout.EndHorizontal ();
    }

}
