/*
 * Stores two static level settings and scans a point cloud for its lowest and highest Z values.
 */
using Core.Structure;
using System.Windows.Forms;


namespace Core.Algorythms
{
    public class ContoursRecognition
    {
        public static float levelSize;
        public static float levelStep;

        /// <summary>
        /// Only copies the level size and step into the static fields, so every instance and any
        /// later call sees the latest values.
        /// </summary>
        public static void recognize( ref PointCloud3D cloud, float lSize, float lStep ,string fileName)
        {
            levelSize = lSize;
            levelStep = lStep;
        }

        /// <summary>
        /// Seeds the minimum from the first point, so the cloud needs at least one point, and every
        /// element must be a Vertex3D for the cast and the loop.
        /// </summary>
        public float getMinZOfCloud(ref PointCloud3D cloud)
        {
            float min = ((Vertex3D)(cloud.points[0])).Z ;

            foreach (Vertex3D vertex in cloud.points)
            {
                if (vertex.Z < min)
                    min = vertex.Z;
            }

            return min;
        }

        /// <summary>
        /// Mirrors the minimum scan, with the same need for a non-empty cloud of Vertex3D elements.
        /// </summary>
        public float getMaxZOfCloud(ref PointCloud3D cloud)
        {
            float max = ((Vertex3D)(cloud.points[0])).Z;

            foreach (Vertex3D vertex in cloud.points)
            {
                if (vertex.Z > max)
                    max = vertex.Z;
            }

            return max;
        }
    }
}
