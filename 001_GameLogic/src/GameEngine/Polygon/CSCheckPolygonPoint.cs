using UnityEngine;

namespace GameEngine.Polygon
{
    /// <summary>
    /// Point-in-polygon test on the ground plane (x, z); the polygon's corners are given in order
    /// around it.
    /// </summary>
    class CSCheckPolygonPoint
    {
        public static CSCheckPolygonPoint f_instance = new CSCheckPolygonPoint();

        /// <summary>
        /// Casts a ray from the point along +x and counts the edges it crosses: an odd count is
        /// inside.
        /// </summary>
        public bool InPolygon(Vector3 point, Vector3[] polygon)
        {
            bool bInside = false;
            for (int i = 0, j = polygon.Length - 1; i < polygon.Length; j = i++)
            {
                if ((polygon[i].z > point.z) != (polygon[j].z > point.z) &&
                    point.x < (polygon[j].x - polygon[i].x) * (point.z - polygon[i].z) / (polygon[j].z - polygon[i].z) + polygon[i].x)
                {
                    bInside = !bInside;
                }
            }
            return bInside;
        }
    }
}
