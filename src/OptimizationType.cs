/*
 * Selects which hard-coded set of task chains Individual scores against.
 */
namespace OptimizingProjectLength_Library
{
    public enum OptimizationType
    {
        SampleProject,
        HouseBuilding
    }
}
