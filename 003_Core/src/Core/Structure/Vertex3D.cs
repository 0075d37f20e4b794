/*
 * Defines mutable 3D and 2D points with float coordinates, componentwise arithmetic and two
 * different kinds of comparison. CompareTo gives a total lexicographic order for sorting, while
 * the relational operators test every component at once and so only partially order points. Each
 * point also keeps a private colour: white from the parameterless constructor, blue from the
 * coordinate constructor or setter. Vertex3D additionally carries edge and face lists that only
 * outside code fills.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Core.Structure
{
    /// <summary>
    /// CompareTo orders by X, then Y, then Z, so equal vertices sort next to each other.
    /// </summary>
    public class Vertex3D : IComparable
    {
        //objekt farby vrchola
        private Color color;

        /// <summary>
        /// Zoznam všetkých hrán, v ktorých sa vrchol nachádza
        /// </summary>
        public List<Structure.Edge3D> edges = new List<Structure.Edge3D>();

        /// <summary>
        /// Zoznam všetkých stien, v ktorých sa vrchol nachádza
        /// </summary>
        public List<Structure.Face3D> faces = new List<Structure.Face3D>();

        /// <summary>
        /// Gives a white vertex at the origin, the only way here to get white.
        /// </summary>
        public Vertex3D()
        {
            X = 0;
            Y = 0;
            Z = 0;
            color = Color.White;
        }
        public Vertex3D(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
            color = Color.Blue;
        }

        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }

        #region IComparable Members

        /// <summary>
        /// Example: (1,2,9) against (1,3,0) ties on X, then Y gives 2 &lt; 3, so the result is
        /// negative whatever Z holds.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is Vertex3D)
            {
                Vertex3D temp = (Vertex3D)obj;
                int c = this.X.CompareTo(temp.X);
                if (c == 0) c = this.Y.CompareTo(temp.Y);
                return c != 0 ? c : this.Z.CompareTo(temp.Z);
            }
            // Any argument that is not a Vertex3D throws, including null, since `is` is false for
            // null.
            throw new ArgumentException("");
        }

        #endregion

        /// <summary>
        /// Equality compares coordinates exactly, not references; a null operand throws.
        /// </summary>
        public static bool operator ==(Vertex3D w, Vertex3D ver)
        {
            // Comparison is exact float equality, so computed values that differ only by rounding
            // are unequal, and a NaN coordinate makes a vertex unequal even to itself.
            // List.Contains and dictionaries call Equals, not this operator, so they still compare
            // references.
            if (w.X == ver.X && w.Y == ver.Y && w.Z == ver.Z)
                return true;
            return false;
        }

        /// <summary>
        /// Returns a new blue vertex with empty edge and face lists and leaves both operands
        /// unchanged, e.g. (1,2,3) + (4,5,6) gives (5,7,9).
        /// </summary>
        public static Vertex3D operator +(Vertex3D w, Vertex3D ver)
        {
            return new Vertex3D(w.X + ver.X, w.Y + ver.Y, w.Z + ver.Z);
        }

        public static Vertex3D operator -(Vertex3D w, Vertex3D ver)
        {
            return new Vertex3D(w.X - ver.X, w.Y - ver.Y, w.Z - ver.Z);
        }

        public static bool operator !=(Vertex3D w, Vertex3D ver)
        {

            // Negation of == in every case, so any NaN coordinate makes this true.
            if (w.X != ver.X || w.Y != ver.Y || w.Z != ver.Z)
                return true;
            return false;
        }

        /// <summary>
        /// The relational operators require all three components to hold, so for two points neither
        /// &lt; nor &gt;= may be true, e.g. (1,5,0) and (2,3,0).
        /// </summary>
        public static bool operator >(Vertex3D w, Vertex3D ver)
        {
            if (w.X > ver.X && w.Y > ver.Y && w.Z > ver.Z)
                return true;
            return false;
        }

        /// <summary>
        /// A tie in any single component makes the result false: (0,0,0) &lt; (1,1,0) is false
        /// because the Z values are equal.
        /// </summary>
        public static bool operator <(Vertex3D w, Vertex3D ver)
        {
            if (w.X < ver.X && w.Y < ver.Y && w.Z < ver.Z)
                return true;
            return false;

        }

        /// <summary>
        /// Not the negation of &lt;: for (0,0,0) and (1,1,0) both &lt; and &gt;= are false.
        /// </summary>
        public static bool operator >=(Vertex3D w, Vertex3D ver)
        {
            if (w.X >= ver.X && w.Y >= ver.Y && w.Z >= ver.Z)
                return true;
            return false;
        }

        public static bool operator <=(Vertex3D w, Vertex3D ver)
        {
            if (w.X <= ver.X && w.Y <= ver.Y && w.Z <= ver.Z)
                return true;
            return false;
        }

        /// <summary>
        /// Also resets the colour to blue, like the three-argument constructor.
        /// </summary>
        public void setXYZ(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
            color = Color.Blue;
        }
    }

    /// <summary>
    /// Two-dimensional counterpart of Vertex3D with the same ordering (X, then Y) and
    /// componentwise operators.
    /// </summary>
    public class Vertex2D : IComparable
    {
        //objekt farby vrchola
        private Color color;

        public Vertex2D()
        {
            X = 0;
            Y = 0;
            color = Color.White;
        }
        public Vertex2D(float x, float y)
        {
            X = x;
            Y = y;
            color = Color.Blue;
        }

        public float X { get; set; }
        public float Y { get; set; }

        #region IComparable Members

        /// <summary>
        /// Example: (2,1) against (2,4) ties on X and Y decides, giving a negative result.
        /// </summary>
        public int CompareTo(object obj)
        {
            if (obj is Vertex2D)
            {
                Vertex2D temp = (Vertex2D)obj;
                int c = this.X.CompareTo(temp.X);
                return c != 0 ? c : this.Y.CompareTo(temp.Y);
            }
            // Throws for null and for any other type, a Vertex3D included.
            throw new ArgumentException("");
        }

        #endregion

        public static bool operator ==(Vertex2D w, Vertex2D ver)
        {
            if (w.X == ver.X && w.Y == ver.Y)
                return true;
            return false;
        }

        /// <summary>
        /// Like the 3D operators, builds a fresh blue vertex and changes neither operand.
        /// </summary>
        public static Vertex2D operator +(Vertex2D w, Vertex2D ver)
        {
            return new Vertex2D(w.X + ver.X, w.Y + ver.Y);
        }

        public static Vertex2D operator -(Vertex2D w, Vertex2D ver)
        {
            return new Vertex2D(w.X - ver.X, w.Y - ver.Y);
        }

        public static bool operator !=(Vertex2D w, Vertex2D ver)
        {

            // Exact negation of ==, so NaN in either coordinate yields true.
            if (w.X != ver.X || w.Y != ver.Y )
                return true;
            return false;
        }

        /// <summary>
        /// Both components must be strictly greater, e.g. (3,1) &gt; (2,1) is false because Y ties.
        /// </summary>
        public static bool operator >(Vertex2D w, Vertex2D ver)
        {
            if (w.X > ver.X && w.Y > ver.Y)
                return true;
            return false;
        }

        public static bool operator <(Vertex2D w, Vertex2D ver)
        {
            if (w.X < ver.X && w.Y < ver.Y)
                return true;
            return false;

        }

        /// <summary>
        /// (1,5) and (2,3) make both &gt;= and &lt; false, so these operators cannot drive a sort.
        /// </summary>
        public static bool operator >=(Vertex2D w, Vertex2D ver)
        {
            if (w.X >= ver.X && w.Y >= ver.Y)
                return true;
            return false;
        }

        public static bool operator <=(Vertex2D w, Vertex2D ver)
        {
            if (w.X <= ver.X && w.Y <= ver.Y)
                return true;
            return false;
        }

        /// <summary>
        /// Overwrites both coordinates in place and sets the colour to blue, even on a vertex that
        /// began white.
        /// </summary>
        public void setXY(float x, float y)
        {
            X = x;
            Y = y;
            color = Color.Blue;
        }
    }
}
