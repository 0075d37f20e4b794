/*
 * One square cell of the triangulation grid: its XY corners, the vertices that fall inside it and
 * the edges created while it is processed.
 */
using System.Collections.Generic;

namespace Core.Structure
{
    public class QUADPoints
    {
        public Core.Structure.Point2D startP = new Core.Structure.Point2D(0, 0, 0);
        public Core.Structure.Point2D endP = new Core.Structure.Point2D(0, 0, 0);
        public System.Collections.Generic.List<Vertex3D> points = new System.Collections.Generic.List<Vertex3D>();
        public System.Collections.Generic.List<Core.Structure.Edge3D> tedges = new System.Collections.Generic.List<Core.Structure.Edge3D>();
    }
}
