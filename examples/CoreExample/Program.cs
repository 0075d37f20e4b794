/*
 * Builds a synthetic profile, shows it three ways, and runs a mesh round trip before the window
 * opens. MakeProfile gives the shape and Windows gives the measurement windows. Main feeds both
 * into CC_GraphArea and CC_GraphView, plots the same points in a ZedGraph area, and writes the
 * mesh and simplification counts into the title.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Core.Algorythms;
using Core.Graphs;
using Core.io;
using Core.Profiles;
using Core.Structure;
using CoreGraphs;

namespace CoreExample
{
    /// <summary>
    /// Пример библиотеки Core: профиль с окнами измерений в CC_GraphArea и CC_GraphView, тот же
    /// профиль в ZGArea, и сетка из профилей, сохранённая в STL, прочитанная и упрощённая.
    /// </summary>
    static class Program
    {
        /// <summary>Профиль: две наклонные полки и дуга между ними.</summary>
        static Profile MakeProfile(float shift)
        {
            Profile p = new Profile();
            for (int i = 0; i <= 200; i++)
            {
                float x = i;
                // Gives 201 points at x = 0..200. Two shelves slope at 0.2 and are joined by a
                // half-height arc of radius 30 centred at x = 100. At x = 69, y = 33.8; at x = 70
                // the arc gives 34; at x = 100 it peaks at 34 + 30/2 = 49. The shift value raises
                // the whole profile.
                float y = x < 70 ? 20 + 0.2f * x : x > 130 ? 20 + 0.2f * (200 - x) : 34 + (float)Math.Sqrt(900 - (x - 100) * (x - 100)) / 2;
                p.AddPoint(new Point2D(x, y + shift, 0));
            }
            return p;
        }

        static List<FWindow> Windows()
        {
            List<FWindow> w = new List<FWindow>();
            // Each row is x, y, width, height and function code. The names become w0, w1 and w2
            // because Count is read before each Add.
            foreach (float[] r in new[] { new float[] { 0, 40, 60, 30, 1 }, new float[] { 140, 40, 60, 30, 1 }, new float[] { 80, 55, 40, 20, 4 } })
            {
                FWindow f = new FWindow();
                f.position = new PointF(r[0], r[1]);
                f.size = new SizeF(r[2], r[3]);
                f.functionCode = (int)r[4];
                f.name = "w" + w.Count;
                w.Add(f);
            }
            return w;
        }

        [STAThread]
        static void Main()
        {
            Profile profile = MakeProfile(0);

            // сетка из 20 профилей -> STL -> чтение -> упрощение
            List<Profile> scans = new List<Profile>();
            // Twenty copies raised by 0, 0.5, ..., 9.5 make up the scans the mesh is built from.
            for (int i = 0; i < 20; i++)
                scans.Add(MakeProfile(i * 0.5f));
            Mesh3D mesh = new Mesh3D();
            StructuredCloud3D cloud = new StructuredCloud3D();
            iorf620.OpenMesh(ref mesh, null, 100, 2f, 40f, scans, ref cloud);
            string stl = Path.Combine(Path.GetTempPath(), "core-example.stl");
            ioSTL.SaveMesh(mesh, stl);
            Mesh3D back = new Mesh3D();
            ioManager.Instance.loadMeshTmp(ref back, stl, 100, 1, 1);
            Simplify.Instance.SimpleMethodPointCloud(back);

            Form form = new Form();
            // The title is computed before the form is shown, from the saved mesh and from the
            // simplified copy read back.
            form.Text = "Core: " + mesh.faces.Count + " faces saved, " + back.vertices.Count + " vertices after simplification";
            form.ClientSize = new Size(1000, 640);
            CC_GraphArea area = new CC_GraphArea();
            CC_GraphView view = new CC_GraphView();
            ZGArea zg = new ZGArea();
            area.Size = view.Size = new Size(500, 400);
            // Windows() is called once per control, so area and view get separate FWindow objects,
            // and a change in one does not appear in the other.
            area.setWndowsList(Windows());
            area.setSize(profile.getSizeX(), profile.getSizeY(), 0);
            area.setProfile(profile);
            view.setWndowsList(Windows());
            view.setSize(profile.getSizeX(), profile.getSizeY(), 0);
            view.setProfile(profile);
            // Area and view sit side by side at 500x400 each, and the ZedGraph area below fills
            // the remaining 1000x240.
            area.Location = new Point(0, 0);
            view.Location = new Point(500, 0);
            zg.Location = new Point(0, 400);
            zg.Size = new Size(1000, 240);
            zg.GraphPane.AddCurve("profile", profile.list, Color.Red, ZedGraph.SymbolType.None);
            zg.AxisChange();
            // The handler is attached before startDrawWindow, so a window drawn right away already
            // updates the title.
            area.WindowCreated += delegate (FWindow w, EventArgs e) { form.Text = "window at " + w.position + " " + w.size; };
            area.startDrawWindow();
            form.Controls.AddRange(new Control[] { area, view, zg });
            Application.Run(form);
        }
    }
}
