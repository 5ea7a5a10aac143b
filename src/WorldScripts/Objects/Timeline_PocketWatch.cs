/*
 * Plays either of the pocket watch's timelines on a PlayableDirector and reports the end of each
 * sequence to the watch's clockVariables. InitializeTimelineManager must run first: it finds the
 * director and parent watch and subscribes to the director's stopped event. StartSequence records
 * the active sequence, then either the director stopping or a missing timeline ends it through
 * EndActiveSequence.
 */
using UnityEngine;
using UnityEngine.Playables;

/// <summary>
/// Plays the pocket watch's own short timelines (shaking it while observed, clicking it) and tells the watch when one ends.
/// </summary>
public class Timeline_PocketWatch : MonoBehaviour
{
	public PlayableDirector playableDirector;
	public PlayableAsset observeWatchShakeTimeline;
	public PlayableAsset clickShakeTimeline;
	public Obj_Properties_Class parentPocketWatch;
	public PocketWatchSequences activeSequence = PocketWatchSequences.None;

	private bool isInitialized;

	public void InitializeTimelineManager()
	{
		if (playableDirector == null)
			playableDirector = GetComponent<PlayableDirector>();
		if (parentPocketWatch == null)
			parentPocketWatch = GetComponentInParent<Obj_Properties_Class>();

		if (playableDirector != null && !isInitialized)
		{
			// The isInitialized flag keeps repeated initializations from adding the handler twice,
			// which would end a sequence twice.
			playableDirector.stopped += OnSequenceStopped;
			isInitialized = true;
		}

		activeSequence = PocketWatchSequences.None;
	}

	public void StartSequence(PocketWatchSequences selectedSequence)
	{
		PlayableAsset selectedTimeline = null;
		if (selectedSequence == PocketWatchSequences.ObserveWatchShake)
			selectedTimeline = observeWatchShakeTimeline;
		else if (selectedSequence == PocketWatchSequences.ClickShake)
			selectedTimeline = clickShakeTimeline;

		activeSequence = selectedSequence;

		if (playableDirector == null || selectedTimeline == null)
		{   // nothing to play: the sequence ends at once
			Debug.LogWarning("StartSequence(POCKET WATCH): no timeline for " + selectedSequence + ", ending it now.");
			// EndSequence still reaches the watch when there is nothing to play.
			EndActiveSequence();
			return;
		}

		// With DirectorWrapMode.None the director stops at the timeline's end, which raises
		// stopped.
		playableDirector.Play(selectedTimeline, DirectorWrapMode.None);
	}

	private void OnSequenceStopped(PlayableDirector director)
	{
		// A stop that comes after the sequence has already ended does not call EndSequence again.
		if (activeSequence != PocketWatchSequences.None)
			EndActiveSequence();
	}

	private void EndActiveSequence()
	{
		activeSequence = PocketWatchSequences.None;
		if (parentPocketWatch != null)
			parentPocketWatch.clockVariables.EndSequence();
	}
}
