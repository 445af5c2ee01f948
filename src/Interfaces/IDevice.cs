/*
 * Gives a device identifier; the Android implementation returns the secure Android id.
 */
namespace tellaLor.Interfaces
{
    public interface IDevice
    {
        string GetIdentifier();
    }
}
