using log4net;
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Controls;

namespace Velrelor.DCE.Player.Media
{
	public class PlayerSet
	{
		#region Events

		public event EventHandler AllPlayersMediaSourceLoaded;
		public event EventHandler AllPlayersMediaEnded;

		#endregion Events

		#region Fields

		private Dictionary<PlayerType, Player> _players;
		private static readonly ILog _logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

		#endregion Fields

		#region Constructors

		public PlayerSet(MediaElement interiorPlayer, MediaElement forwardPlayer, MediaElement auxPlayer1, MediaElement auxPlayer2,
			MediaElement auxPlayer3, MediaElement auxPlayer4)
		{
			this._players = new Dictionary<PlayerType, Player>()
			{
				{ PlayerType.Interior, new Player(interiorPlayer, PlayerType.Interior) },
				{ PlayerType.Forward, new Player(forwardPlayer, PlayerType.Forward) },
				{ PlayerType.Auxiliary1, new Player(auxPlayer1, PlayerType.Auxiliary1) },
				{ PlayerType.Auxiliary2, new Player(auxPlayer2, PlayerType.Auxiliary2) },
				{ PlayerType.Auxiliary3, new Player(auxPlayer3, PlayerType.Auxiliary3) },
				{ PlayerType.Auxiliary4, new Player(auxPlayer4, PlayerType.Auxiliary4) },
			};

			foreach (var player in _players.Values)
			{
				player.MediaPlayerSourceLoaded += anyPlayer_MediaOpened;
				player.MediaPlayerMediaEnded += anyPlayer_MediaEnded;
			}
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// The duration of the video
		/// </summary>
		public TimeSpan Duration { get; private set; }

		/// <summary>
		/// The video position in time
		/// </summary>
		public TimeSpan Position
		{
			get
			{
				TimeSpan result = TimeSpan.MinValue;
				foreach (var player in _players.Values)
				{
					TimeSpan currentPosition = player.PlayerControl.Position;
					result = (currentPosition > result) ? currentPosition : result;
				}
				return result;
			}
		}

		/// <summary>
		/// The current frame number (0-based index).
		/// Returns -1 if the duration is not defined (the videos are not loaded).
		/// </summary>
		public int CurrentFrameNumber
		{
			get
			{
				TimeSpan currPosition = Position;

				if (DceInfo.FrameLengthMs == 0 || currPosition == TimeSpan.MinValue)
				{
					return -1;
				}

				return ((int)currPosition.TotalMilliseconds) / DceInfo.FrameLengthMs;
			}
		}

		public IDCEInfo DceInfo { get; private set; }

		#endregion Properties

		#region Public Methods

		public void SetMedia(IDCEInfo dceInfo)
		{
			Duration = TimeSpan.MinValue;

			DceInfo = dceInfo;

			_players[PlayerType.Auxiliary1].SetMedia(null);
			_players[PlayerType.Auxiliary2].SetMedia(null);
			_players[PlayerType.Auxiliary3].SetMedia(null);
			_players[PlayerType.Auxiliary4].SetMedia(null);

			//Video/MP4 file
			if (dceInfo.DceFileName.ToLower().EndsWith(".mp4"))
			{
				_players[PlayerType.Interior].SetMedia(null);
				_players[PlayerType.Forward].SetMedia(null);

				_players[PlayerType.Forward].SetMedia(new Uri(dceInfo.DceFileName));
			}
			else // Event
			{
				_players[PlayerType.Interior].SetMedia(dceInfo.MediaVRWE);
				_players[PlayerType.Forward].SetMedia(dceInfo.MediaVFWE);
			}


		}

		public void PlayVideos()
		{
			foreach (var player in _players)
			{
				player.Value.Play();
			}
		}

		public void PauseVideos()
		{
			foreach (var player in _players)
			{
				player.Value.Pause();
			}

			SyncPlayerPositions();
		}

		public void StopVideos()
		{
			foreach (var player in _players)
			{
				player.Value.Stop();
			}
		}

		/// <summary>
		/// Aligns the positions of the secondary videos to the main (either forward or interior, based on the given player type and the event's file names)
		/// </summary>
		/// <param name="playerType"></param>
		public void SyncPlayerPositions(PlayerType playerType = PlayerType.Total)
		{
			if (DceInfo == null)
			{
				return;
			}

			if (playerType == PlayerType.Total)
			{
				if (DceInfo.BindToForwardVideo && _players[PlayerType.Forward].State != PlayerState.Idle)
				{
					playerType = PlayerType.Forward;
				}
				else if (!DceInfo.BindToForwardVideo && _players[PlayerType.Interior].State != PlayerState.Idle)
				{
					playerType = PlayerType.Interior;
				}
				else if (_players[PlayerType.Interior].State != PlayerState.Idle)
				{
					playerType = PlayerType.Interior;
				}
				else if (_players[PlayerType.Forward].State != PlayerState.Idle)
				{
					playerType = PlayerType.Forward;
				}
			}


			if (playerType != PlayerType.Total)
			{
				// current frame #
				var currFrame = CurrentFrameNumber;

				// shortcut

				// since a frame is shown a little before and until the beginning
				// of the next frame, knowing if the current position is closer to
				// one or the other would require extra math (ie. if the position =
				// frame+1.9, it's easy to think it's closer to frame+2.0). Let's
				// simplify by always considering when a picture is moving forward,
				// it will be to the upcoming frame (and not closer to the past frame).
				var minFrame = 0;
				if (currFrame < minFrame)
				{
					currFrame = minFrame;
				}

				var maxFrame = Math.Min(currFrame + 1, DceInfo.NumberOfFrames);

				// calculate in-betweens
				TimeSpan onePosition = TimeSpan.FromMilliseconds(currFrame * DceInfo.FrameLengthMs);
				TimeSpan twoPosition = TimeSpan.FromMilliseconds(maxFrame * DceInfo.FrameLengthMs);

				if (onePosition <= _players[playerType].PlayerControl.Position
					&& _players[playerType].PlayerControl.Position <= twoPosition
				   )
				{
					if (Math.Abs((_players[playerType].PlayerControl.Position - onePosition).TotalMilliseconds) <
						Math.Abs((twoPosition - _players[playerType].PlayerControl.Position).TotalMilliseconds)
					   )
					{
						SetVideoPositionAbsolute(onePosition);
					}
					else
					{
						SetVideoPositionAbsolute(twoPosition);
					}
				}
				else
				{
					SetVideoPositionAbsolute(_players[playerType].PlayerControl.Position);
				}
			}
			else
			{
				_logger.Warn("SyncPlayerPositions: Unable to find a player to use as a sync source, ignoring sync");
			}
		}

		/// <summary>
		/// Set the position of the videos.
		///
		/// Note: due to a bug in MediaElement, we need to "give a break" to the player
		/// by sleeping when there are multiplayers.
		/// The bug is that under certain circumstances the MediaElement will not
		/// change its position to the one being set. By "giving a break" and sleeping,
		/// it increases success rate.
		/// </summary>
		/// <param name="position"></param>
		/// <param name="multiPlayerHack"></param>
		public void SetVideoPositionAbsolute(TimeSpan position, bool multiPlayerHack = true)
		{
			Console.WriteLine("Setting position absolute: " + position.TotalMilliseconds);
			foreach (var player in _players)
			{
				if (player.Value.State != PlayerState.Idle)
				{
					// Required because this would crash when setting to a TS that mp4
					// did not have as its duration
					if (position < player.Value.Duration)
					{
						if (player.Key == PlayerType.Interior && DceInfo.BindToForwardVideo)
						{
							player.Value.PlayerControl.Position = position - (new TimeSpan(0, 0, 0, 0, (int)(1000 * DceInfo.CalibrationVideoInSeconds)));
						}
						else if (player.Key == PlayerType.Forward && !DceInfo.BindToForwardVideo)
						{
							player.Value.PlayerControl.Position = position - (new TimeSpan(0, 0, 0, 0, (int)(1000 * DceInfo.CalibrationVideoInSeconds)));
						}
						else
						{
							player.Value.PlayerControl.Position = position;
						}
					}
					else if (position > player.Value.Duration && player.Value.PlayerControl.Position < player.Value.Duration)
					{
						player.Value.PlayerControl.Position = player.Value.Duration;
					}

					if (multiPlayerHack == true)
					{
						Thread.Sleep(100);
					}
				}
			}
		}

		/// <summary>
		/// Set the position relative to the current position.
		/// This helper method will use the default increment advance defined in the DCE.Info.
		/// </summary>
		/// <param name="advance">
		///		True to advance the video, false to move it back.
		///	</param>
		public void SetVideoPositionRelative(bool advance)
		{
			SetVideoPositionRelative(DceInfo.FrameInterval(), advance);
		}

		/// <summary>
		/// Set the position of the video relative to the current position.
		/// Please note that the player must be in the playing or paused status.
		/// </summary>
		/// <param name="skipAmount">
		///		The amount to skip
		/// </param>
		/// <param name="advance">
		///		True to advance the video, false to move it back.
		///	</param>
		public void SetVideoPositionRelative(TimeSpan skipAmount, bool advance = true)
		{
			//Allow the forward and interior players to advance by the given increment (typically a frame)
			if (advance)
			{
				foreach (var player in _players)
				{
					if (player.Value.State != PlayerState.Idle)
					{
						player.Value.PlayerControl.Position += skipAmount;
					}
				}
			}
			else
			{
				foreach (var player in _players)
				{
					if (player.Value.State != PlayerState.Idle)
					{
						player.Value.PlayerControl.Position -= skipAmount;
					}
				}
			}
		}

		#endregion Public Methods

		#region Private Methods

		private void anyPlayer_MediaOpened(object sender, EventArgs e)
		{
			if (sender is Player)
			{
				Player player = (Player)sender;

				if (player.Duration > Duration)
				{
					Duration = player.Duration;
				}

				if (AllPlayersHaveMedia())
				{
					// Fires AllPlayersMediaSourceLoaded if all players in current set have their media loaded
					AllPlayersMediaSourceLoaded?.Invoke(this, EventArgs.Empty);
				}
			}
		}

		private void anyPlayer_MediaEnded(object sender, EventArgs e)
		{
			if (sender is Player)
			{
				if (AllPlayersStopped())
				{
					// Fires AllPlayersMediaEnded if all players in current set have stopped
					AllPlayersMediaEnded?.Invoke(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// No player will be in the loading state and none of them will be idle
		/// </summary>
		/// <returns></returns>
		public bool AllPlayersHaveMedia()
		{
			bool allPlayersHaveMedia = true;

			foreach (var player in _players)
			{
				if (!Extensions.In(player.Value.State,
					PlayerState.Idle,
					PlayerState.Loaded,
					PlayerState.Playing,
					PlayerState.Paused,
					PlayerState.Stopped)
					)
				{
					allPlayersHaveMedia = false;
					break;
				}
			}

			return allPlayersHaveMedia;
		}

		/// <summary>
		/// All players will be paused or idle or stopped or not loaded
		/// </summary>
		/// <returns></returns>
		public bool AllPlayersStopped()
		{
			bool allPlayersStopped = true;

			foreach (var player in _players)
			{
				if (!Extensions.In(player.Value.State,
					PlayerState.Idle,
					PlayerState.Paused,
					PlayerState.Stopped)
					&& player.Value.PlayerControl.Source != null
					)
				{
					allPlayersStopped = false;
					break;
				}
			}

			return allPlayersStopped;
		}

		/// <summary>
		/// Files have been loaded (opened), but no frame has been loaded
		/// </summary>
		/// <returns></returns>
		public bool AllPlayersLoadedAndReadyForInitialPlay()
		{
			bool allPlayersLoaded = true;

			foreach (var player in _players)
			{
				if (!Extensions.In(player.Value.State,
					PlayerState.Idle,
					PlayerState.Loaded)
					)
				{
					allPlayersLoaded = false;
					break;
				}
			}

			return allPlayersLoaded;
		}

		#endregion Private Methods
	}
}
