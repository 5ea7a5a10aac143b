/// <summary>
/// All the different types a story graph node can have.
/// </summary>
public enum NodeType
{
    None = 0,
    ScriptStep = 1,
    actorDialog = 2,
    actorDialogReference = 3,
    actorKnowledge = 4,
    ExecuteScriptActorKnowledge = 5,
    Debug = 6,
    Beat = 7,
    State = 8,
    Story = 9,
    StoryReference = 10,
    Trigger = 11,
    ActorStory = 12,
    ActorTask = 13,
    ActorPropertySplit = 14,
    ExitStory = 15,
    Panic = 16,
    End = 17,
    Reaction = 18,
    Note = 19,
    /// <summary>
    /// Lower-case none is an alias of None, so both names share the value 0.
    /// </summary>
    none = None,
}
