/*
 * Represents an edge between two vertices, ordered by the sum of its endpoints and equal to any
 * edge whose endpoints match in either order.
 */
using System;

namespace Core.Structure
{
    public class Edge3D : IComparable
    {
        public Vertex3D v1;
        public Vertex3D v2;

        public Edge3D(Vertex3D v1_,Vertex3D v2_)
        {
            v1 = v1_;
            v2 = v2_ ;
        }

        #region IComparable Members

        /// <summary>
        /// Orders edges by the coordinate sum of their endpoints, compared as vertices.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is Edge3D)
            {
                Edge3D temp = (Edge3D)obj;
                // Uses Vertex3D's + operator and CompareTo, so edges whose endpoint sums compare
                // equal sort as equal even when their endpoints differ.
                return (this.v1+this.v2).CompareTo(temp.v1+temp.v2);
            }
            // Any argument that is not an Edge3D throws, null included.
            throw new ArgumentException("object is not a Temperature");
        }

        #endregion

        /// <summary>
        /// When v equals an endpoint under Vertex3D's == operator, that endpoint field is set to v
        /// itself; v1 is checked first and wins if both match.
        /// </summary>
        public void updateVertex(Vertex3D v)
        {
            if (v1 == v)
                v1 = v;
            else if (v2 == v)
                v2 = v;
        }

        

        /// <summary>
        /// Endpoint order is ignored, so (a,b) equals (b,a). A null edge equals only null.
        /// </summary>
        public static bool operator ==(Edge3D w, Edge3D edge)
        {
            if (ReferenceEquals(w, null) || ReferenceEquals(edge, null))
                return ReferenceEquals(w, edge);
            // Example: (a,b) against (b,a) passes, because w.v1 matches edge.v2 and w.v2 matches
            // edge.v1.
            if ((w.v1 == edge.v1 || w.v1 == edge.v2) && ((w.v2 == edge.v1) || (w.v2 == edge.v2)))
                return true;
            return false;
        }

        /// <summary>
        /// The exact negation of ==, repeating the same null and endpoint tests.
        /// </summary>
        public static bool operator !=(Edge3D w, Edge3D edge)
        {
            if (ReferenceEquals(w, null) || ReferenceEquals(edge, null))
                return !ReferenceEquals(w, edge);
            if ((w.v1 == edge.v1 || w.v1 == edge.v2) && ((w.v2 == edge.v1) || (w.v2 == edge.v2)))
                return false;
            return true;
        }

    }

}
