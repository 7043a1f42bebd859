using System;

namespace BradeNix.EventFile.InternalForms.TFCE
{
    public interface IAccelHeader
    {
        byte[] Marker { get; }
        short Length { get; }
        byte Version { get; }
        float XLevelCg { get; }
        float YLevelCg { get; }
        float ZLevelCg { get; }
        byte TransformAlgorithm { get; }
    }

    public interface ITfceFormPayload
    {
        IAccelHeader AccelHeader { get; }
        int PayloadVersion { get; }
        decimal Tforce { get; }
        DateTime Timestamp { get; }
        decimal XAxis { get; }
        decimal YAxis { get; }
        decimal ZAxis { get; }
    }
}
