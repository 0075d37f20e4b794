/*
 * Holds a triangle mesh as shared lists of vertices, edges and faces, and builds it from point
 * data in two ways. loadFromStructuredCloud splits each cell of a row-by-row scan grid into two
 * triangles with unit normals. triangulate joins loose points in the XY plane by edges and then
 * finds the triangles those edges close. Faces and edges refer to the same Vertex3D objects held
 * in vertices, and each vertex carries its own edges and faces lists, which triangulate reads and
 * fills. Duplicate removal relies on sorting vertices so that equal ones sit side by side, and
 * createBox caches the bounding box that triangulate uses to lay out its cell grid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Core.Structure
{
    public class Mesh3D : IDisposable
    {
        private int cnt_tmp;
        /// <summary>
        /// Can hold the same Vertex3D object several times: addFace appends all three corners on
        /// every call, so a grid point shared by six triangles is listed six times until duplicates
        /// are removed.
        /// </summary>
        public List<Vertex3D> vertices;
        public List<Edge3D> edges;
        public List<Face3D> faces;
        /// <summary>
        /// Only createBox fills this box, so its corners keep the Vertex3D defaults until that
        /// runs.
        /// </summary>
        public Box box = new Box();
        public Mesh3D()
        {
            this.vertices = new List<Vertex3D>();
            this.edges = new List<Edge3D>();
            this.faces = new List<Face3D>();
        }
        /// <summary>
        /// Delegates to Dispose(bool), which empties the three lists.
        /// </summary>
        public void Dispose()
        {
            this.Dispose(true);
        }
        public void createBox()
        {
            // With no vertices the box keeps its previous corners and sizes.
            if (this.vertices.Count < 1)
                return;
            // Seeding min and max from the first vertex rather than from float limits gives a
            // single-vertex mesh sizes of zero.
            float minX = this.vertices[0].X;
            float minY = this.vertices[0].Y;
            float minZ = this.vertices[0].Z;

            float maxX = this.vertices[0].X;
            float maxY = this.vertices[0].Y;
            float maxZ = this.vertices[0].Z;
           
            foreach (Vertex3D v in this.vertices)
            {

                minX = Math.Min(minX, v.X);
                minY = Math.Min(minY, v.Y);
                minZ = Math.Min(minZ, v.Z);
                maxX = Math.Max(maxX, v.X);
                maxY = Math.Max(maxY, v.Y);
                maxZ = Math.Max(maxZ, v.Z);
            }
  
         
            // For vertices (0,1,2) and (4,-1,5) the sizes are 4, 2 and 3.
            this.box.xsize = maxX - minX;
            this.box.ysize = maxY - minY;
            this.box.zsize = maxZ - minZ;

          
            // The f corners all lie at minX and the b corners at maxX, in the same (Y,Z) order:
            // (max,min), (max,max), (min,max), (min,min). triangulate reads vf4 as the XY minimum
            // and vb2 as the XY maximum.
            this.box.vf1.setXYZ(minX, maxY, minZ);
            this.box.vf2.setXYZ(minX, maxY, maxZ);
            this.box.vf3.setXYZ(minX, minY, maxZ);
            this.box.vf4.setXYZ(minX, minY, minZ);

            this.box.vb1.setXYZ(maxX,maxY, minZ);
            this.box.vb2.setXYZ(maxX, maxY, maxZ);
            this.box.vb3.setXYZ(maxX, minY, maxZ);
            this.box.vb4.setXYZ(maxX, minY, minZ);
        }
        /// <summary>
        /// Returns a new blank 100 by 100 bitmap; the mesh contents are not drawn into it.
        /// </summary>
        public Bitmap getImage()
        {
            return new Bitmap(100, 100);
        }
        /// <summary>
        /// Sorting brings equal vertices together; each removed copy first hands its faces and
        /// edges over to the kept vertex, so none of them is left holding a dropped object.
        /// </summary>
        public void clearDublicated()
        {


            this.vertices.Sort();
            for (int i = 0; i < this.vertices.Count - 1; ++i)
            {

                // j is lowered and raised on each pass, so it stays at 1. The loop keeps comparing
                // vertices[i] with its current neighbour and removes that neighbour while it is
                // equal, stopping at the first different vertex or at the end of the list. For a
                // sorted run A,A,A,B at i, two removals leave A,B.
                for (int j = 1; j < this.vertices.Count - i; --j, ++j)
                {
                    if (this.vertices[i] == this.vertices[i + j])
                    {
                        // The links are moved through updateVertex before RemoveAt, because after
                        // the removal index i+j refers to the next vertex.
                        foreach (Face3D f in this.vertices[i + j].faces)
                        {

                            f.updateVertex(this.vertices[i]);

                        }
                        foreach (Edge3D ed in this.vertices[i + j].edges)
                        {
                            ed.updateVertex(this.vertices[i]);
                        }
                        this.vertices.RemoveAt(i + j);
                    }
                    else
                    {
                        break;
                    }
                }



            }



        }
        /// <summary>
        /// Deduplicates like clearDublicated but without moving any links: it first empties every
        /// vertex's own faces and edges lists, so the removed copies carry nothing that would need
        /// repointing.
        /// </summary>
        public void clearDublicatedFULL()
        {

            this.vertices.Sort();
            for (int i = 0; i < this.vertices.Count; ++i)
            {
                this.vertices[i].faces.Clear();
                this.vertices[i].edges.Clear();
            }

            for (int i = 0; i < this.vertices.Count; ++i)
            {

                // As in clearDublicated, j never moves from i+1, so equal neighbours are removed
                // one by one until a different vertex or the end of the list is reached.
                for (int j = i+1; j < this.vertices.Count; --j, ++j)
                {
                    if (this.vertices[i] == this.vertices[j])
                    {

                        this.vertices.RemoveAt(j);
                    }
                    else
                    {
                        break;
                    }
                }



            }



        }
        
        /// <summary>
        /// Scans the cloud for its lowest and highest Z; the cloud needs at least one row, because
        /// the first row sets the column count.
        /// </summary>
        public void loadBitmapFromStructuredCloud(StructuredCloud3D cloud)
        {
            int countX = 0;
            int countY = 0;
            countY = cloud.r.Count;
            // A first row of 7 points gives countX 3, so k runs from 0 to 5 and the last point is
            // left out; every row must hold at least countX*2 points.
            countX = (((System.Collections.ArrayList)cloud.r[0]).Count - 1) / 2;

            // Starting at the float limits lets the first point set both bounds.
            float minZ = float.MaxValue;
            float maxZ = float.MinValue;

            for (int i = 0; i < countY; ++i)
            {

                for (int k = 0; k < countX*2; ++k)
                {
                    if (((Core.Structure.Vertex3D)((System.Collections.ArrayList)cloud.r[i])[k]).Z > maxZ)
                        maxZ = ((Core.Structure.Vertex3D)((System.Collections.ArrayList)cloud.r[i])[k]).Z;
                    if (((Core.Structure.Vertex3D)((System.Collections.ArrayList)cloud.r[i])[k]).Z < minZ)
                        minZ = ((Core.Structure.Vertex3D)((System.Collections.ArrayList)cloud.r[i])[k]).Z;
                    
                   
                   if (((Core.Structure.Vertex3D)((System.Collections.ArrayList)cloud.r[i])[k]).Z > maxZ)
                        maxZ = ((Core.Structure.Vertex3D)((System.Collections.ArrayList)cloud.r[i])[k]).Z;
                    if (((Core.Structure.Vertex3D)((System.Collections.ArrayList)cloud.r[i])[k]).Z < minZ)
                        minZ = ((Core.Structure.Vertex3D)((System.Collections.ArrayList)cloud.r[i])[k]).Z;
                }
            }
        
        }

        /// <summary>
        /// Maps a value to an RGB colour with green fixed at 100. Below 125, blue fades as
        /// 255-2*val, so 50 gives (0,100,155); from 125 up, red rises as 2*(val-125), so 200 gives
        /// (150,100,0). Negative values give full blue and values of 253 or more give full red,
        /// which keeps every channel within the 0 to 255 that Color.FromArgb accepts.
        /// </summary>
        System.Drawing.Color getColor(int val)
        {
            if (val < 125)
                {
                    if ((255-(val*2) )>255) return System.Drawing.Color.FromArgb(0,100,255);
                    else if ((val*2 )>255) return System.Drawing.Color.FromArgb(0,100,0);
                    else return System.Drawing.Color.FromArgb(0,100,255-val*2);
                }
                else if(val>=125)
                {
                    if (((val-125) * 2) >255) return System.Drawing.Color.FromArgb(255,100,0);
                    else if ((val) <125) return System.Drawing.Color.FromArgb(0,100,0);
                    else return System.Drawing.Color.FromArgb((val-125)*2,100,0);
                }
            return System.Drawing.Color.White;
        }
        /// <summary>
        /// Splits like getColor but returns a gray level. Below 125 the gray darkens as 255-2*val,
        /// so 100 gives 55; from 125 up it brightens as 2*(val-125), so 200 gives 150. Negative
        /// values and values of 253 or more both give white.
        /// </summary>
        System.Drawing.Color getColorGray(int val)
        {
            if (val < 125)
            {
                if ((255 - (val * 2)) > 255) return System.Drawing.Color.FromArgb(255, 255, 255);
                else if ((val * 2) > 255) return System.Drawing.Color.FromArgb(0, 0, 0);
                else return System.Drawing.Color.FromArgb(255 - val * 2, 255 - val * 2, 255 - val * 2);
            }
            else if (val >= 125)
            {
                if (((val - 125) * 2) > 255) return System.Drawing.Color.FromArgb(255, 255, 255);
                else if ((val) < 125) return System.Drawing.Color.FromArgb(0, 0, 0);
                else return System.Drawing.Color.FromArgb((val - 125)*2 , (val - 125) * 2, (val - 125) * 2);
            }
            return System.Drawing.Color.White;
        }
        public void loadFromStructuredCloud(StructuredCloud3D cloud)
        {
            // All three lists are emptied first, so the result never merges with earlier contents.
            this.vertices.Clear();
            this.faces.Clear();
            this.edges.Clear();
            float ax, ay, az, bx, by, bz, cx, cy, cz, dx, dy, dz, nfx, nfy, nfz, a3;
            // A single row cannot form cells, so its points become loose vertices with no faces or
            // edges.
            if (cloud.r.Count == 1)
            {
                for (int j = 0; j < ((System.Collections.ArrayList)cloud.r[0]).Count; ++j)
                {
                    Vertex3D tmp = (Vertex3D)((System.Collections.ArrayList)cloud.r[0])[j];
                    this.vertices.Add(tmp);
                }
                return;
            }

            // Each pair of adjacent rows forms a strip of cells. For 3 rows of 4 points, i runs 0
            // to 1 and j runs 0 to 2, giving 6 cells, 12 faces and 36 vertex entries.
            for (int i = 0; i < cloud.r.Count - 1; ++i)
            {

                // Rows shorter than the first row, and the cells that reach into them, are skipped
                // and leave a hole. Every row's cells are indexed by the first row's length.
                if (((System.Collections.ArrayList)cloud.r[i]).Count >= ((System.Collections.ArrayList)cloud.r[0]).Count &&
                    ((System.Collections.ArrayList)cloud.r[i + 1]).Count >= ((System.Collections.ArrayList)cloud.r[0]).Count)
                {
                    for (int j = 0; j < (((System.Collections.ArrayList)cloud.r[0]).Count - 1); ++j)
                    {
                        // Corners of one cell: a and d are neighbours in row i, and b and c are
                        // the points at the same columns in row i+1.
                        ax = ((Core.Structure.Vertex3D)((System.Collections.ArrayList)cloud.r[i])[j]).X;
                        bx = ((Core.Structure.Vertex3D)((System.Collections.ArrayList)cloud.r[i + 1])[j]).X;
                        cx = ((Core.Structure.Vertex3D)((System.Collections.ArrayList)cloud.r[i + 1])[j + 1]).X;
                        dx = ((Core.Structure.Vertex3D)((System.Collections.ArrayList)cloud.r[i])[j + 1]).X;

                        ay = ((Core.Structure.Vertex3D)((System.Collections.ArrayList)cloud.r[i])[j]).Y;
                        by = ((Core.Structure.Vertex3D)((System.Collections.ArrayList)cloud.r[i + 1])[j]).Y;
                        cy = ((Core.Structure.Vertex3D)((System.Collections.ArrayList)cloud.r[i + 1])[j + 1]).Y;
                        dy = ((Core.Structure.Vertex3D)((System.Collections.ArrayList)cloud.r[i])[j + 1]).Y;
                        az = ((Core.Structure.Vertex3D)((System.Collections.ArrayList)cloud.r[i])[j]).Z;
                        bz = ((Core.Structure.Vertex3D)((System.Collections.ArrayList)cloud.r[i + 1])[j]).Z;
                        cz = ((Core.Structure.Vertex3D)((System.Collections.ArrayList)cloud.r[i + 1])[j + 1]).Z;
                        dz = ((Core.Structure.Vertex3D)((System.Collections.ArrayList)cloud.r[i])[j + 1]).Z;

                        // n1 is the cross product of d-b and a-b, normalized below; it is the
                        // normal of triangle a,b,d.
                        nfx = (dy - by) * (az - bz) - (ay - by) * (dz - bz);
                        nfy = (ax - bx) * (dz - bz) - (dx - bx) * (az - bz);
                        nfz = (dx - bx) * (ay - by) - (ax - bx) * (dy - by);
                        // If the three corners are collinear or coincide, the length is 0 and all
                        // three components become NaN.
                        a3 = (float)Math.Sqrt(Math.Pow(nfx, 2) + Math.Pow(nfy, 2) + Math.Pow(nfz, 2));
                        nfx = nfx / a3;
                        nfy = nfy / a3;
                        nfz = nfz / a3;

                        // n2 is the cross product of b-d and c-d, normalized; it is the normal of
                        // triangle d,b,c, and both triangles share the diagonal from b to d.
                        float nfx2 = (by - dy) * (cz-dz) - (cy-dy) * ( bz - dz);
                        float nfy2 = (cx - dx) * ( bz - dz) - (bx - dx) * (cz - dz);
                        float nfz2 = (bx - dx) * (cy - dy) - (cx - dx) * (by - dy);
                         a3 = (float)Math.Sqrt(Math.Pow(nfx2, 2) + Math.Pow(nfy2, 2) + Math.Pow(nfz2, 2));
                        nfx2 = nfx2 / a3;
                        nfy2 = nfy2 / a3;
                        nfz2 = nfz2 / a3;
                        Core.Structure.Normal n1 = new Normal(nfx, nfy, nfz);
                        Core.Structure.Normal n2 = new Normal(nfx2, nfy2, nfz2);
                        
                        // Triangle a,b,d. addFace appends its corners to vertices again, which is
                        // why a shared grid point is listed once for each face that uses it.
                        this.addFace((Core.Structure.Vertex3D)((System.Collections.ArrayList)cloud.r[i])[j],
                            (Core.Structure.Vertex3D)((System.Collections.ArrayList)cloud.r[i + 1])[j],
                            (Core.Structure.Vertex3D)((System.Collections.ArrayList)cloud.r[i])[j + 1],
                            n1
                       );

                        // Triangle d,b,c closes the cell across the b-d diagonal.
                        this.addFace((Core.Structure.Vertex3D)((System.Collections.ArrayList)cloud.r[i])[j + 1],
                           (Core.Structure.Vertex3D)((System.Collections.ArrayList)cloud.r[i + 1])[j],
                            (Core.Structure.Vertex3D)((System.Collections.ArrayList)cloud.r[i + 1])[j + 1],
                            n2
                            );
                    }
                }
            }
        }

        /// <summary>
        /// The flag is not consulted; both Dispose paths empty the three lists.
        /// </summary>
        protected void Dispose(bool isDisp)
        {
				// Clear instance of the class
             
			this.vertices.Clear();
            this.edges.Clear();
            this.faces.Clear();



        }
        /// <summary>
        /// Appends the cloud's points without clearing first, so calling it twice lists each point
        /// twice; no edges or faces are made.
        /// </summary>
        public void fromPointCloud(PointCloud3D cloud)
        {
            foreach(Core.Structure.Vertex3D v in cloud.points)
            {
                this.vertices.Add(v);
            }

            
        }
        /// <summary>
        /// Returns the new vertex so the caller can link it into edges or faces.
        /// </summary>
        public Vertex3D addVertex(float x, float y, float z)
        {
            Core.Structure.Vertex3D v = new Core.Structure.Vertex3D(x, y, z);
            this.vertices.Add(v);
            return v;
        }
        /// <summary>
        /// Appends all three corners to vertices even if they are already listed, then adds the
        /// face and its e1, e2 and e3 edges; the given normal is set on the face unchanged.
        /// </summary>
        public Face3D addFace(Vertex3D  v1_, Vertex3D v2_, Vertex3D v3_, Normal n)
        {
            this.vertices.Add(v1_);
            this.vertices.Add(v2_);
            this.vertices.Add(v3_);

            Core.Structure.Face3D f = new Face3D(v1_, v2_, v3_);
            f.normal = n;
            this.faces.Add(f);


            this.edges.Add(f.e1);
            this.edges.Add(f.e2);
            this.edges.Add(f.e3);

            
             return f;
        }
       
        /// <summary>
        /// Public name for clearDublicated, which also repoints faces and edges to the kept
        /// vertices.
        /// </summary>
        public void clearDuplicatedVertices()
        {
            
                this.clearDublicated();
            
        }
        /// <summary>
        /// Works like addFace but leaves vertices untouched, for corners that are already listed,
        /// and sets no normal.
        /// </summary>
        public Face3D createFace(Vertex3D v1_, Vertex3D v2_, Vertex3D v3_)
        {
            Core.Structure.Face3D f = new Face3D(v1_, v2_, v3_);
            this.faces.Add(f);

            this.edges.Add(f.e1);
            this.edges.Add(f.e2);
            this.edges.Add(f.e3);

            return f;
        }
        /// <summary>
        /// Adds only the face; the given edges are not appended to edges, which fits triangulate,
        /// where they are already in that list.
        /// </summary>
        public Face3D createFace(Edge3D e1_, Edge3D e2_, Edge3D e3_)
        {
            Core.Structure.Face3D f = new Face3D(e1_, e2_, e3_);
            this.faces.Add(f);
          

            return f;
        }
        public Edge3D createEdge(Vertex3D v1_, Vertex3D v2_)
        {
            Core.Structure.Edge3D e = new Edge3D(v1_, v2_);


            this.edges.Add(e);

            return e;
        }
        /// <summary>
        /// Builds edges in the XY plane over overlapping square cells, then a face for every
        /// triangle the edges close. Z is ignored for every distance and crossing test, and
        /// existing faces and edges are discarded first.
        /// </summary>
        public void triangulate()
        {
            // Clearing both lists before clearDublicatedFULL, which empties each vertex's own
            // lists, leaves no links from an earlier run.
            this.faces.Clear();
            this.edges.Clear();

            this.clearDublicatedFULL();
            // The box must be fresh, because its vf4 and vb2 corners give the XY start and end of
            // the cell grid.
            this.createBox();
                Core.Structure.Point2D axisStart = new Point2D(this.box.vf4.X,this.box.vf4.Y,0);
                Core.Structure.Point2D axisEnd = new Point2D(this.box.vb2.X, this.box.vb2.Y, 0);
                System.Collections.Generic.List<QUADPoints> qp = new List<QUADPoints>();
                // The step is a tenth of the larger box side along both axes, and each cell is 2
                // steps wide. For example, a side of 10 gives cells 2 wide starting every 1, so
                // neighbouring cells overlap by half. Points that all share one XY make no cells.
                float step = Math.Max(this.box.xsize, this.box.ysize) / 10;
                // A zero step would never advance the grid loops below.
                if (step == 0)
                    return;
                // Cells start at every step from the minimum up to, but not including, the
                // maximum, and each reaches two steps further. For sides of 10 by 5 the step is 1,
                // giving 10 columns and 5 rows of cells, 50 in all.
                for (float i = axisStart.Y; i < axisEnd.Y; i += step)
                {
                    for (float j = axisStart.X; j < axisEnd.X; j += step)
                    {
                        Core.Structure.QUADPoints tmpqp = new QUADPoints();
                        tmpqp.startP = new Point2D(j,i,0);
                        tmpqp.endP = new Point2D(j + step * 2, i + step * 2, 0);
                       
                        qp.Add(tmpqp);
                    }
                }
                // Bounds are inclusive, so a vertex goes into every cell that covers it. Because
                // the cells overlap, most vertices land in several cells, and the same pair can be
                // tested once in each cell the two share.
                foreach(Vertex3D v in this.vertices)
                {
                    foreach(Core.Structure.QUADPoints q in qp)
                    {
                        if ((v.X >= q.startP.X && v.X <= q.endP.X)&&(v.Y>=q.startP.Y&&v.Y<=q.endP.Y ))
                        {
                            q.points.Add(v);
                        }
                    }
                }
                foreach (Core.Structure.QUADPoints q in qp)
                {
                    // Sorting fixes the order in which pairs are tried; this matters because
                    // earlier edges block later ones that would cross them.
                    q.points.Sort();
                    for (int i = 0; i < q.points.Count; ++i)
                    {
                        
                        for (int j = 0; j < q.points.Count; ++j)
                        {
                            if(i!=j)
                            {
                                // A pair already joined, in this cell or an earlier one, is
                                // skipped, because each vertex's edges list spans all cells.
                                bool notexist = true;
                                foreach(Core.Structure.Edge3D e in q.points[i].edges)
                                {

                                    if (e.v1 == q.points[j])
                                    {
                                        notexist = false;
                                        break;
                                    }
                                    if (e.v2 == q.points[j])
                                    {
                                        notexist = false;
                                        break;
                                    }
                                }
                                if (notexist)
                                {
                                    // First pass: the pair is kept only if no other point of the
                                    // cell lies closer to its midpoint than the pair's full
                                    // length. For i=(0,0) and j=(2,0), the midpoint is (1,0) and
                                    // the length is 2, so a point at (1,1.5), which is 1.5 away,
                                    // rules the pair out.
                                    float t1 = (q.points[i].X + q.points[j].X) / 2;
                                    float t2 = (q.points[i].Y + q.points[j].Y) / 2;
                                    bool itsmin = true;
                                    for (int k=0;k<q.points.Count;++k)
                                    {
                                        if (i != k && j != k)
                                        {
                                            float distfromtemppointtovertexc = this.getDistanceXY
                                                (new Vertex3D(t1, t2, 0), q.points[k]);

                                            if (distfromtemppointtovertexc < this.getDistanceXY(q.points[i], q.points[j])) 
                                            {
                                                itsmin = false;
                                                break;
                                            }
                                        }
                                    }
                                    if (itsmin)
                                    {
                                        
                                        Core.Structure.Edge3D tmpEdge = new Edge3D(q.points[i], q.points[j]);
                                      
                                        // In this pass a candidate is checked only against edges
                                        // made in the same cell, not against edges from other
                                        // cells.
                                        bool notkrest = true;
                                      
                                        foreach (Core.Structure.Edge3D e in q.tedges)
                                        {
                                            if (isKrestXY(tmpEdge, e))
                                            {

                                                notkrest = false;
                                                break;

                                            }
                                        }
                                        if (notkrest)
                                        {
                                            // The edge is recorded in the mesh, on both endpoints
                                            // and in the cell, so that later existence and
                                            // crossing checks see it.
                                            this.edges.Add(tmpEdge);
                                            q.points[i].edges.Add(tmpEdge);
                                            q.points[j].edges.Add(tmpEdge);
                                            q.tedges.Add(tmpEdge);
                                        }
                                    }
                                }
                            }
                        }
                      

                    }
                    // Second pass: every pair in the cell that is still not joined gets an edge if
                    // it crosses no edge anywhere in the mesh, which fills gaps left by the
                    // nearness rule. Here the flag is set when the pair is already joined.
                    for (int i = 0; i < q.points.Count; ++i)
                    {

                        for (int j = 0; j < q.points.Count; ++j)
                        {
                            if (i != j)
                            {
                                bool notexist = false;
                                foreach (Core.Structure.Edge3D e in q.points[i].edges)
                                {

                                    if (e.v2 == q.points[j])
                                    {
                                        notexist = true;
                                        break;
                                    }
                                    if (e.v1 == q.points[j])
                                    {
                                        notexist = true;
                                        break;
                                    }
                                }
                                if (notexist) continue;
                                Core.Structure.Edge3D tmpEdge = new Edge3D(q.points[i], q.points[j]);
                                bool isKrest = false;
                                // Checking all mesh edges, not only this cell's, keeps fill-in
                                // edges from crossing edges made in other cells.
                                foreach (Core.Structure.Edge3D e in this.edges)
                                {
                                    if (isKrestXY(tmpEdge, e))
                                    {
                                        isKrest = true;
                                        break;

                                    }
                                }
                                if (!isKrest)
                                {
                                    this.edges.Add(tmpEdge);
                                    q.points[i].edges.Add(tmpEdge);
                                    q.points[j].edges.Add(tmpEdge);
                                    q.tedges.Add(tmpEdge);
                                }
                            }
                        }


                    }
                }
                // Faces: every three edges that close a triangle, made once, from its first vertex.
                Dictionary<Vertex3D, int> index = new Dictionary<Vertex3D, int>();
                // Positions let each triangle be built from its lowest-index vertex only: a
                // triangle on vertices 2, 5 and 7 is created when iv is 2 and skipped at 5 and 7.
                for (int iv = 0; iv < this.vertices.Count; iv++)
                    index[this.vertices[iv]] = iv;
                for (int iv = 0; iv < this.vertices.Count; iv++)
                {
                    Vertex3D v = this.vertices[iv];
                    // Every pair of edges meeting at v names two neighbours, va and vb; they form
                    // a triangle with v when some edge joins va to vb.
                    for (int a = 0; a < v.edges.Count; a++)
                        for (int b = a + 1; b < v.edges.Count; b++)
                        {
                            Vertex3D va = ReferenceEquals(v.edges[a].v1, v) ? v.edges[a].v2 : v.edges[a].v1;
                            Vertex3D vb = ReferenceEquals(v.edges[b].v1, v) ? v.edges[b].v2 : v.edges[b].v1;
                            if (index[va] < iv || index[vb] < iv)
                                continue;
                            // Find returns null when va and vb are not joined.
                            Edge3D closing = va.edges.Find(e => ReferenceEquals(e.v1, vb) || ReferenceEquals(e.v2, vb));
                            if (!ReferenceEquals(closing, null) && isTriangleEdges(v.edges[a], v.edges[b], closing))
                                this.createFace(v.edges[a], v.edges[b], closing);
                        }
                }
               
        }
        /// <summary>
        /// Counts the distinct endpoints of the three edges and accepts exactly three. AB, BC and
        /// CA give A, B and C and pass; AB, BC and CD give four and fail; two copies of AB together
        /// with BC also give three. Contains compares through Vertex3D's Equals.
        /// </summary>
        public  bool isTriangleEdges(Edge3D ed1, Edge3D ed2, Edge3D ed3)
        {
            System.Collections.Generic.List<Vertex3D> vs = new List<Vertex3D>();
            vs.Add(ed1.v1);
            vs.Add(ed1.v2);
            if (!vs.Contains(ed2.v1)) vs.Add(ed2.v1);
            if (!vs.Contains(ed2.v2)) vs.Add(ed2.v2);
            if (!vs.Contains(ed3.v1)) vs.Add(ed3.v1);
            if (!vs.Contains(ed3.v2)) vs.Add(ed3.v2);
            if (vs.Count == 3) return true;
            else return false;
        }
        /// <summary>
        /// Strict crossing test by orientation signs. d1 and d2 tell which side of e2's line each
        /// end of e1 lies on, d3 and d4 do the same for e2 against e1, and both pairs must have
        /// opposite signs. Touching, shared or collinear endpoints give a zero product and count as
        /// not crossing. For (0,0)-(2,2) against (0,2)-(2,0), d1 to d4 are -4, 4, 4 and -4, so the
        /// result is true.
        /// </summary>
        public  bool isKrestXY2(Edge3D e1, Edge3D e2)
        {
            float d1, d2, d3, d4;
            d1 = (e2.v2.X - e2.v1.X) * (e1.v1.Y - e2.v1.Y) - (e2.v2.Y - e2.v1.Y) * (e1.v1.X - e2.v1.X);
            d2 = (e2.v2.X - e2.v1.X) * (e1.v2.Y - e2.v1.Y) - (e2.v2.Y - e2.v1.Y) * (e1.v2.X - e2.v1.X);

            d3 = (e1.v2.X - e1.v1.X) * (e2.v1.Y - e1.v1.Y) - (e1.v2.Y - e1.v1.Y) * (e2.v1.X - e1.v1.X);

            d4 = (e1.v2.X - e1.v1.X) * (e2.v2.Y - e1.v1.Y) - (e1.v2.Y - e1.v1.Y) * (e2.v2.X - e1.v1.X);
            if (d1 * d2 < 0 && d3 * d4 < 0) return true;

            return false;


        }
        /// <summary>
        /// Segment intersection by parameters: Ua and Ub say how far along e1 and e2 the two lines
        /// meet, and both must lie within 0 to 1 inclusive, so an end of one edge resting on the
        /// other counts as a crossing. For (0,0)-(2,2) against (0,2)-(2,0), the denominator is -8
        /// and both numerators are -4, giving 0.5 and 0.5, the meeting point (1,1).
        /// </summary>
        public static bool isKrestXY(Edge3D e1, Edge3D e2)
        {
            // Edges that share an endpoint never count as crossing; otherwise every edge at a
            // vertex would block the others.
            if (e1.v1 == e2.v1 || e1.v1 == e2.v2 || e1.v2 == e2.v1 || e1.v2 == e2.v2) return false;
            double denominator = (((e1.v2.X - e1.v1.X) * (e2.v2.Y - e2.v1.Y)) - ((e1.v2.Y - e1.v1.Y) * (e2.v2.X - e2.v1.X)));
            // Parallel lines, including collinear overlapping segments, are reported as not
            // crossing.
            if (denominator == 0) return false;
            {

                double distAO = ((e1.v1.Y - e2.v1.Y) * (e2.v2.X - e2.v1.X)) - ((e1.v1.X - e2.v1.X) * (e2.v2.Y - e2.v1.Y));

                double distBO = ((e1.v1.Y - e2.v1.Y) * (e1.v2.X - e1.v1.X)) - ((e1.v1.X - e2.v1.X) * (e1.v2.Y - e1.v1.Y));

                double Ua = distAO / denominator;
                double Ub = distBO / denominator;
                if (Ua <= 1 && Ua >= 0 && Ub <= 1 && Ub >= 0)
                {

                    return true;

                }
            }
            return false;
        }
        /// <summary>
        /// Plain distance in the XY plane, ignoring Z; (0,0) to (3,4) gives 5.
        /// </summary>
        public  float getDistanceXY(Vertex3D v1, Vertex3D v2)
        {
            return (float)Math.Sqrt((v2.X - v1.X) * (v2.X - v1.X) + (v2.Y - v1.Y) * (v2.Y - v1.Y));
        }

    }
}
