/*
 * Tests mesh building and file input and output: STL binary and ASCII, the rf620 scan reader,
 * ioManager's reader chosen by file extension, the fpf and dsf formats, point-cloud thinning and
 * triangulation. Grid builds a known structured mesh, and Temp gives each file a unique path.
 * Expected counts follow from the grid sizes. For example, an n x n grid has (n - 1)^2 cells and
 * two faces per cell.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Core.Algorythms;
using Core.io;
using Core.Profiles;
using Core.Structure;
using Xunit;

namespace Tests
{
    public class MeshTests
    {
        static string Temp(string name)
        {
            // A new Guid goes before the name, so the name acts as the suffix, for example .stl,
            // that ioManager's choice of reader depends on.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + name);
        }

        /// <summary>Сетка n x n: узел (i, j) с высотой i + j.</summary>
        static Mesh3D Grid(int n)
        {
            StructuredCloud3D cloud = new StructuredCloud3D();
            for (int i = 0; i < n; i++)
            {
                ArrayList row = new ArrayList();
                for (int j = 0; j < n; j++)
                    row.Add(new Vertex3D(0, 0, i + j));
                // Each inner ArrayList is one row of the structured cloud. For n = 3, the heights
                // run from 0 to 4.
                cloud.r.Add(row);
            }
            // createXY(1, 1) fills X and Y at step 1, so a 3 x 3 grid spans 2 in X.
            cloud.createXY(1, 1);
            Mesh3D mesh = new Mesh3D();
            mesh.loadFromStructuredCloud(cloud);
            // createBox must run after loading so that box sizes are available to the assertions.
            mesh.createBox();
            return mesh;
        }

        [Fact]
        public void StlWriteReadAndAppendMergeSharedCorners()
        {
            Mesh3D mesh = Grid(3);
            // A 3 x 3 grid has 4 cells, which gives 4 * 2 = 8 faces.
            Assert.Equal(8, mesh.faces.Count);
            string file = Temp(".stl");
            ioSTL.SaveMesh(mesh, file);
            // Binary STL has an 80-byte header and a 4-byte triangle count, followed by 50 bytes
            // per triangle, so 84 + 50 * 8 = 484 bytes.
            Assert.Equal(84 + 50 * 8, new FileInfo(file).Length);

            Mesh3D back = new Mesh3D();
            ioSTL.OpenMesh(ref back, file);
            Assert.Equal(8, back.faces.Count);
            // 8 triangles have 24 corners. Reading must merge shared corners down to the 9 grid
            // nodes.
            Assert.Equal(9, back.vertices.Count);
            Assert.Equal(2, back.box.xsize);
            // The height runs from 0 at node (0, 0) to 2 + 2 = 4 at node (2, 2).
            Assert.Equal(4, back.box.zsize);

            ioSTL.AppendToMesh(mesh, file);
            // файл, открытый другим только для чтения, тоже читается
            using (FileStream viewer = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.Read))
                ioSTL.OpenMesh(ref back, file);
            // Appending the same 8 triangles doubles the file to 16 faces.
            Assert.Equal(16, back.faces.Count);
        }

        [Fact]
        public void StlAsciiRead()
        {
            string file = Temp(".stl");
            File.WriteAllText(file, "solid t\n facet normal 0 0 1\n  outer loop\n   vertex 0 0 0\n   vertex 1 0 0\n   vertex 0 1.5 0\n  endloop\n endfacet\n" +
                " facet normal 0 0 1\n  outer loop\n   vertex 1 0 0\n   vertex 1 1.5 0\n   vertex 0 1.5 0\n  endloop\n endfacet\nendsolid t\n");
            Mesh3D mesh = new Mesh3D();
            ioSTL.OpenMesh(ref mesh, file);
            Assert.Equal(2, mesh.faces.Count);
            // The two triangles share two corners, so 6 corners merge to 4 vertices. The Y extent
            // is 1.5.
            Assert.Equal(4, mesh.vertices.Count);
            Assert.Equal(1.5f, mesh.box.ysize);
        }

        [Fact]
        public void ScannerProfilesBecomeAMesh()
        {
            // все профили начинаются в одном X
            List<Profile> scans = new List<Profile>();
            for (int i = 0; i < 4; i++)
            {
                Profile p = new Profile();
                for (int x = 0; x <= 10; x++)
                    p.AddPoint(new Point2D(x, 5 + i, 0));
                scans.Add(p);
            }
            Mesh3D mesh = new Mesh3D();
            StructuredCloud3D cloud = new StructuredCloud3D();
            iorf620.OpenMesh(ref mesh, null, 100, 1, 40, scans, ref cloud);
            // Each of the 4 profiles of 11 points must become one row of the cloud.
            Assert.Equal(4, cloud.r.Count);
            Assert.NotEmpty(mesh.faces);

            // шесть профилей с одним началом X 0.3, среднее которых во float меньше 0.3
            List<Profile> shifted = new List<Profile>();
            for (int i = 0; i < 6; i++)
            {
                Profile p = new Profile();
                for (int x = 0; x <= 10; x++)
                    p.AddPoint(new Point2D(0.3f + x, 5 + i, 0));
                shifted.Add(p);
            }
            mesh = new Mesh3D();
            iorf620.OpenMesh(ref mesh, null, 100, 1, 40, shifted, ref cloud);
            // Faces are still expected, even though the float mean of the six starts differs from
            // each start.
            Assert.NotEmpty(mesh.faces);

            // тот же путь из файла *.rf620: по 1024 пары float на профиль
            string file = Temp(".rf620");
            using (BinaryWriter w = new BinaryWriter(File.Create(file)))
                for (int i = 0; i < 3; i++)
                    for (int k = 0; k < 1024; k++)
                    {
                        // Only the first 11 pairs of each profile carry finite values. The other
                        // 1013 are NegativeInfinity.
                        w.Write(k < 11 ? (float)k : float.NegativeInfinity);
                        w.Write(k < 11 ? 5f + i : float.NegativeInfinity);
                    }
            Mesh3D fromFile = new Mesh3D();
            iorf620.OpenMesh(ref fromFile, file, 100, 1, 30, null, ref cloud);
            // The file holds 3 * 1024 pairs, and reading must split them into 3 rows.
            Assert.Equal(3, cloud.r.Count);
            Assert.NotEmpty(fromFile.faces);
        }

        [Fact]
        public void ManagerOpensByExtensionWithTheFpfAndDsfReaders()
        {
            string stl = Temp(".stl");
            ioSTL.SaveMesh(Grid(3), stl);
            Mesh3D mesh = new Mesh3D();
            ioManager.Instance.loadMeshTmp(ref mesh, stl, 100, 1, 1);
            // The .stl suffix must send the file to the STL reader, which gives back the 8 faces
            // of Grid(3).
            Assert.Equal(8, mesh.faces.Count);

            string fpf = Temp(".fpf");
            using (BinaryWriter w = new BinaryWriter(File.Create(fpf)))
            {
                w.Write(3);
                foreach (ushort raw in new ushort[] { 0, 8192, 16384, 0, 8192, 16384 })
                    w.Write(raw);
            }
            mesh = new Mesh3D();
            ioManager.Instance.loadMeshTmp(ref mesh, fpf, 50, 2, 3);
            Assert.Equal(4, mesh.faces.Count);
            Assert.Equal(4, mesh.box.xsize);
            Assert.Equal(3, mesh.box.ysize);
            Assert.Equal(50, mesh.box.zsize);

            // строка без точек не должна зацикливать чтение
            File.WriteAllBytes(fpf, new byte[] { 0, 0, 0, 0, 1, 0, 2, 0 });
            Mesh3D empty = new Mesh3D();
            // The read runs on a task with a 5-second wait. A looping read then fails the test
            // instead of hanging it.
            Assert.True(System.Threading.Tasks.Task.Run(() => ioManager.Instance.loadMeshTmp(ref empty, fpf, 50, 2, 3)).Wait(5000));
            Assert.Empty(empty.vertices);

            string dsf = Temp(".dsf");
            File.WriteAllText(dsf, "1 2.5 3\n4;5;6\n7 8 9\n");
            mesh = new Mesh3D();
            // loadMesh asks for the file through a dialog. The timer set up here answers it with
            // the dsf path.
            FormHelper.AnswerFileDialog(dsf);
            ioManager.Instance.loadMesh(ref mesh);
            // Both spaces and semicolons must separate values. The 3 x 3 values give 4 cells and 8
            // faces, and Z runs from 1 to 9, a size of 8.
            Assert.Equal(8, mesh.faces.Count);
            Assert.Equal(8, mesh.box.zsize);
            // The centre value 5 must sit at X = 0.1 and Y = 0.1.
            Assert.Contains(mesh.vertices, v => v.X == 0.1f && v.Y == 0.1f && v.Z == 5);

            // короче первой строки: клетки, что до неё доходят, пропускаются
            File.WriteAllText(dsf, "1 2 3\n4 5 6\n7 8\n1 2 3\n");
            StructuredCloud3D rows = ioDSF.Instance.loadFromDSF(dsf, 100);
            rows.createXY(0.1f, 0.1f);
            mesh = new Mesh3D();
            mesh.loadFromStructuredCloud(rows);
            // Only rows 0 and 1 form whole cells, 2 of them, which gives 4 faces. Every cell that
            // touches the two-value row adds none.
            Assert.Equal(4, mesh.faces.Count);
        }

        [Fact]
        public void SimplifyKeepsARandomSevenThousand()
        {
            Mesh3D mesh = new Mesh3D();
            for (int i = 0; i < 10000; i++)
                mesh.addVertex(i, 0, 0);
            Simplify.Instance.SimpleMethodPointCloud(mesh);
            // Exactly 7000 distinct vertices must remain.
            Assert.Equal(7000, mesh.vertices.Select(v => v.X).Distinct().Count());
            // At least one survivor with X of 7000 or more shows that the thinning does not simply
            // keep the first 7000.
            Assert.Contains(mesh.vertices, v => v.X >= 7000);

            Mesh3D small = new Mesh3D();
            for (int i = 0; i < 50; i++)
                small.addVertex(i, 1, 2);
            Simplify.Instance.SimpleMethodPointCloud(small);
            // 50 vertices are all kept, though possibly reordered, which is why they are sorted
            // before comparing.
            Assert.Equal(Enumerable.Range(0, 50).Select(i => (float)i), small.vertices.Select(v => v.X).OrderBy(x => x));
        }

        [Fact]
        public void TriangulateMakesFacesAndEnds()
        {
            Mesh3D mesh = new Mesh3D();
            for (int i = 0; i <= 10; i++)
                for (int j = 0; j <= 10; j++)
                    mesh.addVertex(j, i, 0);
            mesh.addVertex(3, 3, 0);
            mesh.triangulate();
            // 11 x 11 = 121 grid nodes. The repeated point (3, 3, 0) must not be added as a new
            // vertex.
            Assert.Equal(121, mesh.vertices.Count);
            Assert.False(mesh.edges[0] == null);
            // Both the equality and the inequality comparison with null are checked, so they must
            // agree for an edge.
            Assert.True(mesh.edges[0] != null);
            // две грани на каждую клетку сетки 10 x 10
            Assert.Equal(200, mesh.faces.Count);

            Mesh3D column = new Mesh3D();
            column.addVertex(1, 1, 0);
            column.addVertex(1, 1, 5);
            column.triangulate();
            // Two points with the same X and Y give no faces.
            Assert.Empty(column.faces);
        }
    }
}
