/*
 * Memberless interface; its only implementation shown, OrientationChange_Droids, adds no members.
 */
namespace tellaLor.Interfaces
{
    public interface IOrientationChange_Droid
    {
    }
}
