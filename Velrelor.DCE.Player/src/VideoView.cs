/*
 * Tracks which camera view is shown and which views are allowed. Either InitializeObject overload
 * sets AllowedViews and resets CurrentView to it; after that, SwitchViewState and
 * CycleSingleVideoView change only CurrentView and report the resulting view.
 */
using System;

namespace Velrelor.DCE.Player
{
    public class VideoView
    {
        public enum ViewType
        {
            Front,
            Back,
            Dual,
        }

        public ViewType CurrentView { get; private set; }

        /// <summary>
        /// Back maps to INSIDE, Front to OUTSIDE, and Dual to BOTH.
        /// </summary>
        public string CurrentViewName
        {
            get
            {
                if (CurrentView == ViewType.Back)
                {
                    return "INSIDE";
                }
                else if (CurrentView == ViewType.Front)
                {
                    return "OUTSIDE";
                }

                return "BOTH";
            }
        }

        /// <summary>
        /// Set to Front or Back to only allow that view; Dual to allow both (obviously if supported by the camera)
        /// </summary>
        public ViewType AllowedViews { get; private set; }

        public bool FrontViewAvailable
        {
            get { return AllowedViews == ViewType.Dual || AllowedViews == ViewType.Front; }
        }

        public bool BackViewAvailable
        {
            get { return AllowedViews == ViewType.Dual || AllowedViews == ViewType.Back; }
        }

        public VideoView(ViewType allowedViews = ViewType.Dual)
        {
            InitializeObject(allowedViews);
        }

        public void InitializeObject(ViewType allowedViews = ViewType.Dual)
        {
            AllowedViews = allowedViews;
            CurrentView = allowedViews;
        }

        /// <summary>
        /// Derives the allowed views from which videos exist. With neither present it throws,
        /// leaving AllowedViews and CurrentView at their previous values.
        /// </summary>
        public void InitializeObject(bool forwardVideoAvailable, bool rearVideoAvailable)
        {
            if (forwardVideoAvailable && rearVideoAvailable)
            {
                AllowedViews = ViewType.Dual;
            }
            else if (forwardVideoAvailable)
            {
                AllowedViews = ViewType.Front;
            }
            else if (rearVideoAvailable)
            {
                AllowedViews = ViewType.Back;
            }
            else
            {
                throw new Exception("At least one video, forward or rear, must be available");
            }

            CurrentView = AllowedViews;
        }

        public ViewType SwitchViewState(ViewType desiredView)
        {
            // && binds tighter than ||, so Dual is taken whatever AllowedViews holds and a single
            // view only when it is available. Any other request leaves CurrentView unchanged,
            // which the return value reports.
            if (desiredView == ViewType.Dual ||
                (desiredView == ViewType.Front && FrontViewAvailable ||
                desiredView == ViewType.Back && BackViewAvailable))
            {
                CurrentView = desiredView;
            }

            return CurrentView;
        }

        /// <summary>
        /// From Dual it picks Front if available, else Back. From one single view it moves to the
        /// other when that one is allowed; otherwise the current view stays.
        /// </summary>
        public ViewType CycleSingleVideoView()
        {
            if (CurrentView == ViewType.Dual)
            {
                CurrentView = FrontViewAvailable ? ViewType.Front : ViewType.Back;
            }
            else if (CurrentView == ViewType.Back && FrontViewAvailable)
            {
                CurrentView = ViewType.Front;
            }
            else if (CurrentView == ViewType.Front && BackViewAvailable)
            {
                CurrentView = ViewType.Back;
            }

            return CurrentView;
        }
    }
}
