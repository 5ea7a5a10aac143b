// The savegame: what the player keeps from loop to loop (the player's knowledge and trophies, the level to load,
// the phone's contacts, the flower, the music sting variations, the play time). World_Interactions fills it and applies it; PlatformInterface writes it.
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class NewSaveGameFile
{
	[Header("PROGRESS")]
	public bool gotInsideApartment;
	public bool loadingApartmentAlone;
	public bool backToReality;
	public string lastRestartKnowledgeName;

	[Header("TIME")]
	public float totalActorLoopTime;
	public float totalPlayerLoopTime;

	[Header("PLAYER")]
	public List<ActorKnowledge> playerKnowledgeList = new List<ActorKnowledge>();
	public List<ActorKnowledge> playerTrophyList = new List<ActorKnowledge>();
	public FlowerSettings lastLoopFlower = new FlowerSettings();
	public List<TextLineID> contactList = new List<TextLineID>();

	[Header("MUSIC")]
	public Dictionary<string, int> musicStingSetTotals = new Dictionary<string, int>();

	public NewSaveGameFile()
	{
	}

	// A new save holds the player's knowledge of the content, all of it unknown yet.
	public NewSaveGameFile(Content_Manager contentManager)
	{
		Knowledge_Manager knowledgeManager = contentManager != null ? contentManager.GetComponent<Knowledge_Manager>() : null;
		if (knowledgeManager == null)
			return;

		ActorContent playerContent = knowledgeManager.allActorsContent.Find(content => content.actor == Manager.Actors.Player);
		if (playerContent == null)
			return;

		StorePlayerKnowledge(playerContent);
		foreach (ActorKnowledge knowledge in playerKnowledgeList)
			knowledge.ResetValues();
		foreach (ActorKnowledge knowledge in playerTrophyList)
			knowledge.ResetValues();
	}

	#region Player Knowledge
	public void StorePlayerKnowledge(ActorContent playerContent)
	{
		playerKnowledgeList = CloneKnowledgeList(playerContent.actorKnowledgeList);
		playerTrophyList = CloneKnowledgeList(playerContent.actorTrophyList);
	}

	// Known entries take their saved values; what the save does not hold starts unknown.
	public void RestorePlayerKnowledge(ActorContent playerContent)
	{
		RestoreKnowledgeList(playerContent.actorKnowledgeList, playerKnowledgeList);
		RestoreKnowledgeList(playerContent.actorTrophyList, playerTrophyList);
	}

	public int GetPlayerKnowledgeTotal(string knowledgeName)
	{
		ActorKnowledge saved = playerKnowledgeList == null ? null : playerKnowledgeList.Find(knowledge => knowledge.name == knowledgeName);
		return saved != null ? saved.total : 0;
	}

	static List<ActorKnowledge> CloneKnowledgeList(List<ActorKnowledge> sourceList)
	{
		List<ActorKnowledge> clonedList = new List<ActorKnowledge>();
		if (sourceList == null)
			return clonedList;

		foreach (ActorKnowledge knowledge in sourceList)
		{
			ActorKnowledge clone = new ActorKnowledge();
			clone.Clone(knowledge);
			clonedList.Add(clone);
		}
		return clonedList;
	}

	static void RestoreKnowledgeList(List<ActorKnowledge> targetList, List<ActorKnowledge> savedList)
	{
		if (targetList == null)
			return;

		foreach (ActorKnowledge knowledge in targetList)
		{
			ActorKnowledge saved = savedList == null ? null : savedList.Find(item => item.name == knowledge.name);
			if (saved != null)
				knowledge.CloneForUpdate(saved);
			else
				knowledge.ResetValues();
		}
	}
	#endregion

	#region Music
	// A "_Set" sting stands for its numbered variations (Cop_Arrival_Intro_Set -> Cop_Arrival_Intro_01, _02, ...):
	// each time the set is played the next variation is taken, across loops and sessions.
	public MusicStingEvent GetActiveMusicStingFromEventSet(MusicStingEvent eventSet)
	{
		string setName = eventSet.ToString();
		if (!setName.EndsWith("_Set"))
			return eventSet;

		string prefix = setName.Substring(0, setName.Length - "Set".Length);
		List<MusicStingEvent> variations = new List<MusicStingEvent>();
		foreach (MusicStingEvent musicEvent in Enum.GetValues(typeof(MusicStingEvent)))
		{
			string eventName = musicEvent.ToString();
			if (eventName.Length > prefix.Length && eventName.StartsWith(prefix) && IsNumber(eventName.Substring(prefix.Length)))
				variations.Add(musicEvent);
		}

		if (variations.Count == 0)
			return eventSet;

		if (musicStingSetTotals == null)
			musicStingSetTotals = new Dictionary<string, int>();

		int total;
		musicStingSetTotals.TryGetValue(setName, out total);
		musicStingSetTotals[setName] = total + 1;

		return variations[total % variations.Count];
	}

	static bool IsNumber(string text)
	{
		foreach (char character in text)
		{
			if (!char.IsDigit(character))
				return false;
		}
		return true;
	}
	#endregion
}
