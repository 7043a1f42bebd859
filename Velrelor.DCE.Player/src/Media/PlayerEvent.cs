/*
 * Event arguments carrying only which player raised the event.
 */
using System;

namespace Velrelor.DCE.Player.Media
{
    public class PlayerEvent : EventArgs
    {
        public PlayerType PlayerType { get; set; }
    }
}
