namespace GameCenterUtils.Models
{
    /// <summary>
    /// State of a friendship that GetFrends asks for.
    /// </summary>
    public enum RequestStatus
    {
        Accepted
    }
}
