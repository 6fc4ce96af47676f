using UnityEngine;

public enum ProjectileEmissionType
{
    EmitContinuously,
    EmitWithIntervals,
    EmitByCall
}

/// <summary>
/// Static aims at the target itself; RandomInRadius at a random point within targetRadius of it.
/// </summary>
public enum TargetType
{
    Static,
    RandomInRadius
}

/// <summary>
/// Samples the terrain under a point with a ray cast straight down from high above it.
/// </summary>
public static class ProjectileLauncherHelper
{
    const float rayHeight = 10000f;

    /// <summary>
    /// The height of the highest surface in the mask's layers under the point, or 0 where there is
    /// none.
    /// </summary>
    public static float SampleLayerHeight(Vector3 point, int layerMask)
    {
        RaycastHit hit;
        return CastDown(point, layerMask, out hit) ? hit.point.y : 0f;
    }

    /// <summary>
    /// That surface's normal, or Vector3.up where there is none.
    /// </summary>
    public static Vector3 SampleLayerNormal(Vector3 point, int layerMask)
    {
        RaycastHit hit;
        return CastDown(point, layerMask, out hit) ? hit.normal : Vector3.up;
    }

    static bool CastDown(Vector3 point, int layerMask, out RaycastHit hit)
    {
        return Physics.Raycast(new Vector3(point.x, rayHeight, point.z), Vector3.down, out hit, 2 * rayHeight, layerMask);
    }
}
