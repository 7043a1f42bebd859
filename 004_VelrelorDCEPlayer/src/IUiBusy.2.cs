namespace Velrelor.DCE.Player
{
    public interface IUiBusy
    {
        void SetUiBusy();
        void SetUiNotBusy();
        bool IsUiBusy();
    }
}
