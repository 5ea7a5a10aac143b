/// <summary>Indicates what part of the response will be used and the context from which it came.</summary>
public enum DialogMode
{
    /// <summary>
    /// None is 0, so an unset mode is none of these; 1 to 6 follow declared order.
    /// </summary>
    None,
    FirstDialog, // Usually from using an object that starts a whole new dialog if around a conversation already
    StartNewDialog, // Starts a brand new conversation
    ResumeDialog, // Responses to started conversations
    ExitDialog,
    AnimationConversation,
    DescribeObject, // player gets desc of object, like bowl, and goes back to where your were
}
