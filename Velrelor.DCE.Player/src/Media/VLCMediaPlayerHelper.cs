/*
 * Defines the shared values for video players: the progress of a worker thread, the lifecycle
 * state of a player, and which camera view a player shows.
 */
using log4net;
using Velrelor.DCE.Player.XML.EVTC;
using BradeNix.Utilities;
using System.Runtime.CompilerServices;

namespace Velrelor.DCE.Player.Media
{
    /// <summary>
    /// Worker thread status
    /// </summary>
    public enum WorkerThreadStateType
    {
        /// <summary>
        /// Values are numbered from zero in declaration order, so Reset is 0 and Error is 4.
        /// </summary>
        Reset,
        Running,
        Completed,
        Cancelled,
        Error    
    }

    /// <summary>
    /// The VLC state indicator
    /// </summary>
    public enum PlayerState
    {
        /// <summary>
        /// undefined state
        /// </summary>
        Unknown,
        /// <summary>
        /// Unknown, declared just before this, is 0, so that is what an unassigned PlayerState
        /// holds.
        /// </summary>
        Error,
        Idle,
        UnLoaded,
        Loaded,
        Playing,
        Paused,
        Stopped
    }

    /// <summary>
    /// Indicates the type of player.
    /// </summary>
    public enum PlayerType
    {
        /// <summary>
        /// the interior video player
        /// </summary>
        Interior,
        /// <summary>
        /// the forward video player
        /// </summary>
        Forward,
        /// <summary>
        /// the auxillary video player
        /// </summary>
        Auxiliary1,
        /// <summary>
        /// the auxillary video player
        /// </summary>
        Auxiliary2,
        /// <summary>
        /// the auxillary video player
        /// </summary>
        Auxiliary3,
        /// <summary>
        /// the auxillary video player
        /// </summary>
        Auxiliary4,
        /// <summary>
        /// The number of video players.
        /// </summary>
        Total
    }
}
