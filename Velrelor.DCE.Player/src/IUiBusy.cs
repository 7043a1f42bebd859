namespace Velrelor.DCE.Player
{
    /// <summary>
    /// Interface class to make UI globally busy or not busy
    /// </summary>
    public interface IUiBusy
    {
        /// <summary>
        /// To make UI busy
        /// </summary>
        void SetUiBusy();

        /// <summary>
        /// To make UI free
        /// </summary>
        void SetUiNotBusy();

        /// <summary>
        /// Check is UI busy
        /// </summary>
        /// <returns></returns>
        bool IsUiBusy();
    }
}
