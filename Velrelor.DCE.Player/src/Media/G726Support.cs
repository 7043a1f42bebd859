/*
 * Runs the bundled decode-g726.exe through ExeSupport, allowing 30 seconds before timing out.
 */
namespace Velrelor.DCE.Player.Media
{
    public class G726Support : ExeSupport
    {
        // Just the basic constructor info...
        public G726Support(AppOptions appOptions) : base(appOptions, "decode-g726.exe")
        {
            DefaultProgramTimeoutMs = 30000;
        }
    }
}
