namespace Velrelor.DCE.Player.Media
{
    public enum PlayerState
    {
        Unknown,
        Error,
        Idle,
        UnLoaded,
        Loaded,
        Playing,
        Paused,
        Stopped
    }

    public enum PlayerType
    {
        Interior,
        Forward,
        Auxiliary1,
        Auxiliary2,
        Auxiliary3,
        Auxiliary4,
        Total
    }

    public enum WorkerThreadStateType
    {
        Reset,
        Running,
        Completed,
        Cancelled,
        Error
    };
}
