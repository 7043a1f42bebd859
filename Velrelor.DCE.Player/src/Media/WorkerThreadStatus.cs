namespace Velrelor.DCE.Player.Media
{
    public class WorkerThreadStatus
    {

        public WorkerThreadStatus()
        {
        }

        public void Initialize()
        {
            ErrorMessage = string.Empty;
            WorkerState = WorkerThreadStateType.Reset;
        }


        // the current error message (if any) for the task
        public string ErrorMessage { get; set; }

        // the current task state
        public WorkerThreadStateType WorkerState { get; set; }

        // determines if the task has completed in any way (good or bad)
        public bool IsTaskComplete
        {
            get { return WorkerState == WorkerThreadStateType.Completed || WorkerState == WorkerThreadStateType.Cancelled || WorkerState == WorkerThreadStateType.Error; } 
        }

        // determines if the task has completed in an error state
        public bool HasTaskFailed
        {
            get { return WorkerState == WorkerThreadStateType.Error; }
        }

        // Have we been processed, or are we in the process of being processed?
        public bool IsTaskRunning
        {
            get { return WorkerState == WorkerThreadStateType.Running; }
        }

    }
}
