/*
 * Selects the hash algorithm: MD5, SHA-1 or SHA-512.
 */
namespace EvveVan
{
    public enum VelrelorHashTypes
    {
        MD5,
        SHA1,
        SHA512
    }
}
