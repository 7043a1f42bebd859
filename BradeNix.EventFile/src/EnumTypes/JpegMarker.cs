/*
 * JPEG markers with the 0xFF prefix in the low byte, so the bytes FF D8 read little-endian equal
 * Soi.
 */
namespace BradeNix.EventFile.EnumTypes
{
    public enum JpegMarker
    {
        Sof0 = 0xc0FF,  //start of frame
        Dht = 0xc4FF,   //huffman table
        Soi = 0xD8FF,   //start of image
        Eoi = 0xD9FF,   //end of image
        Sos = 0xDAFF,   //start of scan
        Dqt = 0xDBFF,   //quantization table
        App0 = 0xE0FF,  //application 0
    }
}
