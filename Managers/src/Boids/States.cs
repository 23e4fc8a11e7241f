/*
 * Enumerations for the boid range shape, random placement mode, box shell faces and a member's
 * behaviour state; no logic.
 */
namespace Boids
{
    public enum RangeShape
    {
        Box,
        Sphere
    }

    public enum RandomMode
    {
        Volume,
        Shell
    }

    public enum BoxShellMode
    {
        AllSides,
        NorthSouth,
        EastWest,
        TopBottom
    }

    public enum BoidMemberState
    {
        Normal,
        AvoidObstacle,
        ThreatObstacle,
        ReturnToNormal
    }


}
