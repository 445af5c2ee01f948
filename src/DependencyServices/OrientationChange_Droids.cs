/*
 * Empty implementation of IOrientationChange_Droid, an interface with no members.
 */
using tellaLor.Interfaces;

namespace tellaLor.Droid.DependencyServices
{
    public class OrientationChange_Droids : IOrientationChange_Droid
    {
    }
}
