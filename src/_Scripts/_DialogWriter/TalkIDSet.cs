/*
 * Tracks three pools of talk numbers per player action, for the neutral, stressed and angry
 * states, each filled with 1 up to its configured total. The constructor fills all three pools and
 * adds the new set to the list passed in.
 */
using System.Collections.Generic;
using UnityEngine;
[System.Serializable]
public class TalkIDSet
{
    public PlayerActionAnims parentTalkState;
    /// <summary>
    /// Totals in the order neutral, stressed, angry; ResetRange reads slots 0 to 2.
    /// </summary>
    public List<int> setRange = new List<int>();
     public List<int> neutralRange = new List<int>();
    public List<int> stressedRange = new List<int>();
    public List<int> angryRange = new List<int>();


    public TalkIDSet(PlayerActionAnims selectedTalkState, int totalNeutral, int totalStressed, int totalAngry, List<TalkIDSet> parentList)
    {
        parentTalkState = selectedTalkState;
        setRange = new List<int>() { totalNeutral, totalStressed, totalAngry };

        ResetRange(TalkState.Neutral);
        ResetRange(TalkState.Stressed);
        ResetRange(TalkState.Angry);
        parentList.Add(this);
    }

    /// <summary>
    /// Refills one pool from its total; a state other than these three does nothing.
    /// </summary>
    public void ResetRange(TalkState actorEmotionalState)
    {
        if (actorEmotionalState == TalkState.Neutral)
        {
            ResetSelectedRange(neutralRange, setRange[0]);
        }
        else if (actorEmotionalState == TalkState.Stressed)
        {
            ResetSelectedRange(stressedRange, setRange[1]);
        }
        else if (actorEmotionalState == TalkState.Angry)
        {
            ResetSelectedRange(angryRange, setRange[2]);
        }
    }
    /// <summary>
    /// Example: a total of 3 gives [1, 2, 3]. A total of zero or less leaves the list as it was,
    /// without clearing it.
    /// </summary>
    private void ResetSelectedRange(List<int> selectedRange, int totalRange)
    {
        if (totalRange > 0)
        {
            selectedRange.Clear();
            int i = 1;
            for (int x = 0; x < totalRange; x++)
            {
                selectedRange.Add(i);
                i++;

            }

        }
    }

}
