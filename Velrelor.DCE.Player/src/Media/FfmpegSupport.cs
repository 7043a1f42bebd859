namespace Velrelor.DCE.Player.Media
{
    public class FfmpegSupport : ExeSupport
    {
        // Just the basic constructor info...
        public FfmpegSupport(AppOptions appOptions) : base(appOptions, "ffmpeg.exe")
        {
            // Needed a long timeout, in debug mode...
            DefaultProgramTimeoutMs = 120000;
        }
    }
}
