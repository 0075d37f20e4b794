/*
 * Checks the graph controls by drawing them into an in-memory bitmap and counting pixels of one
 * colour. Mouse input is fed in the same way. Paint and Mouse call the controls' protected OnPaint
 * and OnMouse handlers through reflection, so no window handle or screen is needed. Line and
 * Window build the profile and the FWindow frames that both tests pass to setWndowsList, setSize
 * and setProfile before drawing.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Core.Algorythms;
using Core.io;
using Core.Profiles;
using Core.Structure;
using CoreGraphs;
using Xunit;

namespace Tests
{
    public class CoreTests
    {
        /// <summary>
        /// Builds one point per integer x from from to to inclusive. For example, Line(0.5f, 10, 0,
        /// 100) gives 101 points, running from (0, 10) to (100, 60).
        /// </summary>
        static Profile Line(float k, float b, int from, int to)
        {
            Profile p = new Profile();
            for (int x = from; x <= to; x++)
                p.AddPoint(new Point2D(x, k * x + b, 0));
            return p;
        }

        static FWindow Window(float x, float y, float w, float h, int code)
        {
            FWindow f = new FWindow();
            f.position = new PointF(x, y);
            f.size = new SizeF(w, h);
            f.functionCode = code;
            return f;
        }

        /// <summary>Рисует элемент в картинку и считает точки заданного цвета.</summary>
        static int Paint(Control c, Color color)
        {
            // The bitmap takes the control's current size, so the caller must set Size first. The
            // tests use 400 x 300, which means 120000 GetPixel calls per count.
            using (Bitmap b = new Bitmap(c.Width, c.Height))
            {
                using (Graphics g = Graphics.FromImage(b))
                {
                    // The white background keeps pixels that are not drawn from matching the
                    // colour being counted.
                    g.Clear(Color.White);
                    c.GetType().GetMethod("OnPaint", BindingFlags.NonPublic | BindingFlags.Instance)
                        .Invoke(c, new object[] { new PaintEventArgs(g, new Rectangle(0, 0, c.Width, c.Height)) });
                }
                int n = 0;
                for (int x = 0; x < b.Width; x++)
                    for (int y = 0; y < b.Height; y++)
                        if (b.GetPixel(x, y).ToArgb() == color.ToArgb()) n++;
                return n;
            }
        }

        static void Mouse(Control c, string what, int x, int y)
        {
            // The what argument must complete a protected handler name, such as Down, Move or Up.
            // The event is always a single left-button click with a wheel delta of 0.
            c.GetType().GetMethod("OnMouse" + what, BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(c, new object[] { new MouseEventArgs(MouseButtons.Left, 1, x, y, 0) });
        }

        [Fact]
        public void GraphAreaDrawsTheProfileAndAMouseDragMakesAWindow()
        {
            CC_GraphArea area = new CC_GraphArea();
            area.Size = new Size(400, 300);
            Profile p = Line(0.5f, 10, 0, 100);
            // The window must be set along with the size and the profile before the first paint,
            // in the same order the view test uses.
            area.setWndowsList(new List<FWindow> { Window(0, 60, 100, 60, 1) });
            area.setSize(p.getSizeX(), p.getSizeY(), 0);
            area.setProfile(p);
            Assert.True(Paint(area, Color.Blue) > 50);

            FWindow made = null;
            // The handler records the window that the drag produces, so the assertions below can
            // check that it exists and has a positive width and height.
            area.WindowCreated += (w, e) => made = w;
            area.startDrawWindow();
            // The drag goes from (100, 100) to (200, 150) in control pixels. Only startDrawWindow
            // arms the control to turn this down/move/up sequence into a new window.
            Mouse(area, "Down", 100, 100);
            Mouse(area, "Move", 200, 150);
            Mouse(area, "Up", 200, 150);
            Assert.NotNull(made);
            Assert.True(made.size.Width > 0 && made.size.Height > 0);

            area.upDigits();
            Assert.Equal("0.0000", area.digStr);

            // шаг колеса меньше 10 тоже меняет масштаб
            float zoom = area.zoomFactor;
            area.zoom(5);
            // A step of 5 must add exactly 0.5 to zoomFactor, checked to 3 decimal places.
            Assert.Equal(zoom + 0.5f, area.zoomFactor, 3);
        }

        [Fact]
        public void GraphViewDrawsTheProfileAndTheReferencePoints()
        {
            CC_GraphView view = new CC_GraphView();
            view.Size = new Size(400, 300);
            Profile p = Line(0.5f, 10, 0, 100);
            view.setWndowsList(new List<FWindow> { Window(0, 60, 100, 60, 1) });
            view.setSize(p.getSizeX(), p.getSizeY(), 0);
            view.setProfile(p);
            Assert.True(Paint(view, Color.Blue) > 50);
            // This colour marks the reference points. No pixel may have it before a replika is
            // set, so any count above zero afterwards comes from setReplika.
            Color marker = Color.FromArgb(230, 100, 100);
            Assert.Equal(0, Paint(view, marker));

            MasterReplika r = new MasterReplika();
            r.profileA = p;
            // The same name A appears in both points and realPoints, which gives the view a pair
            // to draw.
            r.points.Add(new RPoint { name = "A", point = new Point2D(20, 20, 0) });
            r.realPoints.Add(new RPoint { name = "A", point = new Point2D(20, 20, 0) });
            view.setReplika(r);
            Assert.True(Paint(view, marker) > 100);

            // тройное окно без второй точки потока: слои после него всё равно рисуются
            Profile arc = new Profile();
            for (int x = 0; x <= 100; x++)
                arc.AddPoint(new Point2D(x, 0.005f * (x - 50) * (x - 50) + 10, 0));
            view.setProfile(arc);
            // The two windows leave a gap between x = 40 and x = 60 where the arc has its minimum.
            view.setWndowsList(new List<FWindow> { Window(0, 60, 40, 60, 1), Window(60, 60, 100, 60, 1) });
            view.tripleDraw = true;
            Assert.True(Paint(view, marker) > 100);

            float zoom = view.zoomFactor;
            view.zoom(5);
            Assert.Equal(zoom + 0.5f, view.zoomFactor, 3);
        }
    }
}
