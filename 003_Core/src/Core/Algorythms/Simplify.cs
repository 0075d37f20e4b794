/*
 * Reduces a mesh to a random sample of its vertices and drops all of its connectivity. A lazily
 * created singleton exposes the public entry point. It copies the vertex coordinates into jagged
 * float arrays, passes them to a dispatcher that picks a sampling method by index, and then
 * rebuilds the vertex list from the sampled rows.
 */
using System;
using Core.Structure;

namespace Core.Algorythms
{
    public class Simplify
    {
        #region Singleton
        private Simplify() { }
        /// <summary>
        /// Double-checked locking: the outer null test skips the lock once the instance exists, and
        /// the inner test stops two threads that both passed the outer test from each creating one.
        /// </summary>
        public static Simplify Instance
        {
            get
            {
                if (simplify == null)
                {
                    lock (sync)
                    {
                        if (simplify == null)
                        {
                            simplify = new Simplify();
                        }
                    }
                }
                return simplify;
            }
        }
        /// <summary>
        /// Volatile, so a thread that reads the field outside the lock sees a fully constructed
        /// instance.
        /// </summary>
        private static volatile Simplify simplify;
        private static readonly object sync = new object();
        #endregion

        /// <summary>
        /// Discards all edges and faces, then replaces the vertices with 7000 of them picked at
        /// random (all of them when there are fewer), so the mesh must be re-triangulated
        /// afterwards.
        /// </summary>
        public void SimpleMethodPointCloud(Mesh3D mesh)
        {
            mesh.edges.Clear();
            mesh.faces.Clear();
            // Each vertex's own links to edges and faces are cleared as well, so no vertex still
            // refers to the removed elements.
            foreach (var item in mesh.vertices)
            {
                item.faces.Clear();
                item.edges.Clear();
            }

            //-------
            int nx;
            float[][] x;//pôvodné dáta
            float[][] y;//výberové dáta
            int simplificationMethodIndex;
            // Target count, at most the number of source vertices.
            int pocetMracin = Math.Min(7000, mesh.vertices.Count);
            y = new float[pocetMracin][];

            // x gets one row of three coordinates per vertex, in the order the vertex list
            // enumerates them.
            nx = mesh.vertices.Count;
            x = new float[nx][];
            int j = 0;
            foreach (var item in mesh.vertices)
            {
                x[j] = new float[3] { item.X, item.Y, item.Z };
                j++;
            }

            // Index 1 selects random sampling in the dispatcher.
            simplificationMethodIndex = 1;

            simplification(x, nx, 3, ref y, pocetMracin, simplificationMethodIndex);

            // New Vertex3D objects replace the old ones, so references to the former vertices held
            // elsewhere no longer belong to the mesh.
            mesh.vertices.Clear();
            for (int i = 0; i < pocetMracin; i++)
            {
                mesh.vertices.Add(new Vertex3D(y[i][0], y[i][1], y[i][2]));
            }
            //-------
        }
        /// <summary>
        /// Switches on the method index, and only index 1 does any work; any other index leaves y
        /// as the caller allocated it.
        /// </summary>
        private void simplification(float[][] x, int nx, int mx, ref float[][] y, int ny, int simplificationMethodIndex)
        {

            switch (simplificationMethodIndex)
            {
                case 1:
                    randomSimplification(x, nx, mx, ref y, ny);
                    break;

                case 2:
                    break;
            }
        }
        //založená na výbere nodov náhodne
        private void randomSimplification(float[][] x, int nx, int mx, ref float[][] y, int ny)
        {

            int i, i2;
            int j;
            // b marks source indices that are already taken, so each sampled row comes from a
            // different vertex.
            bool[] b = new bool[nx];
            Random r = new Random();

            for (i = 0; i <= (nx - 1); i++)
            {
                b[i] = false;
            }

            j = 0;
            // y is allocated again here, and the ref parameter replaces the caller's array with
            // this one.
            y = new float[ny][];
            for (i = 0; i < ny; i++)
            {
                y[i] = new float[3];
            }

            // Picks ny different source points at random; a point already taken is drawn again.
            while (j < ny)
            {
                // Example: with nx = 10000 and ny = 7000, drawing goes on until 7000 distinct
                // indices have been hit; as ny nears nx, later draws mostly repeat, and when ny
                // equals nx the loop runs until every index has been drawn.
                i = r.Next(nx);
                if (!b[i])
                {
                    b[i] = true;
                    // Copies the first mx coordinates; rows of y hold three values, so mx must not
                    // exceed 3.
                    for (i2 = 0; i2 <= (mx - 1); i2++)
                    {
                        y[j][i2] = x[i][i2];
                    }

                    j++;
                }
            }
        }
    }
}
