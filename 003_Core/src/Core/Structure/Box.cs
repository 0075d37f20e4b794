/*
 * Holds a box as three side lengths and eight corner vertices; Mesh3D.createBox fills them, with
 * vf1 to vf4 at the minimum X and vb1 to vb4 at the maximum X.
 */
namespace Core.Structure
{
    public class Box
    {
        public float xsize, ysize, zsize;
        public Vertex3D vb1 = new Vertex3D();
        public Vertex3D vb2 = new Vertex3D();
        public Vertex3D vb3 = new Vertex3D();
        public Vertex3D vb4 = new Vertex3D();

        public Vertex3D vf1 = new Vertex3D();
        public Vertex3D vf2 = new Vertex3D();
        public Vertex3D vf3 = new Vertex3D();
        public Vertex3D vf4 = new Vertex3D();
        public Box()
        {

        }
    }
}
