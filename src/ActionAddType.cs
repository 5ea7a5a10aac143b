/// <summary>The type of storing the combination in the player's list (* in combination means active action)</summary>
public enum ActionAddType
{
    /// <summary>
    /// Values run 0 to 3 in declared order, so Start is what an unset field holds.
    /// </summary>
    Start,                  // I*                       
    End,                    // I* H                     
    QueueCurrentActive,     // I H*                     
    CancelCurrentActive,    // I H*, replace with I     
}
