/*
 * Holds a two-dimensional point series whose Point2D objects are held by reference, so several
 * profiles can share the same point objects. Points are mirrored into a ZedGraph PointPairList,
 * and running lowest and highest points are tracked. AddPoint, AddPointRange and InsertPoint keep
 * that list and the extremes in step and raise profileUpdated. The file loaders fill the same
 * fields from tab-separated text or from raw float-pair binaries. The remaining methods take
 * straight lines, circles, difference curves, peaks and sub-ranges from the points. Most of them
 * skip or remove points whose X or Y is negative infinity, which act as gaps. Several of them sort
 * or prune the point list in place, so a later call sees the changed list.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using System.Globalization;
using ZedGraph;
using Line = Core.Structure.Line;
using Core.Structure;

namespace Core.Profiles
{
    public class Profile
    {
        #region Поля
        /// <summary>
        /// Point count at which AddPoint and AddPointRange start dropping the oldest point as each
        /// new one arrives. The default uint.MaxValue makes that unreachable. The loaders overwrite
        /// it with a count of the lines or pairs they read.
        /// </summary>
        public uint capacity = uint.MaxValue;
        public string error = "No error";
        public string interpolationType = "Linear";
        public string profileType = "Points";
        /// <summary>
        /// The extremes start as sentinels that the first added point beats on Y. After adds,
        /// minPoint and maxPoint refer to the data point objects themselves, not to copies.
        /// </summary>
        public Point2D minPoint = new Point2D(0, float.MaxValue, 0);
        public Point2D maxPoint = new Point2D(0, float.MinValue, 0);
        /// <summary>
        /// Parallel plotting copy of points. AddPoint, AddPointRange, InsertPoint, setCapacity and
        /// the loaders update it alongside points, while in-place edits such as Sort, shrink, move
        /// or removeZone leave it as it was until SortByX or invertZ rebuilds it.
        /// </summary>
        public PointPairList list = new PointPairList();
        public bool cyclic;
        /// <summary>
        /// Public list that some methods replace wholesale, as getLine and createLineBendA do on a
        /// temporary Profile. Those temporaries then prune or read the caller's list object
        /// directly.
        /// </summary>
        public List<Point2D> points;
        /// <summary>
        /// Output slot for secondDerivation, derivation and checkMaxMin. Each of them replaces it
        /// with a new Line2DP, and twinPeaks filters it in place.
        /// </summary>
        public Line2DP derivationLine;
        /// <summary>
        /// Filled by getPointsOfWeld2 on the profile it returns, as a step-sum of the points'
        /// heights above the given line.
        /// </summary>
        public float fs;
        /// <summary>
        /// Index of the first point that SaveSpecial has not yet appended to its file. PrepareSave
        /// resets it to 0.
        /// </summary>
        private int specSavePos;
        #endregion

        #region Новые поля
        public EventArgs e;
        public delegate void ProfileUpdated(EventArgs e);
        /// <summary>
        /// Raised with a fresh EventArgs after each AddPoint, AddPointRange and InsertPoint call,
        /// and only when a handler is attached.
        /// </summary>
        public event ProfileUpdated profileUpdated;
        #endregion

        #region Конструктор
        /// <summary>
        /// Starts empty and unselected. Capacity keeps its unlimited default, so points are never
        /// trimmed until a capacity is set.
        /// </summary>
        public Profile()
        {
            this.points = new List<Point2D>();
            this.isSelected = false;
        }

        #endregion

        #region Массивы

        /// <summary>
        /// Merges another profile into this one. Each own point's Y is raised to p's interpolated
        /// height where that is higher. Because getYValueForX returns negative infinity outside p's
        /// X range, points there keep their Y. For example, an own point (5, 2) against p giving 3
        /// at X=5 becomes (5, 3). Points of p lying outside this profile's X span are then appended
        /// as the same objects. The list and the extremes are not updated here.
        /// </summary>
        public void Stick(Profile p)
        {
            foreach (Point2D point in points)
                point.Y = Math.Max(point.Y, p.getYValueForX(point.X));

            // Only Y changed in the loop above, so this range is still the profile's original X
            // span. p's points inside that span are never copied.
            float minX = this.getMinX(), maxX = this.getMaxX();
            if (p.getMaxX() > maxX || p.getMinX() < minX)
                foreach (Point2D point in p.points)
                {
                    if (point.X < minX || point.X > maxX)
                        points.Add(point);
                }
        }

        /// <summary>
        /// Returns a new profile with the points whose |X| is below 20, added through AddPoint so
        /// that its plot list and extremes are built. The point objects are shared with this
        /// profile.
        /// </summary>
        public Profile getCenterProfile()
        {
            Profile result = new Profile();
            foreach (Point2D point in this.points)
            {
                if (Math.Abs(point.X) < 20)
                    result.AddPoint(point);
            }
            return result;
        }

        /// <summary>
        /// Converts each point in place to polar form. X becomes the radius and Y the angle in
        /// degrees in [0, 360). Trace: (-1, 1) gives atan(-1) = -45, and adding 180 gives 135. (1,
        /// -1) gives -45 + 360 = 315. (0, 0) gives radius 0 and angle 0.
        /// </summary>
        public void Evklid2Polar()
        {
            float r;
            float fi;
            foreach (Point2D point in this.points)
            {
                // The squares are taken in double before the square root, then narrowed back to
                // float.
                r = (float)Math.Sqrt((double)point.X * point.X + (double)point.Y * point.Y);
                fi = 0;
                if (point.X == 0)
                {
                    if (point.Y > 0)
                        fi = 90;
                    else if (point.Y < 0)
                        fi = 270;
                }
                else if (point.X < 0)
                    fi = (float)Math.Atan(point.Y / point.X) * 180 / (float)Math.PI + 180;
                else if (point.X > 0)
                {
                    // In the right half-plane a negative angle from atan is lifted by 360, so
                    // every angle lands in [0, 360).
                    if (point.Y >= 0)
                        fi = (float)Math.Atan(point.Y / point.X) * 180 / (float)Math.PI;
                    else if (point.Y < 0)
                        fi = (float)Math.Atan(point.Y / point.X) * 180 / (float)Math.PI + 360;
                }

                // Both outputs are computed from the old X and Y before either is overwritten.
                // Writing X first would corrupt the angle.
                point.X = r;
                point.Y = fi;
            }
        }

        /// <summary>
        /// Inverse of Evklid2Polar. X is read as a radius and Y as an angle in degrees. Trace: (2,
        /// 90) gives roughly (0, 2). Because PI is narrowed to float first, the cosine leaves a
        /// tiny non-zero X instead of exactly 0.
        /// </summary>
        public void Polar2Evklid()
        {
            float x;
            float y;
            foreach (Point2D point in this.points)
            {
                x = (float)(point.X * Math.Cos(point.Y * (double)(float)Math.PI / 180));
                y = (float)(point.X * Math.Sin(point.Y * (double)(float)Math.PI / 180));
                point.X = x;
                point.Y = y;
            }
        }

        public bool isSelected
        {
            get;
            set;
        }

        public void setCyclic()
        {
            this.cyclic = !this.cyclic;
        }

        /// <summary>
        /// Mirrors X about the current maximum, so X becomes maxX - X. For X in [2, 10] the result
        /// lies in [0, 8], with the point order in the list unchanged but reversed along the axis.
        /// The list and the extremes are not refreshed.
        /// </summary>
        public void inverse()
        {
            float maxX = this.getMaxX();
            for (int i = 0; i < points.Count; i++)
            {
                points[i].X = maxX - points[i].X;
            }
        }

        /// <summary>
        /// Rotates every point about the origin by angle degrees through a polar round trip, adding
        /// angle to the polar Y. The round trip narrows values to float twice, so rotating by 0 can
        /// still shift coordinates slightly.
        /// </summary>
        public void Rotate(float angle)
        {
            this.Evklid2Polar();
            foreach (Point2D point in this.points)
            {
                point.Y += angle;
            }
            this.Polar2Evklid();
        }

        /// <summary>
        /// Sorts this profile's own list in place, then takes the first point with the highest Y.
        /// From that index it looks for the nearest point on each side lying within 0.05 of line l.
        /// The result holds the points from that left point up to, but not including, the right
        /// one. If no point qualifies on the right, endIndex stays 0 and the result is empty.
        /// </summary>
        public Profile getPointsOfWeld(Line l)
        {
            Profile result = new Profile();
            this.points.Sort();
            float maxY = float.NegativeInfinity;
            int maxIndex = 0;
            for (int i = 0; i < this.points.Count; i++)
            {
                if (points[i].Y > maxY)
                {
                    maxY = points[i].Y;
                    maxIndex = i;
                }
            }

            int endIndex = 0;
            // The scan starts at the peak itself, so a peak lying on the line gives endIndex equal
            // to maxIndex.
            for (int i = maxIndex; i < this.points.Count; i++)
            {
                if (this.getDistance(l, points[i]) < 0.05f)
                {
                    endIndex = i;
                    break;
                }
            }

            int startIndex = 0;
            // The loop stops before index 0, so the first point is never tested. Not finding a
            // point also leaves startIndex at 0, so both cases look the same.
            for (int i = maxIndex; i > 0; i--)
            {
                if (this.getDistance(l, points[i]) < 0.05f)
                {
                    startIndex = i;
                    break;
                }
            }

            // End-exclusive: the matched right point itself is not added.
            for (int i = startIndex; i < endIndex; i++)
                result.AddPoint(points[i]);

            return result;
        }

        /// <summary>
        /// Keeps the sorted points that lie more than 1 from line l and strictly above it, meaning
        /// Y &gt; k·X + b. It then records in fs a step-sum of their heights above the line.
        /// </summary>
        public Profile getPointsOfWeld2(Line l)
        {
            Profile result = new Profile();
            this.points.Sort();
            for (int i = 0; i < this.points.Count; i++)
            {
                if (this.getDistance(l, points[i]) > 1 && points[i].Y > l.k * points[i].X + l.b)
                    result.AddPoint(points[i]);
            }

            result.fs = 0;
            for (int i = 0; i < result.points.Count - 1; i++)
            {
                // A step is counted only when the next point is at most 0.5 further in X, so the
                // empty span between separate runs adds nothing. Trace with line y = 1 and kept
                // points (0, 3) and (0.5, 3): fs = 0.5 · (3 - 1) = 1.
                if (!(result.points[i + 1].X - result.points[i].X > 0.5))
                    result.fs += Math.Abs((result.points[i + 1].X - result.points[i].X) * (result.points[i + 1].Y - (l.k * result.points[i].X + l.b)));
            }
            return result;
        }

        /// <summary>
        /// Removes gap points from this profile in place, then fits one line through its first 30
        /// and last 29 points. In a list shorter than 59 points some indices qualify for both ends
        /// and enter the fit twice. Below 30 points, every point enters twice.
        /// </summary>
        public Line getCornerLine()
        {
            List<Point2D> pnts = new List<Point2D>();
            this.shrink();
            // The index test relies on the list's current order. No sort happens here.
            for (int i = 0; i < this.points.Count; i++)
            {
                if (i < 30)
                    pnts.Add(points[i]);
                if (this.points.Count - i < 30)
                    pnts.Add(points[i]);
            }
            return this.getLine(pnts);
        }

        /// <summary>
        /// Takes up to 40 finite points from each end of the list and fits line l through both
        /// groups together. It then fits a second line through all points lying more than 0.5 from
        /// l. The returned Segment carries that second line's k and b, the smallest-X and largest-X
        /// points of those off-line points, and l as lineFlow.
        /// </summary>
        public Segment getLineProfileSegment()
        {
            Segment result = null;

            Profile tempPr1 = new Profile();
            int amount = 0;
            for (int i = 0; i < this.points.Count; i++)
            {
                if (!float.IsInfinity(points[i].X) && !float.IsInfinity(points[i].Y))
                {
                    tempPr1.points.Add(points[i]);
                    amount++;
                }
                if (amount == 40)
                    break;

            }
            Profile tempPr2 = new Profile();
            amount = 0;
            // The backward scan stops before index 0, so the first point can only enter tempPr2 if
            // it is reached from the front.
            for (int i = this.points.Count - 1; i > 0; i--)
            {
                if (!float.IsInfinity(points[i].X) && !float.IsInfinity(points[i].Y))
                {
                    tempPr2.points.Add(points[i]);
                    amount++;
                }
                if (amount == 40)
                    break;
            }
            Line lIn = tempPr1.getLine(tempPr1.points);
            Line lOut = tempPr2.getLine(tempPr2.points);
            #region Трубы
            Profile pSum = new Profile();
            foreach (Point2D point in tempPr1.points)
                pSum.points.Add(point);

            foreach (Point2D point in tempPr2.points)
                pSum.points.Add(point);

            Line l = pSum.getLine(pSum.points);
            #endregion
            // getLine gives its temporary profile this very list, so its shrink call removes this
            // profile's gap points in place as a side effect.
            Line l1 = this.getLine(this.points);
            Profile tempPr = new Profile();
            // Points near the fitted end line are dropped, leaving the part of the profile that
            // departs from it for the second fit.
            foreach (Point2D point in this.points)
            {
                if (this.getDistance(l, point) > 0.5f)
                    tempPr.points.Add(point);
            }
            Line l2 = tempPr.getLine(tempPr.points);

            result = new Segment();
            result.k = l2.k;
            result.b = l2.b;
            // With no point more than 0.5 from l, tempPr is empty and both ends come back null.
            result.startP = tempPr.getStartPoint();
            result.endP = tempPr.getEndPoint();
            if (l != null)
            {
                result.lineFlow = l;
            }
            else result.lineFlow = null;

            return result;
        }

        public string name
        {
            get;
            set;
        }
        #endregion

        #region Работа с точками

        /// <summary>
        /// Averages a set of profiles onto the X positions of pr[0]. Each pr[0] point is folded
        /// with each later profile in turn as (y + yj) / 2, so later profiles weigh more. Trace
        /// with heights 0, 4 and 8: (0 + 4) / 2 = 2, then (2 + 8) / 2 = 5, not the mean of 4.
        /// pr[0]'s points are changed in place and then shared into this profile.
        /// </summary>
        public void LoadAverage(List<Profile> pr)
        {
            if (pr.Count < 1)
                return;

            for (int i = 0; i < pr[0].points.Count; i++)
            {
                // Where pr[0]'s X lies outside another profile's range, that profile returns
                // negative infinity and the averaged Y becomes negative infinity.
                for (int j = 1; j < pr.Count; j++)
                    pr[0].points[i].Y = (pr[0].points[i].Y + pr[j].getYValueForX(pr[0].points[i].X)) / 2;
            }
            // Only points is replaced. The plot list and the extremes keep their old contents.
            this.points.Clear();
            for (int i = 0; i < pr[0].points.Count; i++)
                this.points.Add(pr[0].points[i]);
        }

        #region Контекстное

        /// <summary>
        /// Removes each point whose Y is at most about 1e-4, negative values included. Null entries
        /// are skipped but left in place.
        /// </summary>
        public void removeNulls()
        {
            // Decrementing i after RemoveAt makes the next pass re-test the element that slid into
            // the freed index.
            for (int i = 0; i < points.Count; i++)
                if (points[i] != null && points[i].Y <= 1.01e-4f)
                {
                    points.RemoveAt(i);
                    i--;
                }
        }

        /// <summary>
        /// Sorts with Point2D's own ordering and rebuilds the plot list from scratch, so the plot
        /// matches the new order.
        /// </summary>
        public void SortByX()
        {
            points.Sort();
            list.Clear();
            foreach (Point2D p in points)
                list.Add(p.X, p.Y);
        }

        /// <summary>
        /// Samples the interpolated height from minxM in steps of stepX while the position stays
        /// below minxM + sizeM. Each sample becomes a Vertex3D with the height in its third
        /// coordinate. Trace with minxM = 0, sizeM = 1 and stepX = 0.25: X values 0, 0.25, 0.5 and
        /// 0.75 are produced.
        /// </summary>
        public ArrayList getYLineForX(float minxM, float sizeM, float stepX)
        {
            ArrayList result = new ArrayList();
            // The position accumulates in float, so with steps such as 0.1 the sample count can
            // differ by one from sizeM / stepX.
            for (float i = minxM; i < minxM + sizeM; i += stepX)
            {
                float y = this.getYValueForX(i);
                if (float.IsNaN(y))
                    y = 0;
                Vertex3D v = new Vertex3D(i, 0, y);
                // Inserting at index 0 leaves the result in descending X order, last sample first.
                result.Insert(0, v);
            }
            return result;
        }

        /// <summary>
        /// Попыт определить сварной шов по длине.
        /// </summary>
        /// <returns></returns>
        public float getWPosition()
        {
            // Returns the X of the first highest point, or 0 when that peak rises less than 3
            // above the mean of the finite heights or lies within 3 of either X end. A genuine
            // peak at X = 0 therefore cannot be told apart from no peak.
            float maxY = float.MinValue;
            float averageY = 0;
            float resultX = float.MinValue;
            int countY = 0;
            foreach (Point2D point in this.points)
            {
                if (!float.IsInfinity(point.Y) && !float.IsNaN(point.Y))
                {
                    averageY += point.Y;
                    countY++;
                }
                if (point.Y > maxY)
                {
                    maxY = point.Y;
                    resultX = point.X;
                }
            }
            // With no finite heights the mean is 0/0, which is NaN. All the comparisons below are
            // then false, and the method returns the X of the highest point.
            averageY /= countY;
            if (Math.Abs(averageY - maxY) < 3)
                return 0;
            if (Math.Abs(this.getMaxX() - resultX) < 3)
                return 0;
            if (Math.Abs(this.getMinX() - resultX) < 3)
                return 0;
            return resultX;
        }

        /// <summary>
        /// Removes gap points in place, then reports whether any neighbouring pair from the first
        /// fifth onward differs by more than 5 in X. Trace: 10 points start the scan at index 2.
        /// The test assumes the list is already ordered by X, since nothing sorts it here. An empty
        /// profile gives false.
        /// </summary>
        public bool isHole()
        {
            this.shrink();
            for (int i = (int)(points.Count / 5.0f); i < -1 + points.Count; i++)
            {
                if (points[i + 1].X - points[i].X > 5)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Mean Y over points whose Y is neither infinite nor NaN. With no such point the result is
        /// 0/0, which is NaN.
        /// </summary>
        public float getAverage()
        {
            float result = 0;
            int count = 0;
            foreach (Point2D point in this.points)
            {
                if (!float.IsInfinity(point.Y) && !float.IsNaN(point.Y))
                {
                    result += point.Y;
                    count++;
                }
            }

            return result / count;
        }

        /// <summary>
        /// Высота для заданного координата по Х.
        /// </summary>
        /// <param name="xVal"></param>
        /// <returns></returns>
        public float getYValueForX(float xVal)
        {
            // getMaxX returns 0 on an empty profile, so there any positive xVal gives negative
            // infinity. Negative infinity also marks any xVal outside the X span.
            if (this.getMaxX() < xVal)

                return float.NegativeInfinity;
            if (this.getMinX() > xVal)
                return float.NegativeInfinity;
            float result = 0;

            try
            {
                float x1 = -0;
                float x2 = -0;
                float y1 = -0;
                float y2 = -0;
                float mindeltaXs = (float)989899;

                int ix = 0;
                try
                {
                    for (int i = 0; i < points.Count; i++)
                    {
                        // Points at exactly (0, 0) are treated as empty slots and never chosen as
                        // the nearest.
                        if (points[i].X != 0 || points[i].Y != 0)
                        {
                            float y;
                            y = xVal - points[i].X;
                            if (y < 0)
                                y *= -1;
                            // Keeps the signed offset of the nearest point, with the earliest
                            // point winning a tie. A positive offset means the nearest point lies
                            // left of xVal, so it pairs with the next point. Otherwise it pairs
                            // with the previous point. This pairing assumes the list is in
                            // ascending X order.
                            if (Math.Abs(mindeltaXs) > y)
                            {
                                mindeltaXs = xVal - points[i].X;
                                ix = i;
                            }
                        }
                    }
                }
                catch (Exception)
                {
                }

                // No usable point was found, so the method returns 0.
                if (ix == 0 && mindeltaXs == (float)989899)
                    return result;
                // Index 1023, the last slot of a 1024-point scan, returns the stored Y without
                // interpolation.
                if (ix == 1023)
                {
                    return points[ix].Y;
                }
                else
                {
                    // Trace with (1, 10) and (2, 20) at xVal = 1.5: both offsets have size 0.5, so
                    // index 0 stays. Its offset of +0.5 pairs it with index 1, giving 10 + 0.5 / 1
                    // · 10 = 15.
                    if (mindeltaXs > 0)
                    {
                        x1 = points[ix].X;
                        y1 = points[ix].Y;
                        if (ix + 1 >= points.Count)
                        {
                            x2 = points[ix].X;
                            y2 = points[ix].Y;
                        }
                        else
                        {
                            x2 = points[ix + 1].X;
                            y2 = points[ix + 1].Y;
                        }
                    }

                    // An offset of exactly 0, a direct hit, also takes this branch, pairing the
                    // hit point with its predecessor.
                    if (mindeltaXs <= 0)
                    {
                        if (ix - 1 >= 0)
                        {
                            x1 = points[ix - 1].X;
                            y1 = points[ix - 1].Y;
                        }
                        else
                        {
                            x1 = points[ix].X;
                            y1 = points[ix].Y;
                        }

                        x2 = points[ix].X;
                        y2 = points[ix].Y;
                    }

                    if (x1 == 0 && y1 == 0)
                    {

                        // A (0,0) end is replaced by the closest point toward index 0 with
                        // non-zero X.
                        for (int i = ix; i >= 0; i--)
                        {
                            if (i < points.Count)
                                try
                                {
                                    if (points[i].X != 0)
                                    {
                                        x1 = points[i].X;
                                        y1 = points[i].Y;
                                        break;
                                    }
                                }
                                catch (Exception)
                                {
                                }

                        }

                        if (x1 == 0 && y1 == 0)
                            return -0;
                    }

                    // Looks forward from ix, but not past index 1023, for a point with non-zero X
                    // to use as the right end. If none is found the result is -0.
                    if (x2 == 0 && y2 == 0)
                    {
                        try
                        {
                            for (int i = ix; i < 1024; i++)
                            {
                                if (i < points.Count)
                                {
                                    if (points[i].X != 0)
                                    {
                                        x2 = points[i].X;
                                        y2 = points[i].Y;
                                        break;
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                        }

                        if (x2 == 0 && y2 == 0)
                            return -0;
                    }

                    // Equal heights return y1 directly and skip the division.
                    if (Math.Abs(y2 - y1) < 0.000001f)
                        return y1;

                    // This also catches coincident ends, such as the last point paired with
                    // itself. The two heights are then averaged instead of dividing by zero.
                    if (x2 - x1 < 0.000001f)
                        return (y2 + y1) / (float)(2.0);

                    // Straight-line interpolation between the two chosen points.
                    result = (xVal - x1) / (x2 - x1) * (y2 - y1) + y1;
                }

            }
            catch (Exception) { }

            return result;
        }

        /// <summary>
        /// Задает внутренний буфер в точках.
        /// </summary>
        /// <param name="cap"></param>
        public void setCapacity(uint cap)
        {
            // Trims from the front, the oldest points first, until the count fits. Raising the
            // capacity removes nothing.
            this.capacity = cap;

            lock (points)
            {
                // Each removal from points is matched by one from the plot list, so the two stay
                // parallel when they were parallel before.
                while (this.points.Count > cap)
                {
                    this.points.RemoveAt(0);
                    this.list.RemoveAt(0);
                }
                // экстремумы ищутся заново среди оставшихся точек, как в invertZ()
                this.maxPoint = new Point2D(0, float.MinValue, 0);
                this.minPoint = new Point2D(0, float.MaxValue, 0);
                foreach (Point2D p in this.points)
                {
                    if (p.Y > this.maxPoint.Y) this.maxPoint = p;
                    if (p.Y < this.minPoint.Y) this.minPoint = p;
                }
            }
        }

        /// <summary>
        /// Добавляет точку.
        /// </summary>
        /// <param name="cnt"></param>
        /// <param name="values"></param>
        /// <param name="mul"></param>
        /// <param name="div"></param>
        public void AddPointRange(uint cnt, RF60x_STREAM_VALUE[] values, float mul, float div)
        {
            // Appends one point whose Y is the mean of the first cnt raw measurements, each scaled
            // by mul / div. Trace with cnt = 2, raw values 100 and 200, mul = 10 and div = 4: 250
            // and 500 give a mean Y of 375. With cnt = 0 the mean is 0/0, which is NaN.
            bool ind = true;

            float ym = 0;
            for (int sh = 0; sh < cnt; sh++)
                ym += (float)values[sh].wMeasure * mul / div;

            ym = ym / cnt;

            Point2D p;
            // X continues from the last point plus 1 once there are at least two points. For a
            // list of 0 or 1 points X is the count, so the second point always lands at X = 1
            // whatever the first point's X.
            if (this.points.Count > 1)
                p = new Point2D(this.points[this.points.Count - 1].X + 1, ym, 0);
            else
                p = new Point2D(this.points.Count, ym, 0);

            // Once the count has reached capacity, each new point is added and then the oldest
            // point is dropped. The ZedGraph list is trimmed in step, so it stays
            // parallel with points.
            if (this.points.Count >= this.capacity && this.points.Count > 0)
            {
                p.X = this.points[this.points.Count - 1].X + 1;
                this.points.Add(p);
                this.list.Add(p.X, p.Y);

                if (p.Y > this.maxPoint.Y) this.maxPoint = p;
                if (p.Y < this.minPoint.Y) this.minPoint = p;

                ind = true;
                // When the oldest point carries the current maximum or minimum height, that point
                // is removed and the extreme is recomputed from the remaining points. The
                // recomputed value is written into the Y of the object maxPoint or minPoint refers
                // to.
                if (this.points[0].Y == this.maxPoint.Y)
                {
                    this.points.RemoveAt(0);
                    this.list.RemoveAt(0);
                    this.maxPoint.Y = getMaxY();
                    ind = false;
                }
                else if (this.points[0].Y == this.minPoint.Y)
                {
                    this.points.RemoveAt(0);
                    this.list.RemoveAt(0);
                    this.minPoint.Y = getMinY();
                    ind = false;
                }

                // ind is cleared in the branches above, so exactly one old point is dropped per
                // call in every case.
                if (ind)
                {
                    this.points.RemoveAt(0);
                    this.list.RemoveAt(0);
                }
            }
            else
            {
                this.points.Add(p);
                if (p.Y < this.minPoint.Y) this.minPoint = p;
                if (p.Y > this.maxPoint.Y) this.maxPoint = p;
                this.list.Add(p.X, p.Y);
            }

            // The event fires after the point has been stored in both points and the plot list.
            if (profileUpdated != null)
                profileUpdated(new EventArgs());
        }

        /// <summary>
        /// След точка после указанной координаты.
        /// </summary>
        /// <param name="fw"></param>
        /// <returns></returns>
        public Point2D NextPoint(float fw)
        {
            // Returns the point with the smallest X strictly greater than fw, so a point exactly
            // at fw is skipped. With none found, a new (0, 0, 0) point is returned rather than
            // null.
            float dist = Single.MaxValue;
            Point2D p = new Point2D(0, 0, 0);
            foreach (Point2D p1 in this.points)
            {
                if (p1.X - fw < dist && p1.X - fw > 0)
                {
                    dist = p1.X - fw;
                    p = p1;
                }
            }

            return p;
        }

        /// <summary>
        /// Предыдущая точка до указанной координаты.
        /// </summary>
        /// <param name="fw"></param>
        /// <returns></returns>
        public Point2D PreviousPoint(float fw)
        {
            // Mirror of NextPoint: the point with the largest X strictly below fw, or a new (0, 0,
            // 0) point when none exists.
            float dist = Single.MaxValue;
            Point2D p = new Point2D(0, 0, 0);
            foreach (Point2D p1 in this.points)
            {
                if (fw - p1.X < dist && fw - p1.X > 0)
                {
                    dist = fw - p1.X;
                    p = p1;
                }
            }

            return p;
        }

        /// <summary>
        /// Measures the X gap between the nearest point strictly left of fw and the nearest point
        /// strictly right of it. Trace with points at X 1, 2 and 3 and fw = 2: the result is 3 - 1
        /// = 2. A missing side counts as X = 0.
        /// </summary>
        public float getPointerSizePoints(float fw)
        {
            float dist1 = Single.MaxValue;
            float dist2 = Single.MaxValue;
            Point2D p1 = new Point2D(0, 0, 0);
            Point2D p2 = new Point2D(0, 0, 0);
            foreach (Point2D p in this.points)
            {
                if (fw - p.X < dist1 && fw - p.X > 0)
                {
                    dist1 = fw - p.X;
                    p1 = p;
                }
            }
            foreach (Point2D p in this.points)
            {
                if (p.X - fw < dist2 && p.X - fw > 0)
                {
                    dist2 = p.X - fw;
                    p2 = p;
                }
            }
            return p2.X - p1.X;
        }

        /// <summary>
        /// Добовляет точку в начало.
        /// </summary>
        /// <param name="p"></param>
        public void InsertPoint(Point2D p)
        {
            // Prepends without any capacity check. The plot list gets the same value at index 0,
            // which keeps the two lists parallel.
            this.points.Insert(0, p);
            if (p.Y < this.minPoint.Y) this.minPoint = p;
            if (p.Y > this.maxPoint.Y) this.maxPoint = p;
            this.list.Insert(0, p.X, p.Y);
            if (profileUpdated != null)
                profileUpdated(new EventArgs());
        }
        #endregion

        /// <summary>
        /// Добавляет точку и координаты нормируются по емкости профиля.
        /// </summary>
        /// <param name="p"></param>
        public void AddPoint(Point2D p)
        {
            // Below capacity the point is stored as given. Once the count has reached capacity,
            // the caller's own point object has its X overwritten to the last X plus 1 before it
            // is stored. One oldest point is then dropped, as in AddPointRange.
            bool ind = true;
            if (this.points.Count >= this.capacity && this.points.Count > 0)
            {
                p.X = this.points[this.points.Count - 1].X + 1;
                this.points.Add(p);
                this.list.Add(p.X, p.Y);

                if (p.Y > this.maxPoint.Y) this.maxPoint = p;
                if (p.Y < this.minPoint.Y) this.minPoint = p;

                ind = true;
                // When the oldest point holds an extreme height, the remaining points are
                // rescanned and the result is written into the Y of the current extreme object.
                if (this.points[0].Y == this.maxPoint.Y)
                {
                    this.points.RemoveAt(0);
                    this.list.RemoveAt(0);
                    this.maxPoint.Y = getMaxY();
                    ind = false;
                }
                else if (this.points[0].Y == this.minPoint.Y)
                {
                    this.points.RemoveAt(0);
                    this.list.RemoveAt(0);
                    this.minPoint.Y = getMinY();
                    ind = false;
                }

                if (ind)
                {
                    this.points.RemoveAt(0);
                    this.list.RemoveAt(0);
                }
            }
            else
            {
                this.points.Add(p);
                if (p.Y < this.minPoint.Y) this.minPoint = p;
                if (p.Y > this.maxPoint.Y) this.maxPoint = p;
                this.list.Add(p.X, p.Y);
            }

            if (profileUpdated != null)
                profileUpdated(new EventArgs());
        }

        #endregion

        #region Работа с файлами

        /// <summary>
        /// Reads one sample per line from a tab-separated file, keeping only the text after the
        /// first tab as Y. X is the line index, and capacity is reused as the counter. Commas become
        /// dots before parsing with the invariant culture, so either decimal separator reads. A
        /// line that cannot be parsed throws out of the method.
        /// </summary>
        public void LoadTxt(string file)
        {
            if (File.Exists(file))
            {
                List<string> strings = new List<string>();
                string temp;
                // Открывается файл.
                try
                {
                    // Read errors are swallowed, so parsing goes on with whatever lines were read
                    // before the failure.
                    using (StreamReader objReader = new StreamReader(file))
                    {
                        while ((temp = objReader.ReadLine()) != null)
                        {
                            strings.Add(temp);
                        }
                    }
                }
                catch (Exception e)
                {

                }
                // Because capacity is raised just before each AddPoint, the count stays below
                // capacity on a fresh profile and nothing is trimmed. At the end capacity equals
                // the number of lines. Existing points are not cleared, so a profile that already
                // holds points can still trigger trimming.
                capacity = 0;
                string line;
                float ypos;
                foreach (string s in strings)
                {
                    line = s.Replace(",", ".");
                    // A line with no tab has IndexOf equal to -1, so the whole line is parsed as
                    // Y.
                    ypos = float.Parse(line.Substring(line.IndexOf('\t') + 1, line.Length - line.IndexOf('\t') - 1), CultureInfo.InvariantCulture);
                    capacity++;
                    // Trace: the third line read gives X = 2.
                    this.AddPoint(new Point2D((float)capacity - 1, ypos, 0));
                }
            }
        }

        /// <summary>
        /// Same reading as LoadTxt, but X is the line index times mul2 and Y is the parsed value
        /// times mul divided by 16384. Trace: line "0\t8192" at index 3 with mul = 2 and mul2 = 0.5
        /// gives (1.5, 1). An unparsable line throws out of the method.
        /// </summary>
        public void LoadTxt2(string file, float mul, float mul2)
        {
            if (File.Exists(file))
            {
                List<string> strings = new List<string>();
                string temp;
                // Открывается файл.
                try
                {
                    using (StreamReader objReader = new StreamReader(file))
                    {
                        while ((temp = objReader.ReadLine()) != null)
                        {
                            strings.Add(temp);
                        }
                    }
                }
                catch (Exception e)
                {

                }
                capacity = 0;
                string line;
                float ypos;
                foreach (string s in strings)
                {
                    line = s.Replace(",", ".");
                    ypos = float.Parse(line.Substring(line.IndexOf('\t') + 1, line.Length - line.IndexOf('\t') - 1), CultureInfo.InvariantCulture);
                    capacity++;
                    // capacity - 1 is the zero-based line index at this point in the loop.
                    this.AddPoint(new Point2D(((float)capacity - 1) * mul2, ypos * mul / 16384, 0));
                }
            }
        }

        /// <summary>
        /// Clears the profile and reads the file as back-to-back float pairs (X, Y), the layout
        /// that SaveSpecial and Save write. The point objects are created here, so the extremes
        /// stay the fresh objects from Clear, with only their Y values updated.
        /// </summary>
        public void LoadSpecial(string strFname)
        {
            if (!File.Exists(strFname))
                return;
            // Clear swaps in new extreme objects first, so setting their Y below cannot change any
            // data point.
            this.Clear();
            BinaryReader br = new BinaryReader(File.Open(strFname, FileMode.Open));
            try
            {
                float x = 0.0f;
                float y = 0.0f;
                this.capacity = 0;
                this.maxPoint.Y = float.MinValue;
                this.minPoint.Y = float.MaxValue;
                // CanRead stays true while the stream is open, so the loop ends only when
                // ReadSingle throws EndOfStreamException at the end of the file. A trailing X with
                // no Y after it is read but never stored.
                while (br.BaseStream.CanRead)
                {
                    x = br.ReadSingle();
                    y = br.ReadSingle();
                    if (y > this.maxPoint.Y) this.maxPoint.Y = y;
                    if (y < this.minPoint.Y) this.minPoint.Y = y;
                    this.list.Add(x, y);
                    this.points.Add(new Point2D(x, y, 0));
                    this.capacity++;
                }
            }
            catch (EndOfStreamException)
            {
            }
            finally
            {
                br.Close();
            }
        }

        public void Load()
        {
            // Shows a file picker, then loads by the file's ending: tab-separated text, or
            // float-pair binaries ending in "profile" or "prd". Nothing changes if the dialog is
            // cancelled.
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.Filter = "Point Profiles|*.profile|TXT point clouds|*.txt";

            DialogResult dlgRes;
            dlgRes = dlg.ShowDialog();
            if (dlgRes == DialogResult.OK)
            {
                this.list.Clear();
                this.maxPoint.Y = float.MinValue;
                this.minPoint.Y = float.MaxValue;
                this.points.Clear();

                if (File.Exists(dlg.FileName))
                {
                    // The ending test ignores case, and the ending is matched without a dot.
                    if (dlg.FileName.EndsWith("txt", true, null))
                    {
                        List<string> strings = new List<string>();
                        string temp;

                        // Открывается файл.
                        try
                        {
                            using (StreamReader objReader = new StreamReader(dlg.FileName))
                            {
                                while ((temp = objReader.ReadLine()) != null)
                                {
                                    strings.Add(temp);
                                }
                            }
                        }
                        catch (Exception e)
                        {

                        }
                        this.capacity = 0;
                        foreach (string s in strings)
                        {
                            try
                            {
                                String tpstr = s.Replace(",", ".");
                                // X is the text before the first tab and Y the text after it. A
                                // line with no tab makes Substring throw. The catch below drops
                                // that line.
                                float x = float.Parse(tpstr.Substring(0, tpstr.IndexOf('\t')), CultureInfo.InvariantCulture);
                                float y = float.Parse(tpstr.Substring(tpstr.IndexOf('\t') + 1, tpstr.Length - tpstr.IndexOf('\t') - 1), CultureInfo.InvariantCulture);
                                // Counting every parsed line, including those dropped below, keeps
                                // the point count below capacity, so AddPoint never trims during
                                // the load.
                                capacity++;
                                // Lines where X is -34 or 0, or Y is -40 or 0, are left out of the
                                // profile.
                                if ((x != -34.0f) && (y != -40.0f) && (x != 0) && (y != 0))
                                    AddPoint(new Point2D(x, y, 0));

                            }
                            catch (Exception e) { }
                        }
                    }
                    else if (dlg.FileName.EndsWith("profile", true, null))
                    {
                        //Загружается profile файл.
                        BinaryReader br = new BinaryReader(File.Open(dlg.FileName, FileMode.Open));
                        // Same float-pair reading as LoadSpecial, but the profile is not cleared
                        // through Clear. The extreme objects in use keep their identity and only
                        // their Y values are reset.
                        try
                        {
                            float x = 0.0f;
                            float y = 0.0f;
                            this.capacity = 0;
                            this.maxPoint.Y = float.MinValue;
                            this.minPoint.Y = float.MaxValue;
                            while (br.BaseStream.CanRead)
                            {
                                x = br.ReadSingle();
                                y = br.ReadSingle();

                                if (y > this.maxPoint.Y) this.maxPoint.Y = y;
                                if (y < this.minPoint.Y) this.minPoint.Y = y;
                                list.Add(x, y);
                                points.Add(new Point2D(x, y, 0));
                                this.capacity++;
                            }
                        }
                        catch (EndOfStreamException)
                        {

                        }
                        finally
                        {
                            br.Close();
                        }
                    }
                    else if (dlg.FileName.EndsWith("prd", true, null))
                    {
                        //Загружается profile файл.
                        BinaryReader br = new BinaryReader(File.Open(dlg.FileName, FileMode.Open));
                        try
                        {
                            float x = 0.0f;
                            float y = 0.0f;
                            this.capacity = 0;
                            this.maxPoint.Y = float.MinValue;
                            this.minPoint.Y = float.MaxValue;
                            while (br.BaseStream.CanRead)
                            {
                                x = br.ReadSingle();
                                y = br.ReadSingle();
                                if (y > this.maxPoint.Y) this.maxPoint.Y = y;
                                if (y < this.minPoint.Y) this.minPoint.Y = y;
                                list.Add(x, y);
                                points.Add(new Point2D(x, y, 0));
                                this.capacity++;
                            }
                        }
                        catch (EndOfStreamException)
                        {

                        }
                        finally
                        {
                            br.Close();
                        }
                    }
                }
            }
            dlg.Dispose();
        }

        /// <summary>
        /// Non-interactive form of Load. The profile is emptied before the existence check, so a
        /// missing path leaves it empty.
        /// </summary>
        public void Load(String profileName)
        {
            this.list.Clear();
            this.maxPoint.Y = float.MinValue;
            this.minPoint.Y = float.MaxValue;
            this.points.Clear();

            if (File.Exists(profileName))
            {
                if (profileName.EndsWith("txt", true, null))
                {
                    List<string> strings = new List<string>();
                    string temp;

                    // Открывается файл.
                    try
                    {
                        using (StreamReader objReader = new StreamReader(profileName))
                        {
                            while ((temp = objReader.ReadLine()) != null)
                            {
                                strings.Add(temp);
                            }
                        }
                    }
                    catch (Exception e)
                    {

                    }
                    this.capacity = 0;
                    foreach (string s in strings)
                    {
                        String tpstr = s.Replace(",", ".");
                        // There is no try block around the parsing here, unlike the dialog
                        // version, so a malformed line throws out of the method.
                        float x = float.Parse(tpstr.Substring(0, tpstr.IndexOf('\t')), CultureInfo.InvariantCulture);
                        float y = float.Parse(tpstr.Substring(tpstr.IndexOf('\t') + 1, tpstr.Length - tpstr.IndexOf('\t') - 1), CultureInfo.InvariantCulture);
                        capacity++;
                        // Only the -34 and -40 values are dropped. Zero coordinates are kept,
                        // unlike in the dialog version.
                        if ((x != -34.0f) && (y != -40.0f))
                            AddPoint(new Point2D(x, y, 0));
                    }
                }
                else if (profileName.EndsWith("profile", true, null))
                {
                    //Загружается profile файл.
                    BinaryReader br = new BinaryReader(File.Open(profileName, FileMode.Open));
                    try
                    {
                        float x = 0.0f;
                        float y = 0.0f;
                        this.capacity = 0;
                        this.maxPoint.Y = float.MinValue;
                        this.minPoint.Y = float.MaxValue;
                        while (br.BaseStream.CanRead)
                        {
                            x = br.ReadSingle();
                            y = br.ReadSingle();

                            if (y > this.maxPoint.Y) this.maxPoint.Y = y;
                            if (y < this.minPoint.Y) this.minPoint.Y = y;
                            list.Add(x, y);
                            points.Add(new Point2D(x, y, 0));
                            this.capacity++;
                        }
                    }
                    catch (EndOfStreamException)
                    {

                    }
                    finally
                    {
                        br.Close();
                    }
                }
                else if (profileName.EndsWith("prd", true, null))
                {
                    //Загружается profile файл.
                    BinaryReader br = new BinaryReader(File.Open(profileName, FileMode.Open));
                    try
                    {
                        float x = 0.0f;
                        float y = 0.0f;
                        this.capacity = 0;
                        this.maxPoint.Y = float.MinValue;
                        this.minPoint.Y = float.MaxValue;
                        while (br.BaseStream.CanRead)
                        {
                            x = br.ReadSingle();
                            y = br.ReadSingle();
                            if (y > this.maxPoint.Y) this.maxPoint.Y = y;
                            if (y < this.minPoint.Y) this.minPoint.Y = y;
                            list.Add(x, y);
                            points.Add(new Point2D(x, y, 0));
                            this.capacity++;
                        }
                    }
                    catch (EndOfStreamException)
                    {

                    }
                    finally
                    {
                        br.Close();
                    }
                }
            }
        }

        /// <summary>
        /// Вырезает зону из профиля. Х - начало, Y - длина.
        /// </summary>
        /// <param name="start"></param>
        /// <param name="lenght"></param>
        public void removeZone(float start, float lenght)
        {
            // Removes points whose X lies in the closed range [start, start + lenght]. Trace:
            // start 2 with lenght 3 removes X = 2 and X = 5 as well as the points between them.
            // The plot list and the extremes are not touched.
            for (int i = 0; i < this.points.Count; i++)
            {
                if (points[i].X >= start && points[i].X <= start + lenght)
                {
                    points.RemoveAt(i);
                    i--;
                }
            }
        }

        /// <summary>
        /// Creates or truncates the file to zero length and rewinds specSavePos, so the next
        /// SaveSpecial call writes every point from the start. Errors are swallowed.
        /// </summary>
        public void PrepareSave(string strfName)
        {
            try
            {
                specSavePos = 0;
                string strFname = strfName;
                // The writer is opened and closed at once. FileMode.Create alone does the
                // truncation.
                using (BinaryWriter bw = new BinaryWriter(File.Open(strFname, FileMode.Create)))
                {

                }
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Appends the points from the saved position to the end as float pairs, then moves the
        /// position past the last point written.
        /// </summary>
        public void SaveSpecial(string strFname)
        {
            try
            {
                // If the list has shrunk below the saved position, the position moves to the last
                // point so that point is written again. Trace: after 10 points were saved and the
                // list is trimmed to 8, only index 7 is written. Equal values write nothing.
                if (this.points.Count == 0)
                    specSavePos = 0;
                else if (specSavePos > this.points.Count)
                    specSavePos = this.points.Count - 1;

                // Append mode adds to what earlier calls wrote. BinaryWriter stores each float as
                // 4 little-endian bytes, the layout LoadSpecial reads back.
                using (BinaryWriter bw = new BinaryWriter(File.Open(strFname, FileMode.Append)))
                {
                    for (int i = specSavePos; i < this.points.Count; i++)
                    {
                        bw.Write(this.points[i].X);
                        bw.Write(this.points[i].Y);
                    }
                }
                // Set only after a successful write. An exception skips this, so the same points
                // are written again on the next call.
                specSavePos = this.points.Count;
            }
            catch (Exception e)
            {
            }
        }

        /// <summary>
        /// Shows a save dialog and writes either float pairs or semicolon-separated text, chosen by
        /// the file's ending. Any other ending writes nothing.
        /// </summary>
        public void Save()
        {
            SaveFileDialog dlg = new SaveFileDialog();
            dlg.Filter = "Point Profile|*.profile|CSV file|*.csv";

            DialogResult dlgRes;
            dlgRes = dlg.ShowDialog();
            if (dlgRes == DialogResult.OK)
                if (dlg.FileName != "")
                {
                    // Unlike Load, this ending test is case-sensitive.
                    if (dlg.FileName.EndsWith("profile"))
                        using (BinaryWriter bw = new BinaryWriter(File.Open(dlg.FileName, FileMode.Create)))
                        {
                            for (int i = 0; i < this.points.Count; i++)
                            {
                                bw.Write(this.points[i].X);
                                bw.Write(this.points[i].Y);
                            }
                        }
                    else if (dlg.FileName.EndsWith("csv"))
                        using (StreamWriter sw = new StreamWriter(File.Open(dlg.FileName, FileMode.Create)))
                        {
                            for (int i = 0; i < this.points.Count; i++)
                            {
                                // Floats are written with the current culture, so the decimal
                                // separator may be a comma. The values are separated by ';' and
                                // each line ends with "\n".
                                sw.Write(this.points[i].X);
                                sw.Write(";");
                                sw.Write(this.points[i].Y);
                                sw.Write("\n");
                            }
                        }
                }
            dlg.Dispose();
        }

        /// <summary>
        /// Same writing rules as Save, for a given path. An empty path writes nothing.
        /// </summary>
        public void Save(string profileName)
        {
            if (profileName != "")
            {
                if (profileName.EndsWith("profile"))
                    using (BinaryWriter bw = new BinaryWriter(File.Open(profileName, FileMode.Create)))
                    {
                        for (int i = 0; i < this.points.Count; i++)
                        {
                            bw.Write(this.points[i].X);
                            bw.Write(this.points[i].Y);
                        }
                    }
                else if (profileName.EndsWith("csv"))
                    using (StreamWriter sw = new StreamWriter(File.Open(profileName, FileMode.Create)))
                    {
                        for (int i = 0; i < this.points.Count; i++)
                        {
                            sw.Write(this.points[i].X);
                            sw.Write(";");
                            sw.Write(this.points[i].Y);
                            sw.Write("\n");
                        }
                    }
            }
        }
        #endregion

        #region Разнородное
        /// <summary>
        /// Empties both point lists and resets the extremes and the selection. Capacity keeps its
        /// last value.
        /// </summary>
        public void Clear()
        {
            this.list.Clear();
            this.points.Clear();
            // new sentinel points: the old extremes are data points other profiles may share
            this.maxPoint = new Point2D(0, float.MinValue, 0);
            this.minPoint = new Point2D(0, float.MaxValue, 0);
            this.isSelected = false;
        }

        /// <summary>
        /// Applies the difference of two adjacent 7-point sums twice, which gives a
        /// second-difference curve in derivationLine. Each pass needs 14 points for its first sums
        /// and loses 7 points at each end, so fewer than 28 points leave derivationLine empty.
        /// </summary>
        public void secondDerivation()
        {
            // An empty profile returns before derivationLine is replaced, so the old curve stays
            // in place.
            if (this.points.Count == 0)
                return;

            // Gap points are removed and the list is sorted in place, which permanently changes
            // this profile's points.
            this.shrink();
            this.points.Sort();
            int h = 7;
            Line2DP x = new Line2DP();
            this.derivationLine = new Line2DP();
            // derivationLine has already been replaced, so a short profile leaves it empty rather
            // than stale.
            if (this.points.Count < 2 * h)
                return;
            float y1 = 0; //Сумма значений слева.
            float y2 = 0; //Сумма значений справа.
            float sum = 0; //Сумма разности y1-y2.
            for (int k = 0; k < h; k++)
                y1 += this.points[k].Y;
            for (int k = h; k < 2 * h; k++)
                y2 += this.points[k].Y;
            for (int k = h; k < this.points.Count - h; k++)
            {
                sum = 0;
                // The two running sums move one step at a time. Trace with h = 7: at k = 7, y1
                // changes from points 0 to 6 into points 1 to 7, and y2 changes from points 7 to
                // 13 into points 8 to 14. Each output is the sum of the 7 points up to k minus the
                // sum of the 7 after k.
                y1 -= this.points[k - h].Y;
                y1 += this.points[k].Y;
                y2 -= this.points[k].Y;
                y2 += this.points[k + h].Y;
                sum = y1 - y2;
                x.Add(new Point2D(this.points[k].X, sum, 0));
            }

            // The second pass applies the same window to the first pass's output, so it needs that
            // output to hold at least 14 points.
            if (x.Count < 2 * h)
                return;
            y1 = 0; //Сумма значений слева.
            y2 = 0; //Сумма значений справа.
            sum = 0; //Сумма разности y1-y2.
            for (int k = 0; k < h; k++)
                y1 += x[k].Y;
            for (int k = h; k < 2 * h; k++)
                y2 += x[k].Y;
            for (int k = h; k < x.Count - h; k++)
            {
                sum = 0;
                y1 -= x[k - h].Y;
                y1 += x[k].Y;
                y2 -= x[k].Y;
                y2 += x[k + h].Y;
                sum = y1 - y2;
                this.derivationLine.Add(new Point2D(x[k].X, sum, 0));
            }

        }

        /// <summary>
        /// Keeps only strict local peaks of |Y| in derivationLine, meaning points whose magnitude
        /// exceeds each of the 9 neighbours on both sides. Does nothing before a derivation has
        /// run.
        /// </summary>
        public void twinPeaks()
        {
            if (this.derivationLine == null)
                return;

            // Checks stop 9 points from each end, so edge points are never marked. A zFactor of
            // -10 set by an earlier call stays in place.
            for (int i = 9; i < this.derivationLine.Count - 9; i++)
            {
                if (Math.Abs(this.derivationLine[i].Y) > Math.Abs(this.derivationLine[i - 1].Y) && Math.Abs(this.derivationLine[i].Y) > Math.Abs(this.derivationLine[i - 2].Y) &&
                    Math.Abs(this.derivationLine[i].Y) > Math.Abs(this.derivationLine[i - 3].Y) && Math.Abs(this.derivationLine[i].Y) > Math.Abs(this.derivationLine[i - 4].Y) &&
                    Math.Abs(this.derivationLine[i].Y) > Math.Abs(this.derivationLine[i - 5].Y) && Math.Abs(this.derivationLine[i].Y) > Math.Abs(this.derivationLine[i - 6].Y) &&
                    Math.Abs(this.derivationLine[i].Y) > Math.Abs(this.derivationLine[i - 7].Y) && Math.Abs(this.derivationLine[i].Y) > Math.Abs(this.derivationLine[i - 8].Y) &&
                    Math.Abs(this.derivationLine[i].Y) > Math.Abs(this.derivationLine[i - 9].Y) && Math.Abs(this.derivationLine[i].Y) > Math.Abs(this.derivationLine[i + 1].Y) &&
                    Math.Abs(this.derivationLine[i].Y) > Math.Abs(this.derivationLine[i + 2].Y) && Math.Abs(this.derivationLine[i].Y) > Math.Abs(this.derivationLine[i + 3].Y) &&
                    Math.Abs(this.derivationLine[i].Y) > Math.Abs(this.derivationLine[i + 4].Y) && Math.Abs(this.derivationLine[i].Y) > Math.Abs(this.derivationLine[i + 5].Y) &&
                    Math.Abs(this.derivationLine[i].Y) > Math.Abs(this.derivationLine[i + 6].Y) && Math.Abs(this.derivationLine[i].Y) > Math.Abs(this.derivationLine[i + 7].Y) &&
                    Math.Abs(this.derivationLine[i].Y) > Math.Abs(this.derivationLine[i + 8].Y) && Math.Abs(this.derivationLine[i].Y) > Math.Abs(this.derivationLine[i + 9].Y))
                {
                    this.derivationLine[i].zFactor = -10;
                }
            }

            // Unmarked points are removed only between the first 5 and the last 5 entries. Because
            // the bound is re-read after each removal, those ten edge entries always survive,
            // marked or not.
            for (int i = 5; i < this.derivationLine.Count - 5; i++)
            {
                if (this.derivationLine[i].zFactor != -10)
                {
                    this.derivationLine.RemoveAt(i);
                    i--;
                }
            }

        }

        /// <summary>
        /// Finds the first point whose X equals X1 exactly and reports whether the very next point
        /// has X equal to X2. Later matches of X1 are never checked, and the last point cannot
        /// match as X1.
        /// </summary>
        public bool isNearest(float X1, float X2)
        {
            for (int i = 0; i < this.points.Count - 1; i++)
                if (this.points[i].X == X1)
                {
                    if (this.points[i].X == X1 && this.points[i + 1].X == X2)
                        return true;
                    else
                        return false;
                }
            return false;
        }

        /// <summary>
        /// Replaces derivationLine with two zero-height points at the current smallest and largest
        /// X.
        /// </summary>
        public void checkMaxMin()
        {
            this.derivationLine = new Line2DP();
            this.derivationLine.Clear();


            this.derivationLine.Add(new Point2D(this.getMinX(), 0, 0));
            this.derivationLine.Add(new Point2D(this.getMaxX(), 0, 0));
        }

        /// <summary>
        /// Returns the points whose X lies in [a, b], inclusive at both ends. They are the same
        /// objects, not copies.
        /// </summary>
        public List<Point2D> getPoints(float a, float b)
        {
            List<Point2D> result = new List<Point2D>();
            foreach (Point2D p in this.points)
            {
                if (p.X >= a && p.X <= b)
                    result.Add(p);
            }
            return result;
        }

        /// <summary>
        /// Builds a peak list in derivationLine from a 5-point window difference like
        /// secondDerivation's, but without its length guard. A profile with fewer than 10 points
        /// after shrink makes the first sums index past the end and throw. Gaps are removed and the
        /// points sorted in place first.
        /// </summary>
        public void derivation()
        {
            this.shrink();
            this.points.Sort();
            int h = 5;
            this.derivationLine = new Line2DP();
            float y1 = 0; //Сумма значений слева.
            float y2 = 0; //Сумма значений справа.
            float sum = 0; //Сумма разности y1-y2.
            // The running-sum update follows secondDerivation with h = 5. Each output is the sum
            // of the 5 points up to k minus the sum of the 5 after it.
            for (int k = 0; k < h; k++)
                y1 += points[k].Y;
            for (int k = h; k < 2 * h; k++)
                y2 += points[k].Y;

            for (int k = h; k < points.Count - h; k++)
            {
                sum = 0;
                y1 -= points[k - h].Y;
                y1 += points[k].Y;
                y2 -= points[k].Y;
                y2 += points[k + h].Y;
                sum = y1 - y2;
                derivationLine.Add(new Point2D(points[k].X, sum, 0));
            }

            // Each difference value is replaced by the sum of 7 consecutive values centred on it.
            // Sums run from the fourth entry to the fifth from last.
            List<Point2D> pnts = new List<Point2D>();
            float avgSum = 0;
            // The bound Count - 4 keeps i + 3 within range and also leaves out the last value as a
            // centre.
            for (int i = 3; i < this.derivationLine.Count - 4; i++)
            {
                avgSum = derivationLine[i].Y + derivationLine[i - 3].Y + derivationLine[i - 2].Y + derivationLine[i - 1].Y + derivationLine[i + 3].Y + derivationLine[i + 2].Y + derivationLine[i + 1].Y;
                Point2D p = new Point2D(0, 0, 0);
                p.X = this.derivationLine[i].X;
                p.Y = avgSum;
                pnts.Add(p);
            }

            // Sums with a magnitude below 10 are zeroed. The candidate test below uses those zeros
            // as flat neighbours.
            for (int i = 0; i < pnts.Count; i++)
                if (Math.Abs(pnts[i].Y) < 10)
                    pnts[i].Y = 0;

            this.derivationLine.Clear();

            // A sum larger than 20 in magnitude is kept when it beats both neighbours. One between
            // 10 and 20 is kept only beside a zeroed neighbour with both neighbours below 20. The
            // first two and last three sums are never candidates.
            for (int i = 2; i < pnts.Count - 3; i++)
            {
                if (Math.Abs(pnts[i].Y) > 20)
                {
                    if (Math.Abs(pnts[i].Y) > Math.Abs(pnts[i - 1].Y) && Math.Abs(pnts[i].Y) > Math.Abs(pnts[i + 1].Y))
                        this.derivationLine.Add(pnts[i]);
                }
                else if (Math.Abs(pnts[i].Y) > 10 && Math.Abs(pnts[i].Y) > 0)
                {
                    // The Abs(...) > 0 part of the condition above is always true after the > 10
                    // test, so only the zero-neighbour rule decides.
                    if (Math.Abs(pnts[i + 1].Y) == 0 || Math.Abs(pnts[i - 1].Y) == 0)
                    {
                        if (Math.Abs(pnts[i + 1].Y) < 20 && Math.Abs(pnts[i - 1].Y) < 20)
                        {
                            this.derivationLine.Add(pnts[i]);
                        }
                    }
                }
            }

            // Candidates closer than 2 in X merge into one entry at the mean X, keeping the first
            // entry's Y. Trace: X 10 and 11.5 become one entry at 10.75. The bound Count - 2
            // leaves the final pair unchecked.
            for (int i = 0; i < this.derivationLine.Count - 2; i++)
            {
                // Stepping i back after a removal re-tests the merged entry against its new
                // neighbour, so a cluster collapses into one entry.
                if (Math.Abs(this.derivationLine[i].X - this.derivationLine[i + 1].X) < 2)
                {
                    this.derivationLine[i].X = (this.derivationLine[i].X + this.derivationLine[i + 1].X) / 2;
                    this.derivationLine.RemoveAt(i + 1);
                    i--;

                }
                else if (Math.Abs(this.derivationLine[i].X - this.derivationLine[i + 1].X) < 3)
                {
                    // For neighbours 2 to 3 apart, an entry with Y above 50 absorbs the next one.
                    // An entry with Y below 50 gives way to a next one above 50. Y is compared
                    // with its sign here, not by magnitude.
                    if (this.derivationLine[i].Y > 50)
                    {
                        this.derivationLine.RemoveAt(i + 1);
                        i--;
                    }
                    else if (this.derivationLine[i + 1].Y > 50 && this.derivationLine[i].Y < 50)
                    {
                        this.derivationLine.RemoveAt(i);
                        i--;
                    }
                }
            }
        }

        /// <summary>
        /// Splits the profile into runs wherever consecutive X values differ by more than 0.3. Each
        /// run is smoothed on its own, so the averaging never crosses a break. The runs are then
        /// re-added in order through AddPoint.
        /// </summary>
        public void smoothparts(int size)
        {
            if (size == 0)// если размер не указан, то он будет равен 5
                size = 5;
            this.shrink();
            List<Profile> list = new List<Profile>();
            Profile p = new Profile();
            // The split follows the current list order after shrink. No sort happens here.
            for (int i = 0; i < this.points.Count; i++)
            {
                p.AddPoint(points[i]);
                // The last point always closes the final run, so no points are left behind in p.
                if (i == this.points.Count - 1 || Math.Abs(points[i + 1].X - points[i].X) > 0.3f)
                {
                    p.smooth(size);
                    list.Add(p);
                    p = new Profile();
                }
            }
            // The Y values were changed in place on the shared point objects. The extremes are not
            // reset before re-adding, so earlier extremes can remain.
            this.points.Clear();
            this.list.Clear();
            foreach (Profile p1 in list)
                foreach (Point2D p2 in p1.points)
                    this.AddPoint(p2);
        }

        /// <summary>
        /// Moving average done in place. The first and last size points are each flattened to the
        /// mean of their own block. Every interior point becomes the mean of the 2·size points from
        /// i - size to i + size - 1.
        /// </summary>
        public void smooth(int size)
        {
            try
            {
                if (size == 0)// если размер не указан, то он будет равен 5
                    size = 5;
                this.shrink();
                // An empty profile returns here. A profile with fewer than size points throws in
                // the sum loop before any Y changes, and the catch leaves it as it was.
                if (this.points.Count == 0)
                {
                    return;
                }
                // Both edge sums are taken before any Y is overwritten.
                float sumStart = 0, sumEnd = 0;
                for (int k = 0; k < size; k++)
                {
                    sumStart = sumStart + points[k].Y;
                    sumEnd = sumEnd + points[points.Count - size + k].Y;
                }
                for (int j = 0; j < size; j++) //По краям значения не смещаются
                {
                    points[j].Y = sumStart / size;
                }
                for (int j = points.Count - size; j < points.Count; j++)//По краям значения не смещаются.
                {
                    points[j].Y = sumEnd / size;
                }
                // Earlier points have already been replaced, so each average mixes smoothed and
                // raw values. Trace with size 2 and Y values 1 to 6: the edges become 1.5, 1.5 and
                // 5.5, 5.5. Index 2 averages 1.5, 1.5, 3 and 4 to give 2.5. Index 3 averages 1.5,
                // 2.5, 4 and 5.5 to give 3.375.
                for (int i = size; i < points.Count - size; i++)
                {
                    float sum = 0; // переменная отвечающая за сумму y и N ближайших точек
                    // The window is not symmetric: it includes i - size but stops before i + size.
                    for (int k = -size; k < size; k++)
                    {
                        sum = sum + points[i + k].Y;
                    }
                    points[i].Y = sum / (2 * size);
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Reflects every Y about the middle of the Y range, then rebuilds the plot list and both
        /// extremes from scratch.
        /// </summary>
        public void invertZ()
        {
            float middle = 0;
            middle = (this.getMaxY() - this.getMinY()) / 2 + this.getMinY();
            foreach (Point2D p in this.points)
            {
                // This equals 2·middle - Y. Trace with a Y range of 2 to 10: middle is 6, so Y = 3
                // becomes 9 and the range stays 2 to 10.
                p.Y += (middle - p.Y) * 2;
            }
            // The extremes become fresh sentinel objects before the rescan, so reassigning them
            // cannot change a data point.
            this.list.Clear();
            this.maxPoint = new Point2D(0, 0, 0);
            this.minPoint = new Point2D(0, 0, 0);
            this.maxPoint.Y = float.MinValue;
            this.minPoint.Y = float.MaxValue;

            foreach (Point2D p in this.points)
            {
                this.list.Add(p.X, p.Y);
                if (p.Y > this.maxPoint.Y) this.maxPoint = p;
                if (p.Y < this.minPoint.Y) this.minPoint = p;
            }


        }

        /// <summary>
        /// Y range of the points inside a rectangle whose top-left corner is pos, extending right
        /// by size.Width and down by size.Height.
        /// </summary>
        public float getHeight(SizeF size, PointF pos)
        {
            Profile p = this.getProfile(size, pos);
            return p.getSizeY();
        }

        /// <summary>
        /// Appends to the caller's list the points strictly inside the box from (x, y) to (x +
        /// width, y + height). Y grows upward here, unlike getProfile's window, which extends
        /// downward from its top edge.
        /// </summary>
        public void getSelectedPoints(List<Point2D> selected, float x, float y, float width, float height)
        {
            foreach (Point2D p in this.points)
            {
                if (p.X > x && p.X < x + width && p.Y > y && p.Y < y + height)
                    selected.Add(p);
            }
        }

        /// <summary>
        /// Returns true for the first point within 1 of p in both X and Y, flagging that point as
        /// inuse. Points after it keep their old flags. Without a match, p counts as contained when
        /// it lies strictly inside the profile's bounding box.
        /// </summary>
        public bool Contains(Point2D p)
        {
            foreach (Point2D p1 in this.points)
            {
                // Flags are cleared only as far as the scan reaches.
                p1.inuse = false;
                if (Math.Abs(p.X - p1.X) < 1 && Math.Abs(p.Y - p1.Y) < 1)
                {
                    p1.inuse = true;
                    return true;
                }
            }
            // Bounding-box test: the match above is not required for a true result.
            if (p.X > this.getMinX() && p.X < this.getMaxX() && p.Y > this.getMinY() && p.Y < this.getMaxY())
                return true;
            return false;
        }

        /// <summary>
        /// Returns a new profile with the points inside the window. X runs from position.X to
        /// position.X + Width and Y from position.Y - Height up to position.Y, with the edges
        /// included. Points with a negative-infinity coordinate are left out.
        /// </summary>
        public Profile getProfile(FWindow fWnd)
        {
            Profile pr = new Profile();
            for (int i = 0; i < this.points.Count; i++)
            {
                // Points are added to the list directly, so the returned profile has no plot list
                // entries and keeps its sentinel extremes.
                if (!(points[i].X < fWnd.position.X ||
                    points[i].Y > fWnd.position.Y ||
                    points[i].X > fWnd.position.X + fWnd.size.Width ||
                    points[i].Y < fWnd.position.Y - fWnd.size.Height) &&
                    points[i].X != float.NegativeInfinity && points[i].Y != float.NegativeInfinity)
                    pr.points.Add(points[i]);
            }

            return pr;
        }


        /// <summary>
        /// Same window filter as getProfile(FWindow), with the rectangle given directly.
        /// </summary>
        public Profile getProfile(SizeF size, PointF pos)
        {
            Profile pr = new Profile();
            for (int i = 0; i < this.points.Count; i++)
            {
                if (!(points[i].X < pos.X ||
                    points[i].Y > pos.Y ||
                    points[i].X > pos.X + size.Width ||
                    points[i].Y < pos.Y - size.Height) &&
                    points[i].X != float.NegativeInfinity && points[i].Y != float.NegativeInfinity)
                    pr.points.Add(points[i]);
            }
            return pr;
        }

        /// <summary>
        /// The first point with the smallest X. Null on an empty list.
        /// </summary>
        public Point2D getStartPoint()
        {
            float minx = float.MaxValue;
            Point2D p1 = null;
            foreach (Point2D p in this.points)
            {
                if (p.X < minx)
                {
                    p1 = p;
                    minx = p.X;
                }
            }
            return p1;
        }

        /// <summary>
        /// The first point with the largest X. Null on an empty list.
        /// </summary>
        public Point2D getEndPoint()
        {
            float maxx = float.MinValue;
            Point2D p1 = null;
            foreach (Point2D p in this.points)
            {
                if (p.X > maxx)
                {
                    p1 = p;
                    maxx = p.X;
                }
            }
            return p1;
        }

        /// <summary>
        /// Lowest Y among the points inside the window, through getProfile and getMinY.
        /// </summary>
        public float getMin(FWindow fWnd)
        {
            return this.getProfile(fWnd).getMinY();
        }

        public float getMax(FWindow fWnd)
        {
            return this.getProfile(fWnd).getMaxY();
        }

        /// <summary>
        /// Расстояние до прямой.
        /// </summary>
        /// <param name="l"></param>
        /// <param name="p"></param>
        /// <returns></returns>
        public float getDistance(Line l, Point2D p)
        {
            float res = 0;

            // Perpendicular distance from p to the line y = k·X + b. Trace with k = 0, b = 1 and p
            // = (5, 3): |0 - 3 + 1| / 1 = 2.
            res = Math.Abs(l.k * p.X - p.Y + l.b) / (float)Math.Sqrt(l.k * l.k + 1);

            return res;
        }

        /// <summary>
        /// Расстояние между точками.
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        public float getDistance(Point2D p1, Point2D p2)
        {
            float res = 0;

            // Euclidean distance between the two points.
            res = (float)Math.Sqrt((p2.X - p1.X) * (p2.X - p1.X) + (p2.Y - p1.Y) * (p2.Y - p1.Y));

            return res;
        }

        /// <summary>
        /// Создает наклон проектирует один профиль на другой и вычисляет разницу в размере.
        /// </summary>
        /// <param name="l1"></param>
        /// <param name="l2"></param>
        /// <param name="w1"></param>
        /// <param name="w2"></param>
        /// <returns></returns>
        public float createLineBendA(Line l1, Line l2, FWindow w1, FWindow w2)
        {
            #region Старое
            // Collects the points within 0.05 of line l2, or of line l1 when l2 gathers fewer than
            // 5. It returns the straight distance between the interpolated heights at the
            // collection's smallest and largest X. The window arguments are not read.
            List<Point2D> pnts = new List<Point2D>();
            foreach (Point2D p in points)
            {
                if (this.getDistance(l2, p) < 0.05f)
                    pnts.Add(p);
            }

            // The l1 collection is used whatever its size, so an empty result leads to an infinite
            // or NaN distance.
            if (pnts.Count < 5)
            {
                pnts.Clear();
                foreach (Point2D p in points)
                {
                    if (this.getDistance(l1, p) < 0.05f)
                        pnts.Add(p);
                }
            }

            // The temporary profile shares the collected list. getYValueForX then interpolates
            // using only those points, in their original order.
            Profile tempProfile = new Profile();
            tempProfile.points = pnts;
            float leftX = tempProfile.getMinX();
            float rightX = tempProfile.getMaxX();
            float y1 = tempProfile.getYValueForX(leftX);
            float y2 = tempProfile.getYValueForX(rightX);

            return (float)(Math.Sqrt((y1 - y2) * (y1 - y2) + (leftX - rightX) * (leftX - rightX)));
            #endregion
        }

        /// <summary>
        /// Создает наклон проектирует один профиль на другой и вычисляет разницу в размере.
        /// </summary>
        /// <param name="l1"></param>
        /// <param name="l2"></param>
        /// <param name="w1"></param>
        /// <param name="w2"></param>
        /// <returns></returns>
        public Line createLineBend(Line l1, Line l2, FWindow w1, FWindow w2)
        {
            // Fits a line through the points between the two windows that keep away from both
            // given lines.
            Line res = new Line();

            // minx is the nearer right edge and maxx the farther left edge. Trace with windows
            // spanning X 0 to 10 and 20 to 30: points with 10 < X < 20 are kept. Overlapping
            // windows give an empty gap.
            float minx = Math.Min(w1.position.X + w1.size.Width, w2.position.X + w2.size.Width);
            float maxx = Math.Max(w1.position.X, w2.position.X);

            List<Point2D> pnts = new List<Point2D>();
            foreach (Point2D p in points)
            {
                if (p.X > minx && p.X < maxx)
                    pnts.Add(p);
            }
            List<Point2D> tp = new List<Point2D>();
            // Points within 1 of either line are dropped, leaving only the stretch that bends away
            // from both.
            foreach (Point2D p in pnts)
            {
                if (this.getDistance(l1, p) > 1 && this.getDistance(l2, p) > 1)
                    tp.Add(p);
            }

            // An empty selection divides by zero inside getLine, so k and b come back NaN.
            res = this.getLine(tp);

            return res;
        }

        /// <summary>
        /// Вторая точка подвижного металла(ближней стороны).
        /// </summary>
        /// <param name="l2"></param>
        /// <param name="pnts"></param>
        /// <param name="wnd"></param>
        /// <returns></returns>
        public Point2D getSecondFlowPoints(Line l2, List<Point2D> pnts, FWindow wnd)
        {
            // pnts must hold at least two points. pres is whichever of the first two lies closer
            // to line l2, with pnts[0] winning a tie.
            Point2D p1 = null;
            Point2D pres;


            float averX = wnd.position.X + wnd.size.Width / 2;
            float dist1 = this.getDistance(l2, pnts[0]);
            float dist2 = this.getDistance(l2, pnts[1]);

            if (dist1 > dist2)
                pres = pnts[1];
            else
                pres = pnts[0];

            Point2D common = null;
            int ind = 0;
            // Finds the first neighbouring pair that straddles the window's centre X. Its index
            // bounds the search below. Without such a pair the method returns null.
            for (int i = 0; i < this.points.Count - 1; i++)
            {
                if (this.points[i].X <= averX && this.points[i + 1].X >= averX)
                {
                    common = points[i];
                    ind = i;
                    break;
                }
            }

            if (common == null) return null;

            // When pres is the leftmost of the two, the search runs from the start toward the
            // centre. It returns the second point of the first pair where both points are finite
            // and lie more than 0.3 from l2.
            if (pres.X <= pnts[0].X && pres.X <= pnts[1].X)
            {
                for (int i = 0; i < ind - 1; i++)
                {
                    // A point with an infinite coordinate is a marker and is skipped, here the
                    // returned next point too.
                    if ((!float.IsInfinity(points[i].X)) && (!float.IsInfinity(points[i].Y)) && (!float.IsInfinity(points[i + 1].X)) && (!float.IsInfinity(points[i + 1].Y)))
                    {
                        if (this.getDistance(l2, points[i]) > 0.3f && this.getDistance(l2, points[i + 1]) > 0.3f)
                        {
                            p1 = points[i + 1];
                            return p1;
                        }
                    }
                }
            }

            // When pres is the rightmost, the search runs from the centre to the end and returns
            // the first point of such a pair. Equal X values satisfy both tests, so the left
            // search runs first.
            if (pres.X >= pnts[0].X && pres.X >= pnts[1].X)
            {
                // Only points[i] is checked for infinity here, while its neighbour's distance is
                // still tested.
                for (int i = ind; i < this.points.Count - 1; i++)
                {
                    if ((!float.IsInfinity(points[i].X)) && (!float.IsInfinity(points[i].Y)))
                    {
                        if (this.getDistance(l2, points[i]) > 0.3f && this.getDistance(l2, points[i + 1]) > 0.3f)
                        {
                            p1 = points[i];
                            return p1;
                        }
                    }
                }
            }

            return p1;
        }

        /// <summary>
        /// Оределяет две точки дуги сварного шва.
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public List<Point2D> getPointsOfArc(Circle c)
        {
            // Walks the finite points. The first one no more than 0.1 outside circle c is recorded
            // as the arc's start, and the code then looks for where the profile leaves the circle
            // for good. The result holds both points, only the start, or nothing.
            List<Point2D> res = new List<Point2D>(2);
            Point2D p1 = new Point2D(0, 0, 0);
            Point2D p2 = new Point2D(0, 0, 0);
            bool ind = false;


            for (int i = 0; i < this.points.Count; i++)
            {
                if (!float.IsInfinity(points[i].X) && !float.IsInfinity(points[i].Y))
                {
                    float dist = (float)Math.Sqrt((c.center.X - points[i].X) * (c.center.X - points[i].X) + (c.center.Y - points[i].Y) * (c.center.Y - points[i].Y));

                    // Once a start exists, only departures are looked for, so at most one start is
                    // ever recorded.
                    if (ind)
                    {
                        if (dist - c.R > 0.3f)
                        {
                            p2 = points[i];

                            int count = 0;
                            // A departure counts only if 11 consecutive points from i onward all
                            // lie more than 0.3 outside the circle. Any point back near the circle
                            // resets the count and ends the check.
                            for (int pi = i; pi < this.points.Count; pi++)
                            {
                                float newdist = (float)Math.Sqrt((c.center.X - points[pi].X) * (c.center.X - points[pi].X) + (c.center.Y - points[pi].Y) * (c.center.Y - points[pi].Y));

                                if (newdist - c.R > 0.3f)
                                {
                                    count++;
                                    if (count > 10) break;
                                }
                                else { count = 0; break; }
                                // The check stops after i + 11, and the count reaches 11 at i +
                                // 10, so a valid run is confirmed before this limit.
                                if (pi > i + 10) break;
                            }

                            if (count > 10)
                            {
                                res.Add(p2);
                                ind = false;
                                return res;
                            }
                        }
                    }
                    else
                        if (dist - c.R < 0.1f)
                        {
                            // Points inside the circle also pass this test, since dist - R is then
                            // negative.
                            p1 = points[i];
                            res.Add(p1);
                            ind = true;
                        }
                }
            }

            return res;
        }

        /// <summary>
        /// Fits a circle through the points between the two windows that keep more than 0.1 from
        /// both lines. The gap is worked out as in createLineBend.
        /// </summary>
        public Circle createCircleBend(Line l1, Line l2, FWindow w1, FWindow w2)
        {
            Circle res = new Circle();

            float minx = Math.Min(w1.position.X + w1.size.Width, w2.position.X + w2.size.Width);
            float maxx = Math.Max(w1.position.X, w2.position.X);

            List<Point2D> pnts = new List<Point2D>();
            foreach (Point2D p in points)
            {
                if (p.X > minx && p.X < maxx)
                    pnts.Add(p);
            }
            List<Point2D> tp = new List<Point2D>();
            // The loop stops one short, so the last point between the windows is never used.
            for (int i = 0; i < pnts.Count - 1; i++)
                {
                    if (this.getDistance(l1, pnts[i]) > 0.1f && this.getDistance(l2, pnts[i]) > 0.1f)
                        tp.Add(pnts[i]);
                }

            // With points on a straight line or too few points, the fit's determinant is zero and
            // the centre comes back infinite or NaN.
            res = this.getRadius(tp);

            return res;
        }

        /// <summary>
        /// Least-squares line through the window's points. x holds the sum of X·Y, x2 the sum of
        /// X², x3 the sum of X and xy the sum of Y. With no point in the window, n = 0 and k and b
        /// are NaN.
        /// </summary>
        public Line getLine(FWindow fWnd)
        {
            Line res = new Line();
            float x = 0; //Таблица.
            float x2 = 0; //Таблица.
            float x3 = 0; //Таблица.
            float xy = 0; //Таблица.
            int n = 0;
            for (int i = 0; i < this.points.Count; i++)
                if (points[i].X != float.NegativeInfinity && points[i].Y != float.NegativeInfinity)
                    if (!(points[i].X < fWnd.position.X ||
                        points[i].Y > fWnd.position.Y ||
                        points[i].X > fWnd.position.X + fWnd.size.Width ||
                        points[i].Y < fWnd.position.Y - fWnd.size.Height))
                    {
                        x += points[i].Y * points[i].X;
                        x2 += points[i].X * points[i].X;
                        x3 += points[i].X;
                        xy += points[i].Y;
                        n++;
                    }
            // Slope from the standard least-squares formula. The intercept then makes the line
            // pass through the mean point.
            res.k = (n * x - x3 * xy) / (n * x2 - x3 * x3);
            res.b = (xy - res.k * x3) / n;

            return res;
        }

        /// <summary>
        /// Sorts this profile in place, then fits a line through its first non-gap points.
        /// </summary>
        public Line getLineStart()
        {
            Line res = new Line();
            float x = 0; //Таблица.
            float x2 = 0; //Таблица.
            float x3 = 0; //Таблица.
            float xy = 0; //Таблица.
            int n = 0;
            List<Point2D> array = new List<Point2D>();
            this.points.Sort();
            for (int i = 0; i < this.points.Count; i++)
            {
                if (points[i].X != float.NegativeInfinity && points[i].Y != float.NegativeInfinity)
                {
                    array.Add(this.points[i]);
                    // The test comes after the add, so up to 101 points enter the fit.
                    if (array.Count > 100)
                        break;
                }
            }

            for (int i = 0; i < array.Count; i++)
            {
                x += array[i].Y * array[i].X;
                x2 += array[i].X * array[i].X;
                x3 += array[i].X;
                xy += array[i].Y;
                n++;
            }
            res.k = (n * x - x3 * xy) / (n * x2 - x3 * x3);
            res.b = (xy - res.k * x3) / n;

            return res;
        }

        /// <summary>
        /// Mirror of getLineStart: sorts in place and fits up to 101 non-gap points taken from the
        /// end.
        /// </summary>
        public Line getLineEnd()
        {
            Line res = new Line();
            float x = 0; //Таблица.
            float x2 = 0; //Таблица.
            float x3 = 0; //Таблица.
            float xy = 0; //Таблица.
            int n = 0;
            List<Point2D> array = new List<Point2D>();
            this.points.Sort();
            for (int i = this.points.Count - 1; i >= 0; i--)
            {
                if (points[i].X != float.NegativeInfinity && points[i].Y != float.NegativeInfinity)
                {
                    array.Add(this.points[i]);
                    if (array.Count > 100)
                        break;
                }
            }

            for (int i = 0; i < array.Count; i++)
            {
                x += array[i].Y * array[i].X;
                x2 += array[i].X * array[i].X;
                x3 += array[i].X;
                xy += array[i].Y;
                n++;
            }
            res.k = (n * x - x3 * xy) / (n * x2 - x3 * x3);
            res.b = (xy - res.k * x3) / n;

            return res;
        }

        public Line getLine(List<Point2D> pnts)
        {
            // The temporary profile takes the caller's list object itself, so shrink below removes
            // negative-infinity points from the caller's list.
            Profile pr = new Profile();
            pr.points = pnts;
            pr.shrink();
            Line res = new Line();
            float x = 0; //Таблица.
            float x2 = 0; //Таблица.
            float x3 = 0; //Таблица.
            float xy = 0; //Таблица.
            int n = 0;
            for (int i = 0; i < pr.points.Count; i++)
                if (pr.points[i].X != float.NegativeInfinity && pr.points[i].Y != float.NegativeInfinity)
                {
                    x += pr.points[i].Y * pr.points[i].X;
                    x2 += pr.points[i].X * pr.points[i].X;
                    x3 += pr.points[i].X;
                    xy += pr.points[i].Y;
                    n++;
                }
            // Worked example: the points (1,1) and (2,2) give x=5, x2=5, x3=3, xy=3 and n=2. Then
            // k = (2·5 - 3·3) / (2·5 - 3·3) = 1 and b = (3 - 1·3) / 2 = 0. Only when every X is
            // the same is the divisor zero, and k becomes infinity or NaN.
            res.k = (n * x - x3 * xy) / (n * x2 - x3 * x3);
            res.b = (xy - res.k * x3) / n;

            return res;
        }

        /// <summary>
        /// Circle fit through the given points, which have their gap points removed in place first.
        /// The centre solves a 2×2 linear system built from sums centred on the mean point, using
        /// Cramer's rule. R is the root-mean-square distance to that centre.
        /// </summary>
        public Circle getRadius(List<Point2D> pnts)
        {
            Profile pr = new Profile();
            pr.points = pnts;
            pr.shrink();
            Circle res = new Circle();
            res.center.X = 0;
            res.center.Y = 0;
            res.R = 0;
            float xav = 0;
            float yav = 0;
            float x2y = 0;
            float y2y = 0;
            float x2x = 0;
            float y2x = 0;
            float x2p = 0;
            float y2p = 0;
            float ivan = 0;
            float sum1 = 0;
            float sum2 = 0;
            for (int i = 0; i < pr.points.Count; i++)
            {
                xav += pr.points[i].X;
                yav += pr.points[i].Y;
            }
            xav = xav / pr.points.Count;
            yav = yav / pr.points.Count;

            for (int i = 0; i < pr.points.Count; i++)
            {
                x2x += pr.points[i].X * (pr.points[i].X - xav);
                x2y += pr.points[i].Y * (pr.points[i].X - xav);
                y2x += pr.points[i].X * (pr.points[i].Y - yav);
                y2y += pr.points[i].Y * (pr.points[i].Y - yav);
                x2p += (pr.points[i].X * pr.points[i].X + pr.points[i].Y * pr.points[i].Y) * (pr.points[i].X - xav);
                y2p += (pr.points[i].X * pr.points[i].X + pr.points[i].Y * pr.points[i].Y) * (pr.points[i].Y - yav);
            }

            // Doubling the four coefficients forms the system's matrix. ivan is its determinant.
            x2x *= 2; x2y *= 2; y2x *= 2; y2y *= 2;
            ivan = x2x * y2y - y2x * x2y;

            // Trace with (1, 0), (0, 1), (-1, 0) and (0, -1): the means are 0, x2x and y2y become
            // 4, the cross terms and x2p and y2p are 0, so the centre is (0, 0).
            res.center.X = (y2y * x2p - x2y * y2p) / ivan;
            res.center.Y = (x2x * y2p - y2x * x2p) / ivan;

            for (int i = 0; i < pr.points.Count; i++)
            {
                sum1 += (pr.points[i].X - res.center.X) * (pr.points[i].X - res.center.X);
                sum2 += (pr.points[i].Y - res.center.Y) * (pr.points[i].Y - res.center.Y);
            }
            // Continuing the trace: the squared distances sum to 4, so R = sqrt(4 / 4) = 1. An
            // empty list gives NaN.
            res.R = (float)Math.Sqrt((sum1 + sum2) / pr.points.Count);

            return res;
        }

        /// <summary>
        /// Uses the mean of the window's points as the centre and their root-mean-square distance
        /// from it as R. For the four points (±1, 0) and (0, ±1) this gives centre (0, 0) and R =
        /// 1. An empty window divides by zero and gives NaN.
        /// </summary>
        public Circle getRadius(FWindow fWnd)
        {
            Circle res = new Circle();
            res.center.X = 0;
            res.center.Y = 0;
            res.R = 0;
            int n = 0;
            for (int i = 0; i < this.points.Count; i++)
                if (points[i].X != float.NegativeInfinity && points[i].Y != float.NegativeInfinity)
                    if (!(points[i].X < fWnd.position.X ||
                    points[i].Y > fWnd.position.Y ||
                    points[i].X > fWnd.position.X + fWnd.size.Width ||
                    points[i].Y < fWnd.position.Y - fWnd.size.Height))
                    {

                        res.center.X += points[i].X;
                        res.center.Y += points[i].Y;
                        n++;
                    }
            res.center.X = res.center.X / n;
            res.center.Y = res.center.Y / n;

            for (int i = 0; i < this.points.Count; i++)
                if (points[i].X != float.NegativeInfinity && points[i].Y != float.NegativeInfinity)
                    if (!(points[i].X < fWnd.position.X ||
                        points[i].Y > fWnd.position.Y ||
                        points[i].X > fWnd.position.X + fWnd.size.Width ||
                        points[i].Y < fWnd.position.Y - fWnd.size.Height))
                    {
                        res.R += (points[i].X - res.center.X) * (points[i].X - res.center.X) + (points[i].Y - res.center.Y) * (points[i].Y - res.center.Y);
                    }
            res.R = res.R / n;
            res.R = (float)Math.Sqrt(res.R);

            return res;
        }

        /// <summary>
        /// Circle fit over the window's points from raw sums. A 2×2 system gives the centre, and R
        /// comes from the expanded mean squared distance: R² = cx² + cy² + mean(X² + Y²) -
        /// 2(cx·mean X + cy·mean Y).
        /// </summary>
        public Circle getRadius2(FWindow fWnd)
        {
            Circle res = new Circle();
            res.center.X = 0;
            res.center.Y = 0;
            res.R = 0;
            int n = 0;
            float sumx = 0;
            float sumx2 = 0;
            float sumy = 0;
            float sumxy = 0;
            float sumy2 = 0;
            float sumx3 = 0;
            float sumxy2 = 0;
            float sumx2p = 0;
            float sumy3 = 0;
            float sumyx2 = 0;
            float a11 = 0;
            float a12 = 0;
            float a22 = 0;
            float b1 = 0;
            float b2 = 0;

            for (int i = 0; i < this.points.Count; i++)
                if (points[i].X != float.NegativeInfinity && points[i].Y != float.NegativeInfinity)
                    if (!(points[i].X < fWnd.position.X ||
                    points[i].Y > fWnd.position.Y ||
                    points[i].X > fWnd.position.X + fWnd.size.Width ||
                    points[i].Y < fWnd.position.Y - fWnd.size.Height))
                    {
                        sumx += points[i].X;
                        sumx2 += points[i].X * points[i].X;
                        sumy += points[i].Y;
                        sumxy += points[i].Y * points[i].X;
                        sumy2 += points[i].Y * points[i].Y;
                        sumx3 += points[i].X * points[i].X * points[i].X;
                        sumxy2 += points[i].X * points[i].Y * points[i].Y;
                        sumx2p += points[i].X * points[i].X + points[i].Y * points[i].Y;
                        sumy3 += points[i].Y * points[i].Y * points[i].Y;
                        sumyx2 += points[i].Y * points[i].X * points[i].X;
                        n++;
                    }

            // Trace with the four points (±1, 0) and (0, ±1): a11 = a22 = -4 and a12 = b1 = b2 =
            // 0, so the centre is (0, 0). R = sqrt(0 + 4/4 - 0) = 1.
            a11 = 2f / n * sumx * sumx - 2 * sumx2;
            a12 = 2f / n * sumx * sumy - 2 * sumxy;
            a22 = 2f / n * sumy * sumy - 2 * sumy2;
            b1 = sumx3 + sumxy2 - sumx * sumx2p / n;
            b2 = sumy3 + sumyx2 - sumy * sumx2p / n;
            res.center.X = (a12 * b2 - b1 * a22) / (a11 * a22 - a12 * a12);
            res.center.Y = (a12 * b1 - a11 * b2) / (a11 * a22 - a12 * a12);

            res.R = (float)Math.Sqrt(res.center.X * res.center.X + res.center.Y * res.center.Y + sumx2p / n - 2 * (res.center.X * sumx + res.center.Y * sumy) / n);

            return res;
        }

        /// <summary>
        /// Removes every point whose X or Y is exactly negative infinity. Positive infinity and NaN
        /// stay. Stepping i back re-tests the element that shifts into the freed slot.
        /// </summary>
        public void shrink()
        {
            for (int i = 0; i < this.points.Count; i++)
                if (points[i].X == float.NegativeInfinity || points[i].Y == float.NegativeInfinity)
                {
                    points.RemoveAt(i);
                    i--;
                }
        }

        /// <summary>
        /// Estimates a circle by averaging many three-point circles. Each of the window's points
        /// gives one random triple: p1 from the first half, p2 from the middle half and p3 from the
        /// second half. Each call uses a new Random, so repeated calls can return different
        /// circles.
        /// </summary>
        public Circle getRadius3(FWindow fWnd)
        {
            Profile pr = getProfile(fWnd);
            pr.shrink();
            Circle res = new Circle();
            res.center.X = 0;
            res.center.Y = 0;
            res.R = 0;
            float[,] mas = new float[pr.points.Count, 3];
            int i = 0;
            float k = 0;
            float b = 0;
            Point2D p1;
            Point2D p2;
            Point2D p3;
            Random rnd = new Random();
            for (i = 0; i < pr.points.Count; i++)
            {
                // Random.Next excludes its upper bound, so p3 never reaches past the last index.
                p2 = pr.points[rnd.Next((pr.points.Count / 2) - (pr.points.Count / 4), (pr.points.Count / 2) + (pr.points.Count / 4))];
                p1 = pr.points[rnd.Next(0, pr.points.Count - (pr.points.Count / 2))];
                p3 = pr.points[rnd.Next(pr.points.Count - (pr.points.Count / 2), pr.points.Count)];

                // k is the slope of chord p1p2 and b the slope of chord p2p3. Vertical chords make
                // them infinite.
                k = (p2.Y - p1.Y) / (p2.X - p1.X);
                b = (p3.Y - p2.Y) / (p3.X - p2.X);

                // The centre's X comes from the two chord slopes. Its Y comes from the
                // perpendicular bisector of p1p2. Trace with p1 = (-1, 0), p2 = (0, 1) and p3 =
                // (1, 0): k = 1, b = -1, X = (0 + 1 - 1) / -4 = 0 and Y = -(0 + 0.5) + 0.5 = 0, so
                // R = 1.
                mas[i, 0] = (k * b * (p1.Y - p3.Y) + b * (p1.X + p2.X) - k * (p2.X + p3.X)) / (2 * (b - k));
                mas[i, 1] = -(1 / k) * (mas[i, 0] - ((p1.X + p2.X) / 2)) + ((p1.Y + p2.Y) / 2);
                mas[i, 2] = (float)Math.Sqrt((p1.X - mas[i, 0]) * ((p1.X - mas[i, 0])) + (p1.Y - mas[i, 1]) * (p1.Y - mas[i, 1]));
            }
            double sr_x = 0;
            double sr_y = 0;
            double sr_radius = 0;
            int cnt = 0;
            // Comparing each value with itself filters out NaN results, which are never equal to
            // themselves. Infinite values still pass.
            for (i = 0; i < pr.points.Count; i++)
                if (mas[i, 0] == mas[i, 0] && mas[i, 1] == mas[i, 1] && mas[i, 2] == mas[i, 2])
                {
                    sr_x += mas[i, 0];
                    sr_y += mas[i, 1];
                    sr_radius += mas[i, 2];
                    cnt++;
                }
            // If every triple was filtered out, cnt is 0 and the averages are NaN.
            sr_x = sr_x / cnt;
            sr_y = sr_y / cnt;
            sr_radius = sr_radius / cnt;

            res.center.X = (float)sr_x;
            res.center.Y = (float)sr_y;
            res.R = (float)sr_radius;

            return res;
        }

        /// <summary>
        /// Same centred circle fit as getRadius(List), over the non-gap points lying within 10 in X
        /// of the given point.
        /// </summary>
        public Circle getRadius4Pr(Point2D point)
        {
            Profile pr = new Profile();
            foreach (Point2D p in this.points)
            {
                if (p.X != float.NegativeInfinity && p.Y != float.NegativeInfinity && Math.Abs(point.X - p.X) < 10)
                    pr.points.Add(p);
            }
            pr.shrink();

            Circle res = new Circle();
            res.center.X = 0;
            res.center.Y = 0;
            res.R = 0;

            float xav = 0;
            float yav = 0;
            float x2y = 0;
            float y2y = 0;
            float x2x = 0;
            float y2x = 0;
            float x2p = 0;
            float y2p = 0;
            float ivan = 0;
            float sum1 = 0;
            float sum2 = 0;
            for (int i = 0; i < pr.points.Count; i++)
            {
                xav += pr.points[i].X;
                yav += pr.points[i].Y;
            }
            xav = xav / pr.points.Count;
            yav = yav / pr.points.Count;

            for (int i = 0; i < pr.points.Count; i++)
            {
                x2x += pr.points[i].X * (pr.points[i].X - xav);
                x2y += pr.points[i].Y * (pr.points[i].X - xav);
                y2x += pr.points[i].X * (pr.points[i].Y - yav);
                y2y += pr.points[i].Y * (pr.points[i].Y - yav);
                x2p += (pr.points[i].X * pr.points[i].X + pr.points[i].Y * pr.points[i].Y) * (pr.points[i].X - xav);
                y2p += (pr.points[i].X * pr.points[i].X + pr.points[i].Y * pr.points[i].Y) * (pr.points[i].Y - yav);
            }

            x2x *= 2; x2y *= 2; y2x *= 2; y2y *= 2;
            ivan = x2x * y2y - y2x * x2y;

            res.center.X = (y2y * x2p - x2y * y2p) / ivan;
            res.center.Y = (x2x * y2p - y2x * x2p) / ivan;

            for (int i = 0; i < pr.points.Count; i++)
            {
                sum1 += (pr.points[i].X - res.center.X) * (pr.points[i].X - res.center.X);
                sum2 += (pr.points[i].Y - res.center.Y) * (pr.points[i].Y - res.center.Y);
            }
            res.R = (float)Math.Sqrt((sum1 + sum2) / pr.points.Count);

            return res;
        }

        /// <summary>
        /// Sorts in place, then removes a quarter of the count from each end, so the middle half
        /// remains. Trace: 10 points give count 2, leaving 6. Fewer than 4 points removes nothing.
        /// </summary>
        public void Crack()
        {
            this.points.Sort();
            int count = (int)(this.points.Count / 4.0f);
            for (int i = 0; i < count; i++)
            {
                this.points.RemoveAt(0);
                this.points.RemoveAt(this.points.Count - 1);
            }
        }

        /// <summary>
        /// Scratch values for cutMin, kept as fields, so the last mean stays readable on the
        /// object.
        /// </summary>
        private float averagey = 0;
        private uint averageycnt = 0;

        /// <summary>
        /// Returns, through AddPoint, the points whose Y lies more than 1 above the mean height of
        /// the non-gap points. The miny and maxy arguments take no part in the selection.
        /// </summary>
        public Profile cutMin(float miny, float maxy)
        {
            Profile res = new Profile();
            this.averagey = 0;
            this.averageycnt = 0;
            foreach (Point2D p in this.points)
            {
                if (p.X != float.NegativeInfinity && p.Y != float.NegativeInfinity)
                {
                    averagey += p.Y;
                    averageycnt++;
                }
            }
            // Trace with heights 0, 0 and 4: the mean is about 1.33, so only the point at 4 passes
            // the > 2.33 test. With no non-gap point the mean is 0/0, which is NaN, and nothing is
            // kept.
            averagey = averagey / averageycnt;
            for (int i = 0; i < this.points.Count; i++)
            {
                if (points[i].X != float.NegativeInfinity && points[i].Y != float.NegativeInfinity)
                    if (points[i].Y > averagey + 1)
                    {
                        res.AddPoint(points[i]);
                    }
            }
            return res;
        }

        public Circle getRadius4(FWindow fWnd)
        {
            Profile pr = null;
            // Without a window the fit uses this profile itself, so the shrink below removes gap
            // points from this profile in place.
            if (fWnd == null)
                pr = this;
            else
                pr = getProfile(fWnd);
            // Same centred circle fit as getRadius(List). An empty selection gives NaN.
            pr.shrink();

            Circle res = new Circle();
            res.center.X = 0;
            res.center.Y = 0;
            res.R = 0;

            float xav = 0;
            float yav = 0;
            float x2y = 0;
            float y2y = 0;
            float x2x = 0;
            float y2x = 0;
            float x2p = 0;
            float y2p = 0;
            float ivan = 0;
            float sum1 = 0;
            float sum2 = 0;
            for (int i = 0; i < pr.points.Count; i++)
            {
                xav += pr.points[i].X;
                yav += pr.points[i].Y;
            }
            xav = xav / pr.points.Count;
            yav = yav / pr.points.Count;

            for (int i = 0; i < pr.points.Count; i++)
            {
                x2x += pr.points[i].X * (pr.points[i].X - xav);
                x2y += pr.points[i].Y * (pr.points[i].X - xav);
                y2x += pr.points[i].X * (pr.points[i].Y - yav);
                y2y += pr.points[i].Y * (pr.points[i].Y - yav);
                x2p += (pr.points[i].X * pr.points[i].X + pr.points[i].Y * pr.points[i].Y) * (pr.points[i].X - xav);
                y2p += (pr.points[i].X * pr.points[i].X + pr.points[i].Y * pr.points[i].Y) * (pr.points[i].Y - yav);
            }

            x2x *= 2; x2y *= 2; y2x *= 2; y2y *= 2;
            ivan = x2x * y2y - y2x * x2y;

            res.center.X = (y2y * x2p - x2y * y2p) / ivan;
            res.center.Y = (x2x * y2p - y2x * x2p) / ivan;

            for (int i = 0; i < pr.points.Count; i++)
            {
                sum1 += (pr.points[i].X - res.center.X) * (pr.points[i].X - res.center.X);
                sum2 += (pr.points[i].Y - res.center.Y) * (pr.points[i].Y - res.center.Y);
            }
            res.R = (float)Math.Sqrt((sum1 + sum2) / pr.points.Count);

            return res;
        }

        /// <summary>
        /// Угол
        /// </summary>
        /// <param name="fWnd"></param>
        /// <returns></returns>
        public float getAngle(FWindow fWnd)
        {
            float res = 0;
            float x = 0; //Таблица.
            float x2 = 0; //Таблица.
            float x3 = 0; //Таблица.
            float xy = 0; //Таблица.
            int n = 0;
            for (int i = 0; i < this.points.Count; i++)
                if (points[i].X != float.NegativeInfinity && points[i].Y != float.NegativeInfinity)
                    if (!(points[i].X < fWnd.position.X ||
                        points[i].Y > fWnd.position.Y ||
                        points[i].X > fWnd.position.X + fWnd.size.Width ||
                        points[i].Y < fWnd.position.Y - fWnd.size.Height))
                    {
                        x += points[i].Y * points[i].X;
                        x2 += points[i].X * points[i].X;
                        x3 += points[i].X;
                        xy += points[i].Y;
                        n++;
                    }
            // Same least-squares line as getLine, restricted to the window. The slope becomes an
            // angle in degrees.
            float k = (n * x - x3 * xy) / (n * x2 - x3 * x3);

            // The slope becomes an angle in radians, in (-90°, 90°) once converted. Trace: k = 1
            // gives 45 degrees. A vertical run of points gives NaN.
            res = (float)Math.Atan(k);

            res = res * 180 / (float)Math.PI;

            return res;
        }

        /// <summary>
        /// Like getAngle, but over every non-gap point of the profile.
        /// </summary>
        public float getAngleFull()
        {
            float res = 0;
            float x = 0; //Таблица.
            float x2 = 0; //Таблица.
            float x3 = 0; //Таблица.
            float xy = 0; //Таблица.
            int n = 0;
            for (int i = 0; i < this.points.Count; i++)
                if (points[i].X != float.NegativeInfinity && points[i].Y != float.NegativeInfinity)
                {
                    x += points[i].Y * points[i].X;
                    x2 += points[i].X * points[i].X;
                    x3 += points[i].X;
                    xy += points[i].Y;
                    n++;
                }
            float k = (n * x - x3 * xy) / (n * x2 - x3 * x3);

            res = (float)Math.Atan(k);

            res = res * 180 / (float)Math.PI;

            return res;
        }

        #endregion

        #region Заменить

        /// <summary>
        /// Shifts each non-gap point in place. Gap points keep their coordinates. The plot list and
        /// the extremes are not updated.
        /// </summary>
        public void move(float dx, float dy)
        {
            foreach (Point2D p in this.points)
                if (p.X != float.NegativeInfinity && p.Y != float.NegativeInfinity)
                {
                    p.X += dx;
                    p.Y += dy;
                }

        }

        /// <summary>
        /// Returns a new point holding the coordinates of the first highest non-gap point, not the
        /// point itself. An empty profile gives (-∞, -∞).
        /// </summary>
        public Point2D getMaxProfilePoint()
        {
            Point2D p1 = new Point2D(float.NegativeInfinity, float.NegativeInfinity, 0);
            for (int i = 0; i < this.points.Count; i++)
            {
                if (points[i].X != float.NegativeInfinity && points[i].Y != float.NegativeInfinity)
                    if (points[i].Y > p1.Y)
                    {
                        p1.X = points[i].X;
                        p1.Y = points[i].Y;
                    }
            }
            return p1;
        }

        /// <summary>
        /// Returns a new point copying the first lowest non-gap point, or (+∞, +∞) when there is
        /// none.
        /// </summary>
        public Point2D getMinProfilePoint()
        {
            Point2D p1 = new Point2D(float.PositiveInfinity, float.PositiveInfinity, 0);
            for (int i = 0; i < this.points.Count; i++)
            {
                if (points[i].X != float.NegativeInfinity && points[i].Y != float.NegativeInfinity)
                    if (points[i].Y < p1.Y)
                    {
                        p1.X = points[i].X;
                        p1.Y = points[i].Y;
                    }
            }
            return p1;
        }

        /// <summary>
        /// Highest point inside the anchor's rectangle, returned as a PointF. (-∞, -∞) means no
        /// point lay inside.
        /// </summary>
        public PointF getMaxPoint(FAnchor a)
        {
            PointF p1 = new PointF(float.NegativeInfinity, float.NegativeInfinity);
            for (int i = 0; i < this.points.Count; i++)
            {
                // якорь хранится по центру: берутся точки внутри его прямоугольника
                if (points[i].X != float.NegativeInfinity && points[i].Y != float.NegativeInfinity &&
                    Math.Abs(points[i].X - a.position.X) <= a.size.Width / 2 && Math.Abs(points[i].Y - a.position.Y) <= a.size.Height / 2)
                    if (points[i].Y > p1.Y)
                    {
                        p1.X = points[i].X;
                        p1.Y = points[i].Y;
                    }
            }
            return p1;
        }



        /// <summary>
        /// X span of the profile. An empty profile gives 0 - (+∞), which is -∞.
        /// </summary>
        public float getSizeX()
        {
            return this.getMaxX() - this.getMinX();
        }

        /// <summary>
        /// Y span of the profile. Empty gives -∞, for the same reason as getSizeX.
        /// </summary>
        public float getSizeY()
        {
            return this.getMaxY() - this.getMinY();
        }

        /// <summary>
        /// Lowest Y, seeded from the first non-gap point. Empty gives +∞.
        /// </summary>
        public float getMinY()
        {
            float res = float.PositiveInfinity;
            try
            {
                foreach (Point2D p in this.points)
                {
                    if (p.X != float.NegativeInfinity && p.Y != float.NegativeInfinity)
                    {
                        res = p.Y;
                        break;
                    }
                }

                // Values at or below -2e10 are ignored as well as negative infinity, so such
                // values cannot become the minimum unless the seed itself is one.
                foreach (Point2D p in this.points)
                    if (p.Y != float.NegativeInfinity)
                        if (p.Y > -2e10)
                            if (p.Y < res)
                                res = p.Y;
            }
            catch (Exception e)
            {
                res = 0;
            }
            return res;
        }

        /// <summary>
        /// Lowest X, ignoring negative-infinity X. Empty gives +∞.
        /// </summary>
        public float getMinX()
        {
            float res = float.PositiveInfinity;
            try
            {
                foreach (Point2D p in this.points)
                {
                    if (p.X != float.NegativeInfinity && p.Y != float.NegativeInfinity)
                    {
                        res = p.X;
                        break;
                    }
                }

                foreach (Point2D p in this.points)
                    if (p.X != float.NegativeInfinity)
                        if (p.X < res)
                            res = p.X;
            }
            catch (Exception e)
            {
                res = 0;
            }
            return res;
        }

        /// <summary>
        /// Highest Y, seeded from the first non-gap point, and 0 for an empty profile. This differs
        /// from getMinY's +∞. Negative infinity never beats the seed, so gaps drop out without a
        /// test.
        /// </summary>
        public float getMaxY()
        {
            float res = 0;
            try
            {
                foreach (Point2D p in this.points)
                {
                    if (p.X != float.NegativeInfinity && p.Y != float.NegativeInfinity)
                    {
                        res = p.Y;
                        break;
                    }
                }
                foreach (Point2D p in this.points)
                    if (p.Y > res)
                        res = p.Y;
            }
            catch (Exception e)
            {
                res = 0;
            }
            return res;
        }

        /// <summary>
        /// Highest X, with the same seeding as getMaxY. Empty gives 0.
        /// </summary>
        public float getMaxX()
        {
            float res = 0;
            try
            {
                foreach (Point2D p in this.points)
                {
                    if (p.X != float.NegativeInfinity && p.Y != float.NegativeInfinity)
                    {
                        res = p.X;
                        break;
                    }
                }
                foreach (Point2D p in this.points)
                    if (p.X > res)
                        res = p.X;
            }
            catch (Exception e)
            {
                res = 0;
            }
            return res;
        }

        /// <summary>
        /// Scales X and Y into [0, 1] using one shared minimum and maximum taken over both axes
        /// together, so the shape keeps its proportions. The two bounds are handed back for
        /// deNormingOf2DArrayOfRealNumbers.
        /// </summary>
        public void normingOf2DArrayOfRealNumbers(ref float minValue, ref float maxValue)
        {
            int count; // количество строк в матрице
            count = this.points.Count;//размерность матрицы
            minValue = 3.402823e+38f;
            maxValue = -3.402823e+38f;

            // Trace with X from 0 to 10 and Y from 5 to 20: min is 0 and max is 20, so (10, 20)
            // becomes (0.5, 1).
            for (int i = 0; i < count; i++)
            {
                if (points[i].X < minValue)
                    minValue = points[i].X;
                if (points[i].Y < minValue)
                    minValue = points[i].Y;
                if (points[i].Y > maxValue)
                    maxValue = points[i].Y;
                if (points[i].X > maxValue)
                    maxValue = points[i].X;
            }

            // A profile whose coordinates are all equal gives a range of 0, so each result is NaN.
            // An empty profile leaves the bounds at their starting values.
            float range = maxValue - minValue;
            for (int i = 0; i < count; i++)
            {
                points[i].X = (points[i].X - minValue) / range;
                points[i].Y = (points[i].Y - minValue) / range;
            }
        }

        /// <summary>
        /// Денормирует 2Д-массив вещественных чисел.
        /// </summary>
        /// <param name="minValue">минимальное значение в матрице</param>
        /// <param name="maxValue">максимальный элемент в матрице</param>
        public void deNormingOf2DArrayOfRealNumbers(float minValue, float maxValue)
        {
            int count; // количество строк в матрице
            count = this.points.Count;//размерность матрицы

            // Applies v · range + min to both axes with the bounds returned by the norming call.
            // Trace: 0.5 with bounds 0 and 20 gives back 10.
            float range = maxValue - minValue;
            for (int i = 0; i < count; i++)
            {
                points[i].X = points[i].X * range + minValue;
                points[i].Y = points[i].Y * range + minValue;
            }
        }

        #endregion

        /// <summary>
        /// One raw sensor sample. AddPointRange reads only wMeasure from it.
        /// </summary>
        public struct RF60x_STREAM_VALUE
        {
            public short wMeasure;
            public byte bStatus;
        }
    }

}
