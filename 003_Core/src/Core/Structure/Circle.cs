/*
 * Holds a circle's radius R and center point, both starting at zero.
 */
namespace Core.Structure
{
    public class Circle
    {
        public float R;
        public Core.Structure.Point2D center;
        public Circle()
        {
            center = new Point2D(0, 0, 0);
            R = 0;
        }
    }
}
