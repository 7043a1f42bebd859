/*
 * Camera setup returned by GetCameraConfigType; BothActive, 3, equals FrontActive | RearActive.
 */
namespace BradeNix.EventFile.EnumTypes
{
    public enum CameraConfigType
    {
        Invalid = 0x00,
        FrontActive = 0x01,
        RearActive = 0x02,
        BothActive = 0x03,
    }
}
