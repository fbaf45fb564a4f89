namespace BelreRo.Networking
{
    /// <summary>
    /// Order ScoreBoard.Sort puts a level's scores in.
    /// </summary>
    public enum Sort_By_Category
    {
        Name_Ascending,
        Name_Descending,
        Score_Ascending,
        Score_Descending
    }

    /// <summary>
    /// State of the score exchange session. None must stay 0: the field is never initialised and
    /// only None starts a new search.
    /// </summary>
    public enum Network_Status
    {
        None = 0,
        Finding,
        Joining,
        Start_Hosting,
        Hosting,
        InLobby,
        InSession
    }

    /// <summary>
    /// Kind of a packet, sent as 0 to 3 in this order; new Date_Type() is Score.
    /// </summary>
    public enum Date_Type
    {
        Score = 0,
        Admin_Score,
        Object,
        EndOfDate
    }
}
