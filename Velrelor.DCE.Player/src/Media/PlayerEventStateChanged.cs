/*
 * Carries a player state change as an event, holding the previous and new PlayerState values.
 */
namespace Velrelor.DCE.Player.Media
{
    public class PlayerEventStateChanged : PlayerEvent
    {

        public PlayerState OldState { get; set; }

        public PlayerState NewState { get; set; }
    }
}
