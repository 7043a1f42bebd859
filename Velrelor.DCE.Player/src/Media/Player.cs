using System;
using System.Reflection;
using System.Windows.Controls;
using log4net;

namespace Velrelor.DCE.Player.Media
{
    public class Player
    {
        private static readonly ILog _logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        public event EventHandler MediaPlayerSourceLoaded;
        public event EventHandler MediaPlayerMediaEnded;
        public event EventHandler MediaPlayerStateChanged;

        public MediaElement PlayerControl { get; private set; }
        public PlayerType Type { get; private set; }
        public PlayerState State { get; private set; }
        public TimeSpan Duration { get; private set; }

        /// <summary>
        /// Create a player class to wrap around a WPF MediaElement
        /// </summary>
        public Player(MediaElement player, PlayerType type)
        {
            PlayerControl = player;
            Type = type;
            State = PlayerState.Unknown;

            PlayerControl.Play();
            PlayerControl.Pause();

            // enable scrubbing
            PlayerControl.ScrubbingEnabled = true;
            PlayerControl.Tag = Type;

            PlayerControl.MediaOpened += player_MediaOpened;
            PlayerControl.MediaEnded += player_MediaEnded;
            PlayerControl.MediaFailed += player_MediaFailed;
        }

        /// <summary>
        /// Set the MediaElement to a media source, and update the player state
        /// </summary>
        public void SetMedia(Uri mediaUri)
        {
            if (State == PlayerState.Playing)
            {
                PlayerControl.Pause();
            }
            Duration = TimeSpan.MinValue;
            if (mediaUri == null)
            {
                SetPlayerState(PlayerState.Idle);
            }
            else
            {
                SetPlayerState(PlayerState.UnLoaded);
            }
            PlayerControl.Source = mediaUri;
        }

        /// <summary>
        /// update the player state and raise an event
        /// </summary>
        public void SetPlayerState(PlayerState newPlayerState)
        {
            PlayerState oldPlayerState = State;
            State = newPlayerState;
            if (MediaPlayerStateChanged != null)
            {
                MediaPlayerStateChanged(this, new PlayerEventStateChanged
                {
                    PlayerType = Type,
                    OldState = oldPlayerState,
                    NewState = newPlayerState
                });
            }
        }

        /// <summary>
        /// Start the MediaElement playing
        /// </summary>
        public void Play()
        {
            if (State != PlayerState.Idle)
            {
                PlayerControl.Play();
                SetPlayerState(PlayerState.Playing);
            }
        }

        /// <summary>
        /// Pause the MediaElement playing
        /// </summary>
        public void Pause()
        {
            if (State != PlayerState.Idle)
            {
                PlayerControl.Pause();
                SetPlayerState(PlayerState.Paused);
            }
        }

        /// <summary>
        /// Stop the MediaElement playing and go back to the beginning
        /// </summary>
        public void Stop()
        {
            if (State != PlayerState.Idle)
            {
                PlayerControl.Stop();
                SetPlayerState(PlayerState.Stopped);
            }
        }

        /// <summary>
        /// Internal function to wire up the Media Player Media Ended event
        /// Not handled in the MediaElement class
        /// </summary>
        private void player_MediaEnded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (sender is MediaElement)
            {
                PlayerControl.Pause();
                SetPlayerState(PlayerState.Stopped);
                if (MediaPlayerMediaEnded != null)
                {
                    MediaPlayerMediaEnded(this, new PlayerEvent  {
                        PlayerType = Type
                    });
                }
            }
        }

        /// <summary>
        /// Internal function to wire up the Media Player Media Failed event
        /// Not handled in the MediaElement class
        /// </summary>
        private void player_MediaFailed(object sender, System.Windows.ExceptionRoutedEventArgs e)
        {
            if (sender is MediaElement)
            {
                _logger.InfoFormat("Media Error: {0}", Type);
                SetPlayerState(PlayerState.Error);
            }
        }

        /// <summary>
        /// internal function to wire up the Media Player Media Opened event
        /// Not handled in the MediaElement class
        /// </summary>
        private void player_MediaOpened(object sender, System.Windows.RoutedEventArgs e)
        {
            if (sender is MediaElement)
            {
                if (PlayerControl.NaturalDuration.HasTimeSpan == true)
                {                    
                    Duration = PlayerControl.NaturalDuration.TimeSpan;
                }
                SetPlayerState(PlayerState.Loaded);
                if (MediaPlayerSourceLoaded != null)
                {
                    MediaPlayerSourceLoaded(this, new PlayerEvent
                    {
                        PlayerType = Type
                    });
                }
            }
        }
    }
}
