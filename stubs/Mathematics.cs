// Stand-in for Unity.Mathematics (math.normalizesafe, as aimfootball calls it) and for the Spine
// runtime, which chucaoji only imports.
using UnityEngine;

namespace Unity.Mathematics
{
    public static class math
    {
        public static Vector3 normalizesafe(Vector3 x) => x.normalized;
    }
}

namespace Spine
{
    public class Skeleton { }
}
