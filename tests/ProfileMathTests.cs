/*
 * Checks the profile arithmetic on small hand-built point sets whose results can be worked out by
 * hand. The cases are line fits and angles over a window, linear interpolation, mirroring,
 * smoothing, window and anchor extremes, the flow-point search, clearing, joining profiles and the
 * file round trip. Of and Window build the inputs, and each test reads back points, list or a
 * computed value. Profiles built with Of go through AddPoint, while a few tests add to points
 * directly to see how the methods treat points that bypassed it.
 */
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Linq;
using Core.Profiles;
using Core.Structure;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Правила профиля, на которые опираются окна измерений и виды.
    /// </summary>
    public class ProfileMathTests
    {
        /// <summary>
        /// Takes coordinates as x, y pairs with z fixed at 0; an odd count throws an
        /// IndexOutOfRangeException at xy[i + 1].
        /// </summary>
        static Profile Of(params float[] xy)
        {
            Profile p = new Profile();
            for (int i = 0; i < xy.Length; i += 2)
                p.AddPoint(new Point2D(xy[i], xy[i + 1], 0));
            return p;
        }

        /// <summary>
        /// Only position and size are set on the new window.
        /// </summary>
        static FWindow Window(float x, float y, float w, float h)
        {
            FWindow f = new FWindow();
            f.position = new PointF(x, y);
            f.size = new SizeF(w, h);
            return f;
        }

        [Fact]
        public void LineFitsAWindowCentredOnZero()
        {
            // All seven points lie on y = 2x + 1, so the fit gives k 2 and b 1, and the angle is
            // atan 2 in degrees, 63.4349.
            Profile p = Of(-3, -5, -2, -3, -1, -1, 0, 1, 1, 3, 2, 5, 3, 7);
            Line l = p.getLine(Window(-3, 10, 6, 20));
            Assert.Equal(2, l.k, 4);
            Assert.Equal(1, l.b, 4);
            Assert.Equal(63.4349, p.getAngle(Window(-3, 10, 6, 20)), 3);
            // The overload that takes a point list gives the same slope without a window.
            Line all = p.getLine(p.points);
            Assert.Equal(2, all.k, 4);
        }

        [Fact]
        public void InterpolationAtZeroInTheFirstSegmentAndBetweenPoints()
        {
            // The points lie on y = 2x + 8: x -1 gives 6, x 2.5 lies between 2 and 4 and gives 13,
            // and x 5, past the last point, gives negative infinity.
            Profile p = Of(-2, 4, 0, 8, 2, 12, 4, 16);
            Assert.Equal(8, p.getYValueForX(0), 3);
            Assert.Equal(6, p.getYValueForX(-1), 3);
            Assert.Equal(13, p.getYValueForX(2.5f), 3);
            Assert.Equal(float.NegativeInfinity, p.getYValueForX(5));
        }

        [Fact]
        public void InverseMirrorsAboutTheLargestX()
        {
            // Each x becomes the largest x minus x, here 2 - x, so -2..2 turns into 4..0 and stays
            // descending until SortByX; list follows the sort as well.
            Profile p = Of(-2, 0, -1, 0, 0, 0, 1, 0, 2, 0);
            p.inverse();
            Assert.Equal(new float[] { 4, 3, 2, 1, 0 }, p.points.Select(q => q.X));
            p.SortByX();
            Assert.Equal(new float[] { 0, 1, 2, 3, 4 }, p.points.Select(q => q.X));
            Assert.Equal(0, p.list[0].X);
        }

        [Fact]
        public void SmoothingKeepsEveryPointAndTheEnds()
        {
            Profile p = Of(0, 1, 1, 3, 2, 1, 3, 9, 4, 1, 5, 1, 6, 3);
            // The expected values work out as follows: both end pairs become the mean of their
            // original values, (1 + 3) / 2 = 2, and each inner y is the mean of four values from
            // two before to one after, e.g. (2 + 2 + 1 + 9) / 4 = 3.5, (2 + 3.5 + 9 + 1) / 4 =
            // 3.875, (3.5 + 3.875 + 1 + 2) / 4 = 2.59375.
            p.smooth(2);
            // сглаженные значения идут в следующие суммы; крайние блоки - по исходным
            Assert.Equal(new float[] { 2, 2, 3.5f, 3.875f, 2.59375f, 2, 2 }, p.points.Select(q => q.Y));

            // последний разрыв - перед последней точкой
            Profile parts = Of(0, 1, 0.1f, 3, 5, 7);
            // With a gap of 1 the three points stay in both points and list, with their y values
            // unchanged.
            parts.smoothparts(1);
            Assert.Equal(3, parts.points.Count);
            Assert.Equal(3, parts.list.Count);
            Assert.Equal(new float[] { 1, 3, 7 }, parts.points.Select(q => q.Y));
        }

        [Fact]
        public void WindowAndAnchorMeasuresUseOnlyTheirPoints()
        {
            Profile p = Of(0, 1, 1, 5, 2, 2, 3, 9, 4, 3);
            // The 1 at x 0 and the 5 at x 1 are outside the window, so the minimum is 2 and the
            // maximum 9.
            Assert.Equal(2, p.getMin(Window(1.5f, 10, 2, 10)));
            Assert.Equal(9, p.getMax(Window(1.5f, 10, 2, 10)));
            FAnchor a = new FAnchor();
            a.position = new PointF(1, 3);
            a.size = new SizeF(2.5f, 10);
            // The point at x 3 with y 9 is outside the anchor's range, so the highest point it
            // takes is (1, 5).
            Assert.Equal(new PointF(1, 5), p.getMaxPoint(a));
        }

        [Fact]
        public void FlowPointSkipsMarkersAndShortProfilesHaveNoDerivation()
        {
            // прямая y = 0, маркер с одной бесконечной координатой в x = 7, подъём с x = 8
            Profile p = new Profile();
            for (int x = 0; x <= 10; x++)
                p.AddPoint(new Point2D(x, x == 7 ? float.NegativeInfinity : x >= 8 ? 5 : 0, 0));
            Line flat = new Line();
            // Along the flat line the marker at x 7 is passed over and the first raised point, x
            // 8, is returned.
            Point2D flow = p.getSecondFlowPoints(flat, new List<Point2D> { new Point2D(2, 0, 0), new Point2D(1, 1, 0) }, Window(0, 10, 8, 20));
            Assert.Equal(8, flow.X);
            // слева: маркер сразу после дальней точки не возвращается
            Profile left = new Profile();
            for (int x = 0; x <= 10; x++)
                left.AddPoint(new Point2D(x, x == 1 ? float.NegativeInfinity : x < 4 ? 5 : 0, 0));
            // Here the result is x 3, the last raised point before the flat part, not the marker
            // at x 1.
            Assert.Equal(3, left.getSecondFlowPoints(flat, new List<Point2D> { new Point2D(2, 0, 0), new Point2D(3, 1, 0) }, Window(0, 10, 16, 20)).X);

            Profile shortOne = Of(0, 1, 1, 2, 2, 3, 3, 4, 4, 5, 5, 6, 6, 7, 7, 8, 8, 9, 9, 10);
            // Ten points are too few, so the derivation line stays empty.
            shortOne.secondDerivation();
            Assert.Empty(shortOne.derivationLine);
        }

        [Fact]
        public void ClearLeavesSharedExtremePointsAlone()
        {
            Profile a = Of(0, 1, 1, 7);
            Point2D top = a.maxPoint;
            Profile b = new Profile();
            // b gets the same Point2D object without going through AddPoint.
            b.points.Add(top);
            // Clearing a must not change the shared point, so both top and b still report y 7.
            a.Clear();
            Assert.Equal(7, top.Y);
            Assert.Equal(7, b.getMaxY());
        }

        [Fact]
        public void StickTakesTheHigherProfileAndAppendsTheRest()
        {
            Profile a = Of(0, 1, 1, 1, 2, 1);
            Profile b = new Profile();
            foreach (float x in new float[] { 2, 4, 3 })
                b.points.Add(new Point2D(x, 5, 0));
            // At the shared x 2 the higher y, 5 from b, wins, and b's other points follow in their
            // own order, 4 then 3, without sorting.
            a.Stick(b);
            Assert.Equal(new float[] { 1, 1, 5, 5, 5 }, a.points.Select(q => q.Y));
            Assert.Equal(new float[] { 0, 1, 2, 4, 3 }, a.points.Select(q => q.X));
        }

        [Fact]
        public void SaveAndLoadRoundTripTheProfileFileWithItsStatistics()
        {
            string file = Path.Combine(Path.GetTempPath(), "round.profile");
            // The file goes to the system temp folder and is overwritten on each run.
            Of(0, 1.5f, 1, -2f, 2, 4f, 3, 0.5f).Save(file);

            Profile back = new Profile();
            back.Load(file);

            Assert.Equal(4, back.points.Count);
            Assert.Equal(4, back.list.Count);
            Assert.Equal(-2f, back.points[1].Y);
            // The statistics come back with the points: average (1.5 - 2 + 4 + 0.5) / 4 = 1, x
            // size 3 - 0 = 3, y size 4 - (-2) = 6.
            Assert.Equal(-2f, back.getMinY());
            Assert.Equal(4f, back.getMaxY());
            Assert.Equal(1f, back.getAverage());
            Assert.Equal(3f, back.getSizeX());
            Assert.Equal(6f, back.getSizeY());
        }
    }
}
