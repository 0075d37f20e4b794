/*
 * Draws a measured two-dimensional point profile on a WinForms control and overlays measurements
 * computed from it, with a millimetre or inch grid and rulers. Profile positions are scaled and
 * centred into pixels by getX and getY, which use the sizeX, sizeY, minX, minY, zoomFactor and
 * zero fields; getPointFromMousePosition inverts that mapping, so the three must change together.
 * OnPaint runs fixed steps in order: rulers, grid, anchors, master profile, the profile itself
 * (colour-coded against the master once checkMaster has run), then the overlays enabled by the
 * public flags, then size boxes, replika marks, selection rectangle, zones and value text.
 * Left-dragging after startDrawWindow turns the dragged rectangle into an FWindow that is handed
 * out through WindowCreated, and right-dragging pans. Several drawing steps change shared state
 * while they paint: they set functionCode on windows, replace profile.derivationLine or move the
 * profile's points.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections.Generic;
using Core;
using Core.Structure;
using Core.Profiles;

namespace CoreGraphs
{
    /// <summary>
    /// The setters setWndowsList, setAnchorsList, setSizesList, setMaster, setZones, setZones2,
    /// setValText, setReplika and setf650Windows only store their argument and do not repaint, so a
    /// caller that needs the change on screen must call Invalidate itself; setSize, setProfile and
    /// zoom repaint on their own.
    /// </summary>
    public class CC_GraphArea : Control
    {
        /// <summary>
        /// Pixel position where the last left or right button press happened. A right drag moves it
        /// along with the mouse so that each move event pans only by the distance since the
        /// previous event.
        /// </summary>
        private PointF p1 = new PointF(0, 0);
        /// <summary>
        /// Pixel position of the latest left-button drag. Together with p1 it defines the selection
        /// rectangle and the new window, and OnMouseUp resets both to (0, 0) after the window is
        /// created.
        /// </summary>
        private PointF p2 = new PointF(0, 0);

        #region vars...
        /// <summary>
        /// Set on a left press while drawingType is above 0 and cleared on release; while it is
        /// true, OnPaint draws the rubber-band rectangle between p1 and p2.
        /// </summary>
        protected Boolean DrawSelCursor;
        
        /// <summary>
        /// Created by InitializeComponent and disposed in Dispose together with the control.
        /// </summary>
        private IContainer components;
        /// <summary>
        /// Holds the caller's list itself, not a copy, so later additions or removals by the caller
        /// appear on the next paint. drawBends, drawPletau and drawTriple write functionCode on the
        /// first entries, and that value is still there on later paints.
        /// </summary>
        public List <FWindow> fWindows;
        /// <summary>
        /// createNewAnchor adds to this list without a null check, so setAnchorsList must have
        /// supplied a list first.
        /// </summary>
        public List<FAnchor> fAnchors;
        /// <summary>
        /// createNewSize adds to this list without a null check, and drawSizes writes the measured
        /// height back into its entries.
        /// </summary>
        public List<FSize> fSizes;

        /// <summary>
        /// 0 means idle. startDrawWindow sets it to 1, so the next left drag produces a window, and
        /// OnMouseUp sets it back to 0 once the window has been created.
        /// </summary>
        public int drawingType = 0;
        public int windowType = 0;
        /// <summary>
        /// Pan offset in pixels, subtracted in getX and getY. A right drag changes it by the mouse
        /// movement.
        /// </summary>
        public PointF zero = new PointF(0, 0);
        /// <summary>
        /// Pixels per profile unit. setSize and zoom(0) recompute it to fit the data; a nonzero
        /// zoom call changes it by a tenth per unit of delta.
        /// </summary>
        public float zoomFactor = 1;
        /// <summary>
        /// Grid and ruler step in profile units, chosen by calcDim. It stays 0 until calcDim runs
        /// with a positive sizeX, and the grid and ruler loops advance by this value.
        /// </summary>
        private int dim = 0;
        /// <summary>
        /// Set by a nonzero zoom so that setSize, which also runs on every resize, keeps the user's
        /// zoom instead of refitting; zoom(0) clears it.
        /// </summary>
        private Boolean lockZoom = false;
        public EventArgs e;
        /// <summary>
        /// X positions of vertical zone markers. setZones stores null instead of an empty list, so
        /// OnPaint's null check also covers the empty case.
        /// </summary>
        protected List<float> zones;
        /// <summary>
        /// Zones as start X plus width (zFactor); each one gets two vertical lines. Null when none
        /// are set.
        /// </summary>
        protected List<Point2D> zones2;
        /// <summary>
        /// The profile being shown and measured. Most draw methods use it without a null check and
        /// rely on OnPaint's catch when it is missing.
        /// </summary>
        public Profile profile;
        /// <summary>
        /// Reference profile from setMaster. It is drawn in dark gray and, after checkMaster, used
        /// to colour the live profile by deviation.
        /// </summary>
        protected Profile masterProfile;
        /// <summary>
        /// Chooses the millimetre grid, rulers and text when true. When false, the inch variants
        /// are used and lengths are multiplied by 0.03937008, the number of inches in a millimetre.
        /// </summary>
        public Boolean mmView = true;
       
        public float weldFactor = 0;
        /// <summary>
        /// drawWeldZone adds pr.fs to this on every call, and that happens on every paint while
        /// weldDraw is set; nothing in this class resets it.
        /// </summary>
        public float weldFactorFull = 0;
        
        
        /// <summary>
        /// Data extent in profile units along X. Used to fit the zoom and to centre the drawing
        /// horizontally in getX, and it bounds the grid and ruler loops.
        /// </summary>
        public float sizeX;
        /// <summary>
        /// Data extent along Y, used for fitting and for the vertical centring in getY.
        /// </summary>
        public float sizeY;
        /// <summary>
        /// Offset added to the upper end of the X grid and ruler loops, so ticks extend past the
        /// data's far edge.
        /// </summary>
        private float minPointX = 0;

        
        /// <summary>
        /// Profile X that getX maps to the left margin of the centred span; setProfile refreshes it
        /// unless lockSize is set.
        /// </summary>
        public float minX = 0;
        /// <summary>
        /// Profile Y that getY uses as its vertical reference; refreshed together with minX.
        /// </summary>
        public float minY = 0;

        /// <summary>
        /// Derivation points captured by drawtryMeasureFilter. drawDerivationLines puts them back
        /// into the profile when the profile's own derivationLine is null.
        /// </summary>
        private Line2DP derline = null;

        /// <summary>
        /// When true, setSize returns immediately and setProfile keeps the current minX and minY,
        /// so the view stays fixed while new profiles arrive.
        /// </summary>
        public Boolean lockSize = false;
        /// <summary>
        /// Text shown by drawValText; null hides it.
        /// </summary>
        private String valText = null;

        /// <summary>
        /// Dark display style: black background, light green points and a green grid. The
        /// constructors test it before any caller can set it, so a caller that turns it on must
        /// then call setBG to get the black background.
        /// </summary>
        public Boolean oscStyle = false;

        /// <summary>
        /// The flags getMySize, circleMeasures and tryMeasureFilter_ each switch on one measurement
        /// overlay in OnPaint.
        /// </summary>
        public Boolean getMySize = false;
        public Boolean circleMeasures = false;
        public Boolean tryMeasureFilter_ = false;

        /// <summary>
        /// Set by setReplika; when non-null, OnPaint draws a named vertical line for each of its
        /// real points.
        /// </summary>
        private MasterReplika replika = null;
        private List<F650Window> f650Windows = null;

        private Circle averageCircle = new Circle();
        private List<float> recentAngles = new List<float>(50);
        private List<float> recentTailRadii = new List<float>(50);
        private List<float> recentTailLengths = new List<float>(50);
        private List<float> recentTailStraights = new List<float>(50);
        private List<Circle> recentCircles = new List<Circle>(50);
        #endregion



        /// <summary>
        /// Disposes the designer container when called from Dispose(true), then lets the base
        /// control release its handle.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Creates the container that Dispose releases.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        #region custom vars...

        /// <summary>
        /// drawWeldZone appends one pr.fs value per call, so the list grows by one entry for each
        /// paint that draws a weld zone.
        /// </summary>
        public List<float> DEBUG_sizes = new List<float>();

        private List<float> defval = new List<float>();

        /// <summary>
        /// Shows the rulers along the top and left edges when true; the grid is drawn either way.
        /// </summary>
        public bool viewL = true;
        /// <summary>
        /// Mean X per 1-unit Y band of the live profile, rebuilt on every call to drawProfileMETRO.
        /// </summary>
        private List<float> yyListP = new List<float>();
        /// <summary>
        /// Absolute difference, band by band, between the master averages in yyList and the live
        /// averages in yyListP. drawProfileMETRO uses it to pick each point's colour.
        /// </summary>
        private List<float> yyListRes = new List<float>();
        /// <summary>
        /// Mean X per 1-unit Y band of the master profile, filled by checkMaster. While it is
        /// empty, drawProfileMETRO draws the profile without colour coding.
        /// </summary>
        private List<float> yyList = new List<float>();

        /// <summary>
        /// Number format for every value shown on screen. upDigits and reduceDigits add or remove
        /// decimals, for example "0.000" prints 12.3456 as "12.346".
        /// </summary>
        public String digStr = "0.000";

        public Boolean averageEnabled = true;

        private List<Circle> circles = new List<Circle>(20);

        /// <summary>
        /// Tolerance used by drawCounter. A point closer than this to a fitted line joins that
        /// line, and the end segments used as seeds are span / (ranDist * 15) long; with 0.5 and a
        /// 30-unit span that is 4 units at each end.
        /// </summary>
        public float ranDist = 0.5f;
        #endregion

        /// <summary>
        /// Each flag switches on one overlay in OnPaint. pletauDraw also replaces the ordinary
        /// drawWindows call, because drawPletau draws the windows itself.
        /// </summary>
        public Boolean bendDraw = false;
        public Boolean tripleDraw = false;
        public Boolean radiusDraw = false;
        public Boolean weldDraw = false;
        public Boolean counterDraw = false;
        public Boolean pletauDraw = false;

        /// <summary>
        /// DoubleBuffered makes the control paint into an off-screen buffer first, so the many
        /// drawing steps do not flicker.
        /// </summary>
        public CC_GraphArea()
        {
            InitializeComponent();
            DoubleBuffered = true;
            BackColor = Color.White;
            // oscStyle still has its field default of false at this point, so this test does not
            // change the background; setBG applies the dark style later.
            if (oscStyle) BackColor = Color.Black;
        }

        /// <summary>
        /// Adding the control to the container makes the container dispose it along with its other
        /// components.
        /// </summary>
        public CC_GraphArea(IContainer container)
        {
            container.Add(this);

            InitializeComponent();
            DoubleBuffered = true;
            BackColor = Color.White;
            if (oscStyle) BackColor = Color.Black;
        }

        /// <summary>
        /// delta 0 refits the data and unlocks the zoom. Otherwise the zoom changes by delta/10 and
        /// stays locked so that setSize will not override it. For example, Width 600, Height 300
        /// and a 100×100 data size give 600/150 = 4 and 300/150 = 2, and the smaller value 2 is
        /// used so that both axes fit with a third of free room.
        /// </summary>
        public void zoom(int delta)
        {
            if (delta == 0)
            {
                lockZoom = false;
            }
            else
            {
                lockZoom = true;
             }

            if (delta == 0)
            {
                // The 1.5 factor leaves the data filling two thirds of the smaller dimension. A
                // sizeX of 0 makes this float division infinite, so the height ratio is chosen
                // instead.
                float l = this.Width / (sizeX * 1.5f);
                float k = this.Height / (sizeY * 1.5f);

                if (l < k)
                {
                    zoomFactor = l;
                }
                else
                {
                    zoomFactor = k;
                }
            }
            else
            {
                // Each unit of delta changes the zoom by a tenth, so 5 adds 0.5 and 120 adds 12.
                if ((zoomFactor + delta/10f) < 0)
                {
                    // A step that would make the zoom negative is ignored entirely, and the method
                    // returns without repainting.
                    return;
                }
                zoomFactor = zoomFactor + delta / 10f;

            }
            Invalidate();
        }

        /// <summary>
        /// Stores the caller's list; drawing reads it on the next paint.
        /// </summary>
        public void setWndowsList(List<FWindow> fwnd)
        {
            fWindows = fwnd;
        }

        public void setAnchorsList(List<FAnchor> fanch)
        {
            fAnchors = fanch;
        }

        public void setSizesList(List<FSize> fanch)
        {
            fSizes = fanch;
        }

        /// <summary>
        /// Only stores the reference. checkMaster must run afterwards to build the band averages
        /// that the colour coding compares against.
        /// </summary>
        public void setMaster(Profile p)
        {
            masterProfile = p;
        }

        /// <summary>
        /// Can only switch to black; turning oscStyle off later leaves the black background in
        /// place.
        /// </summary>
        public void setBG()
        {
            if (oscStyle) BackColor = Color.Black; 
                 
        }

        /// <summary>
        /// Null and empty input both clear zones2, so drawZones2 never runs over an empty list.
        /// </summary>
        public void setZones2(List<Point2D> zone_)
        {
            if (zone_ == null)
            {
                zones2 = null;
                return;
            }
            if (zone_.Count == 0)
            {
                zones2 = null;
                return;
            }

            zones2 = zone_;

        }

        /// <summary>
        /// Draws one full-height line at each zone's start X and another at start X plus zFactor,
        /// so each zone appears as a band between two green lines.
        /// </summary>
        protected void drawZones2(Graphics g)
        {
            Pen pen1 = new Pen(Color.FromArgb(20, 240, 20),1);
                        
            foreach (Point2D z2 in zones2)
            {
                g.DrawLine(pen1,
                    getX(z2.X), 0,
                    getX(z2.X), Height);
                g.DrawLine(pen1,
                   getX(z2.X + z2.zFactor), 0,
                   getX(z2.X + z2.zFactor), Height);
            }

        }


        /// <summary>
        /// Null and empty input both clear zones, which disables drawZones in OnPaint.
        /// </summary>
        public void setZones(List<float> zone_)
        {
            if (zone_ == null)
            {
                zones = null;
                return;
            }
            if (zone_.Count == 0)
            {
                zones = null;
                return;
            }

            zones = zone_;
            
        }

        /// <summary>
        /// Measures the angle between lines fitted in the first two windows and a circle fitted
        /// into the bend between them. With fewer than two windows only the window outlines are
        /// drawn; windows beyond the second are drawn but not used.
        /// </summary>
        protected void drawBends(Graphics g)
        {
            if (fWindows.Count < 2) 
            {
                drawWindows(g);
                return;
            }              

            //craeting brushes
            SolidBrush br_UL = new SolidBrush(Color.Green);
            Pen p = new Pen(br_UL, 1);

            RectangleF ClipBounds = g.ClipBounds;
            LinearGradientBrush fullBrush = new LinearGradientBrush(ClipBounds,
                                                                Color.FromArgb(255, 0, 0, 255), //top color
                                                                Color.FromArgb(130, 255, 0, 0), //bottom color
                                                                LinearGradientMode.Vertical);
       
            StringFormat drawFormat = new StringFormat();
            drawFormat.Alignment = StringAlignment.Center;
            drawFormat.LineAlignment = StringAlignment.Center;
            Font drawFontBigBlue = new Font("Arial", 12, System.Drawing.FontStyle.Bold);
            Font drawFontRedSmall = new Font("Arial", 8, System.Drawing.FontStyle.Bold);

            SolidBrush br2 = new SolidBrush(Color.DarkGreen);
            Pen pr2 = new Pen(br2, 1);    
         
            Pen gpr = new Pen(Color.DarkGray, 0.5f);

            // Setting functionCode to 1 makes drawWindows fit and label a line in each of these
            // windows. The value stays on the window objects after this paint.
            fWindows[0].functionCode = 1;
            fWindows[1].functionCode = 1;

            drawWindows(g);
            
            // The code evaluates lines as k * x + b, and this method uses k for the angle.
            Line l1 = profile.getLine(fWindows[0]);
            Line l2 = profile.getLine(fWindows[1]);

            // Slope to degrees.
            float alfa1 = (float)Math.Atan(l1.k) * 180 / (float)Math.PI;
            float alfa2 = (float)Math.Atan(l2.k) * 180 / (float)Math.PI;
            // The difference of the two line angles is turned into the opening angle and then
            // folded into 0..180. For example alfa1 = 30 and alfa2 = -30 give 180 - 60 = 120;
            // swapping them gives 240, which folds to 360 - 240 = 120.
            float alfa = 180 - (alfa1 - alfa2);
            if (alfa > 180) alfa = 360 - alfa;

            g.DrawString("Angle = " + alfa.ToString(digStr), drawFontBigBlue, fullBrush, 170, 110, drawFormat);

            // The circle is built from both lines and both windows by Profile.createCircleBend,
            // and drawCircle draws it at its radius.
            Circle c = profile.createCircleBend(l1, l2, fWindows[0], fWindows[1]);

            drawCircle(g, c);


            // The radius is shown in profile units when mmView is set, otherwise multiplied by
            // 0.03937008.
            if (mmView)
            {
                g.DrawString("Radius = " + c.R.ToString(digStr), drawFontBigBlue, fullBrush, 170, 130, drawFormat);
            }
            else
            {
                g.DrawString("Radius = " + (c.R * 0.03937008f).ToString(digStr), drawFontBigBlue, fullBrush, 170, 130, drawFormat);
            }
        }


        /// <summary>
        /// Marks each real point of the replika with a full-height reddish line and prints its name
        /// next to it, 100 pixels from the top.
        /// </summary>
        protected void drawReplika(Graphics g)
        {
            if (replika == null) return;            

            Pen BLUE5_pnt = new Pen(Color.FromArgb(230, 100, 100), 2);

            //craeting brushes
            
            RectangleF ClipBounds = g.ClipBounds;
            LinearGradientBrush fullBrush = new LinearGradientBrush(ClipBounds,
                                                                Color.FromArgb(255, 0, 0, 255), //top color
                                                                Color.FromArgb(130, 255, 0, 0), //bottom color
                                                                LinearGradientMode.Vertical);

            StringFormat drawFormat = new StringFormat();
            drawFormat.Alignment = StringAlignment.Near;
            drawFormat.LineAlignment = StringAlignment.Near;


            Font drawFontBigBlue = new Font("Arial", 12, System.Drawing.FontStyle.Bold);


            // Only the X of each point is used; the line spans the whole control height whatever
            // the point's Y is.
            foreach (RPoint p in replika.realPoints)
            {
                g.DrawLine(BLUE5_pnt,
                        getX(p.point.X), 0,
                        getX(p.point.X), Height);



                g.DrawString(p.name, drawFontBigBlue, fullBrush, getX(p.point.X), 100);
            }


        }


        /// <summary>
        /// Fits the corner line with profile.getCornerLine, draws it, then asks the profile for the
        /// weld points relative to that line and shades them with drawWeldZone.
        /// </summary>
        protected void drawWeld(Graphics g)
        {
            Line l = profile.getCornerLine();
            drawLine(g, l);    

            Profile pr = profile.getPointsOfWeld2(l);        
            
            drawWeldZone(g, pr, l);
        }

        /// <summary>
        /// Shades the area between each weld point and the corner line with red rectangles. Each
        /// rectangle starts at the point's pixel position, is as wide as the pixel distance to the
        /// next point and as tall as the pixel distance from the point to the line at the same X.
        /// The last point only closes the previous rectangle. A null profile draws nothing.
        /// </summary>
        protected void drawWeldZone(Graphics g, Profile pr, Line l)
        {
            if (pr == null) return;
            Font drawFontBigBlue = new Font("Arial", 12, System.Drawing.FontStyle.Bold);
            Font drawFontValHX = new Font("Arial", 12, System.Drawing.FontStyle.Bold);
            SolidBrush drawBrushFull = new SolidBrush(Color.Blue);

            // Adds to the running total and the debug list before any drawing, on every paint that
            // reaches this method.
            weldFactorFull += pr.fs;
            DEBUG_sizes.Add(pr.fs);

            // Runs to Count - 1 because each rectangle needs the next point's X for its width.
            for (int i = 0; i < pr.points.Count - 1; i++)
            {
                g.FillRectangle(Brushes.Red, getX(pr.points[i].X), getY(pr.points[i].Y),
                    Math.Abs(getX(pr.points[i+1].X) - getX(pr.points[i].X)),
                    Math.Abs(Math.Abs(getY(pr.points[i].Y) - getY(l.k * pr.points[i].X + l.b)))
                    );
            }
            
        }

        /// <summary>
        /// Fits a circle to the part of the profile between its lowest and highest points and shows
        /// it with its centre, a horizontal radius line and a large caption with the radius. The
        /// two lines of text near the top are fixed descriptions.
        /// </summary>
        protected void drawRadius(Graphics g)
        {
            

            //craeting brushes
            SolidBrush br_UL = new SolidBrush(Color.Green);

            
            RectangleF ClipBounds = g.ClipBounds;
            LinearGradientBrush fullBrush = new LinearGradientBrush(ClipBounds,
                                                                Color.FromArgb(255, 0, 0, 255), //top color
                                                                Color.FromArgb(255, 0, 0, 255), //bottom color
                                                                LinearGradientMode.Vertical);

            StringFormat drawFormat = new StringFormat();
            drawFormat.Alignment = StringAlignment.Near;
            drawFormat.LineAlignment = StringAlignment.Near;            

            Font drawFontBigBlue = new Font("Arial", 48, System.Drawing.FontStyle.Bold);
            Font drawFontSmallBlue = new Font("Arial", 16, System.Drawing.FontStyle.Bold);
            SolidBrush br2 = new SolidBrush(Color.DarkGreen);
            Pen pr2 = new Pen(br2, 1);

            Pen gpr = new Pen(Color.DarkGray, 0.5f);
            Pen ggpr = new Pen(Color.Black, 1f);

            Pen grgr = new Pen(Color.Gray, 1);
            ggpr.Brush = new SolidBrush(Color.Black);

            Circle c = new Circle();

            // The lowest and highest profile points bound the part of the profile used for the
            // fit.
            Point2D max = profile.getMaxProfilePoint();
            Point2D min = profile.getMinProfilePoint();

            Profile pp = profile.cutMin(min.Y, max.Y);

            // getRadius4 is given no window here, so the circle is fitted to all of pp.
            c = pp.getRadius4(null);

            drawCircle(g, c);
            // A 2-pixel circle marks the centre, and the line from it runs one radius to the
            // right.
            g.DrawEllipse(gpr, getX(c.center.X) - 1, getY(c.center.Y) - 1, 2, 2);
            g.DrawLine(gpr, getX(c.center.X), getY(c.center.Y), getX(c.center.X + c.R), getY(c.center.Y));
            // The radius is rounded to one decimal with banker's rounding before formatting, so
            // digStr only adds zeros: 12.25 becomes 12.2 and, with "0.000", is shown as "12.200".
            g.DrawString("Радиус = " + Math.Round(c.R , 1, MidpointRounding.ToEven).ToString(digStr) +"мм.", drawFontBigBlue, fullBrush, 170, Height - 200, drawFormat);
            g.DrawString("- на сканируемом профиле распознается окружность", drawFontSmallBlue, fullBrush, 170, Height/10-10, drawFormat);
            g.DrawString("   и измеряется её радиус и координаты точки центра.", drawFontSmallBlue, fullBrush, 170, Height/10 + 25, drawFormat);


        }

        /// <summary>
        /// Uses only the first window. It fits a base line, a line on each side of the raised part
        /// and a line across the top, then measures the distance between the side lines along the
        /// base line and along the top line. No window draws nothing, and more than two windows
        /// only draws the outlines. Each fit starts from seed points, grows by taking every point
        /// closer than ranDist to the seed line, and is then refitted on the grown set.
        /// </summary>
        protected void drawCounter(Graphics g)
        {
            if (fWindows.Count < 1) return;

            if (fWindows.Count > 2)
            {
                drawWindows(g);
                return;
            }

            Line l = null;

            // pr2 is the part of the profile inside the first window, and its X range sets the
            // size of the seed segments.
            Profile pr2 = profile.getProfile(fWindows[0]);
            float xmin = pr2.getMinX();
            float xmax = pr2.getMaxX();

            Profile pr1_ = new Profile();
            Profile pr2_ = new Profile();

            //mns
            List<Point2D> ll = pr2.getPoints(xmin - 1, xmin + (xmax - xmin) / (ranDist * 15));
            List<Point2D> rl = pr2.getPoints(xmax - (xmax - xmin) / (ranDist * 15), xmax + 1);

            // The seed for the base line is both ends of the window's points, each span / (ranDist
            // * 15) long and reaching 1 unit beyond the data. The middle of the window is left out
            // of the first fit.
            foreach (Point2D p in rl)
            {
                pr1_.AddPoint(p);
            }

            foreach (Point2D p in ll)
            {
                pr1_.AddPoint(p);
            }

            l = pr1_.getLine(pr1_.points);

            // Every point not already a seed goes either to the base line, when it lies within
            // ranDist of the seed line, or into pr2_, the points that stand off the base.
            foreach (Point2D p in pr2.points)
            {
                if (!pr1_.Contains(p))
                {
                    if (profile.getDistance(l, p) < ranDist)
                    {
                        pr1_.AddPoint(p);
                    }
                    else
                    {
                        pr2_.AddPoint(p);
                    }
                }

            }

            // The refit on all accepted points gives the final base line l, used later as l1.
            l = pr1_.getLine(pr1_.points);       
            drawLine(g, l);
            //end mns

            Profile pr1 = new Profile();
            //mns
            Profile pr5_ = new Profile();
            // The off-base points are split at the middle of their own X range: the left half goes
            // to pr5_ and the right half to pr1. The name pr1 is reused here for a new, unrelated
            // profile.
            xmin = pr2_.getMinX();
            xmax = pr2_.getMaxX();
            float midle = (xmax + xmin) / 2;

            foreach (Point2D p in pr2_.points)
            {
                if (p.X <= midle)
                {
                    pr5_.AddPoint(p);
                }
                else
                {
                    pr1.AddPoint(p);
                }
            }
            //end mns

            List<Point2D> tp = new List<Point2D>();

            //mns
            Profile pr2r = new Profile();            
            // The left side line is seeded with the leftmost span / (ranDist * 15) of the left
            // half.
            float dxr = pr5_.getMaxX() - pr5_.getMinX();

            foreach (Point2D p in pr5_.points)
            {
                
                if (p.X < (pr5_.getMinX() + dxr / (ranDist * 15)))
                {
                    tp.Add(p);
                }
            }
            Line lt = pr5_.getLine(tp);

            // Left-half points near the seed line join it, and the others are collected in pr2r as
            // candidates for the top line.
            foreach (Point2D p in pr5_.points)
            {
                if (!tp.Contains(p))
                {
                    if (pr5_.getDistance(lt, p) < ranDist)
                    {
                        tp.Add(p);
                    }
                    else
                    {
                        pr2r.AddPoint(p);
                    }
                }
            }

            // The final left side line lt is used later as l3.
            lt = pr5_.getLine(tp);
            drawLine(g, lt); 
            //end mns

            //mns
            List<Point2D> tpp = new List<Point2D>();
            // The right side line is seeded the same way, from the rightmost part of the right
            // half.
            foreach (Point2D p in pr1.points)
            {                
                if (p.X > (pr1.getMaxX() - (pr1.getMaxX() - pr1.getMinX()) / (ranDist * 15)))
                {
                    tpp.Add(p);
                }
            }
            Line ll_ = pr1.getLine(tpp);

            // Right-half points near the right seed line join it, and the rest also go into pr2r,
            // so pr2r holds what neither side line took from both halves.
            foreach (Point2D p in pr1.points)
            {
                if (!tpp.Contains(p))
                {
                    if (pr1.getDistance(ll_, p) < ranDist)
                    {
                        tpp.Add(p);
                    }
                    else
                    {
                        pr2r.AddPoint(p);
                    }
                }
            }
            // The final right side line ll_ is used later as l4.
            ll_ = pr1.getLine(tpp);
            drawLine(g, ll_);     
            //end mns

            pr2r.SortByX();

            //to calculate D
            Profile matherInputTwo = new Profile();
            Profile temp2 = new Profile();
            // The top line is seeded from both ends of pr2r using a span / (ranDist * 10)
            // fraction, which gives longer seed segments than the other fits. Points far from this
            // seed line are dropped rather than kept.
            List<Point2D> matherTwoLL = pr2r.getPoints(pr2r.getMinX() - 1, pr2r.getMinX() + (pr2r.getMaxX() - pr2r.getMinX()) / (ranDist * 10));
            List<Point2D> matherTwoRL = pr2r.getPoints(pr2r.getMaxX() - (pr2r.getMaxX() - pr2r.getMinX()) / (ranDist * 10), pr2r.getMaxX() + 1);
            foreach (Point2D p in matherTwoRL)
            {
                matherInputTwo.AddPoint(p);
            }

            foreach (Point2D p in matherTwoLL)
            {
                matherInputTwo.AddPoint(p);
            }

            // The seed line ld decides which remaining pr2r points join the top-line set.
            Line ld = matherInputTwo.getLine(matherInputTwo.points);

            foreach (Point2D p in pr2r.points)
            {
                if (!matherInputTwo.Contains(p))
                {
                    if (pr2r.getDistance(ld, p) < ranDist)
                    {
                        matherInputTwo.AddPoint(p);
                    }
                }

            }
            // The final top line ld is fitted through all accepted points and used as l2.
            ld = pr1_.getLine(matherInputTwo.points);
           
            drawLine(g, ld);
            //end to calculate D                   

            Line l1 = l;
            Line l2 = ld;
            Line l3 = lt;
            Line l4 = ll_;
            // Each x is where two lines k1 x + b1 and k3 x + b3 meet: x = (b3 - b1) / (k1 - k3).
            // For example y = 0 and y = 2x - 4 meet at x = (-4 - 0) / (0 - 2) = 2. Parallel lines
            // make the float division give infinity or NaN, and that is what gets printed.
            float x1 = ((l3.b - l1.b) / (l1.k - l3.k));
            float y1 = (l1.k * x1 + l1.b);
            float x2 = ((l3.b - l2.b) / (l2.k - l3.k));
            float y2 = (l2.k * x2 + l2.b);
            float x3 = ((l4.b - l2.b) / (l2.k - l4.k));
            float y3 = (l2.k * x3 + l2.b);
            float x4 = ((l4.b - l1.b) / (l1.k - l4.k));
            float y4 = (l1.k * x4 + l1.b);
            // d1 is the distance along the base line between the two side lines (points 1 and 4),
            // and d2 the same along the top line (points 2 and 3).
            float d2 = (float)Math.Sqrt(((y3 - y2) * (y3 - y2) + (x3 - x2) * (x3 - x2)));
            float d1 = (float)Math.Sqrt(((y4 - y1) * (y4 - y1) + (x4 - x1) * (x4 - x1)));

            RectangleF ClipBounds = g.ClipBounds;
            LinearGradientBrush fullBrush = new LinearGradientBrush(ClipBounds,
                                                                Color.FromArgb(255, 0, 0, 255), //top color
                                                                Color.FromArgb(130, 255, 0, 0), //bottom color
                                                                LinearGradientMode.Vertical);

            StringFormat drawFormat = new StringFormat();
            drawFormat.Alignment = StringAlignment.Center;
            drawFormat.LineAlignment = StringAlignment.Center;

            Font drawFontBigBlue = new Font("Arial", 12, System.Drawing.FontStyle.Bold);
           
            // The distances are printed with a mm suffix as computed, or converted to inches with
            // 0.03937008.
            if (mmView)
            {
                g.DrawString("Distance 1 = " + d1.ToString(digStr) + " mm", drawFontBigBlue, fullBrush, 170, 110, drawFormat);
                g.DrawString("Distance 2 = " + d2.ToString(digStr) + " mm", drawFontBigBlue, fullBrush, 170, 140, drawFormat);
            }
            else
            {
                g.DrawString("Distance 1 = " + (d1* 0.03937008f).ToString(digStr) + " inches", drawFontBigBlue, fullBrush, 170, 110, drawFormat);
                g.DrawString("Distance 2 = " + (d2 * 0.03937008f).ToString(digStr) + " inches", drawFontBigBlue, fullBrush, 170, 140, drawFormat);
            }
        }

        /// <summary>
        /// Needs two windows. It takes av from the first window's profile and prints the second
        /// window's extremes relative to av: max holds pr2.getMinY() and min holds pr2.getMaxY().
        /// The pens, the brush br_UL and the small font are created but not used for drawing.
        /// </summary>
        protected void drawMySize(Graphics g)
        {
            if (fWindows.Count < 2)
            {
                drawWindows(g);
                return;
            }

            Profile pr1 = profile.getProfile(fWindows[0]);
            Profile pr2 = profile.getProfile(fWindows[1]);

            // av comes from Profile.getAverage on the first window's points and is the reference
            // for both printed values.
            float av = pr1.getAverage();

            float max = pr2.getMinY();
            float min = pr2.getMaxY();

            //craeting brushes
            SolidBrush br_UL = new SolidBrush(Color.Green);
            Pen p = new Pen(br_UL, 1);


            RectangleF ClipBounds = g.ClipBounds;
            LinearGradientBrush fullBrush = new LinearGradientBrush(ClipBounds,
                                                                Color.FromArgb(255, 0, 0, 255), //top color
                                                                Color.FromArgb(130, 255, 0, 0), //bottom color
                                                                LinearGradientMode.Vertical);

            StringFormat drawFormat = new StringFormat();
            drawFormat.Alignment = StringAlignment.Center;
            drawFormat.LineAlignment = StringAlignment.Center;            
            
            Font drawFontBigBlue = new Font("Arial", 12, System.Drawing.FontStyle.Bold);
            Font drawFontRedSmall = new Font("Arial", 8, System.Drawing.FontStyle.Bold);
            
            SolidBrush br2 = new SolidBrush(Color.DarkGreen);
            Pen pr2_ = new Pen(br2, 1);
            
            
            Pen gpr = new Pen(Color.DarkGray, 0.5f);
            Pen ggpr = new Pen(Color.Black,1);
            Pen grgr = new Pen(Color.Gray, 1);
            ggpr.Brush = new SolidBrush(Color.Black);           

            g.DrawString("size max = " + (max - av).ToString(digStr), drawFontBigBlue, fullBrush, 170, 110, drawFormat);
            g.DrawString("size min = " + (min - av).ToString(digStr), drawFontBigBlue, fullBrush, 170, 130, drawFormat);
        }



        /// <summary>
        /// Measures a feature from the profile's derivation points: a radius from two circle fits,
        /// an outer span, a hole width and a height. It needs at least 10 derivation points, uses
        /// the points at indexes 0 to 9 and ignores any others; with fewer than 10 only the
        /// derivation lines are drawn. derivation() runs again on every paint.
        /// </summary>
        protected void drawtryMeasureFilter(Graphics g)
        {
            profile.derivation();
            // Keeps a reference to the derivation points so that drawDerivationLines can restore
            // them if the profile's list is cleared.
            derline = profile.derivationLine;
            drawDerivationLines(g);


            Line2DP dl = profile.derivationLine;
            if (dl.Count >= 10)
            {
                // The first circle window spans from derivation point 0 to point 1 in X and from Y
                // 50 down to Y -50; window position Y is the top edge and the height reaches
                // downward.
                FWindow fw1 = new FWindow();
                fw1.position.X = dl[0].X;
                fw1.position.Y = 50;
                fw1.size.Width = dl[1].X - dl[0].X;
                fw1.size.Height = 100;

                // The second circle window spans derivation points 8 to 9, again from Y 50 down to
                // Y -50.
                FWindow fw2 = new FWindow();
                fw2.position.X = dl[8].X;
                fw2.position.Y = 50;
                fw2.size.Width = dl[9].X - dl[8].X;
                fw2.size.Height = 100;

                Circle c1 = profile.getRadius4(fw1);
                Circle c2 = profile.getRadius4(fw2);

                // r is the mean of the two fitted radii.
                float r = (c1.R + c2.R) / 2;

                Profile pr = new Profile();
                // dist1 is the distance between the circle centres plus one diameter, the outer
                // extent across both circles: centres 20 apart with r = 3 give 26. The new Profile
                // is only there to call getDistance.
                float dist1 = pr.getDistance(c1.center, c2.center) + r * 2;
                

                // The hole width is taken as the X distance between derivation points 4 and 5.
                float dist2 = dl[5].X - dl[4].X;

                FWindow fw3 = new FWindow();
                fw3.position.X = dl[3].X;
                fw3.position.Y = 50;
                fw3.size.Width = 3;
                fw3.size.Height = 100;

                Profile pr3 = profile.getProfile(fw3);
                Point2D max_right = pr3.getMaxProfilePoint();

                FWindow fw4 = new FWindow();
                fw4.position.X = dl[6].X - 3;
                fw4.position.Y = 50;
                fw4.size.Width = 3;
                fw4.size.Height = 100;

                Profile pr4 = profile.getProfile(fw4);
                Point2D max_left = pr4.getMaxProfilePoint();



                // pmax collects the profile points lying more than 1 unit outside the span of
                // derivation points 0 to 9, on either side.
                Profile pmax = new Profile();
                for (int i = 0; i < profile.points.Count; i++)
                {
                    if (profile.points[i].X < dl[0].X - 1 || profile.points[i].X > dl[9].X + 1)
                    {
                        pmax.AddPoint(profile.points[i]);
                    }
                }

                Line lmax = pmax.getLine(pmax.points);

                float average_line = 0;

                // Two small bands around derivation points 3 and 6, reaching 1 unit into the
                // feature and 0.2 units outward, give the base levels for the height.
                List<Point2D> lbase1 = profile.getPoints(dl[3].X - 0.2f, dl[3].X + 1);
                List<Point2D> lbase2 = profile.getPoints(dl[6].X - 1, dl[6].X + 0.2f);

                float average_1 = 0;
                foreach (Point2D p in lbase1)
                {
                    average_1 += p.Y;
                }
                // An empty band makes this 0 / 0 in floating point, so the average and the printed
                // height become NaN.
                average_1 = average_1 / lbase1.Count;

                float average_2 = 0;
                foreach (Point2D p in lbase2)
                {
                    average_2 += p.Y;
                }
                average_2 = average_2 / lbase2.Count;

                float ls = 0;
                foreach (Point2D p in pmax.points)
                {
                    ls += p.Y;
                }
                ls = ls / pmax.points.Count;
                // The height is the mean of the two base-band averages minus the mean Y of the
                // points outside the feature. For example 5.2 and 5.0 against 1.1 give 5.1 - 1.1 =
                // 4.0.
                average_line = ((average_2 + average_1) / 2) - ls;

                Font drawFontBigBlue = new Font("Arial", 12, FontStyle.Bold);
                RectangleF ClipBounds = g.ClipBounds;
                StringFormat drawFormat = new StringFormat();
                LinearGradientBrush fullBrush = new LinearGradientBrush(ClipBounds,
                                                                Color.FromArgb(255, 0, 0, 255),                      //top color
                                                                Color.FromArgb(130, 255, 0, 0),                      //bottom color
                                                                LinearGradientMode.Vertical);

                g.DrawString("ResR = " + r.ToString(digStr), drawFontBigBlue, fullBrush, 170, 110, drawFormat);
                g.DrawString("ResSX = " + dist1.ToString(digStr), drawFontBigBlue, fullBrush, 170, 130, drawFormat);
                g.DrawString("Hole = " + dist2.ToString(digStr), drawFontBigBlue, fullBrush, 170, 150, drawFormat);
                g.DrawString("height = " + average_line.ToString(digStr), drawFontBigBlue, fullBrush, 170, 170, drawFormat);

            }
        }


        /// <summary>
        /// Fits a circle in each of the first two windows and prints the distance between their
        /// centres. With fewer than two windows only the outlines are drawn. Nothing is drawn for
        /// the circles themselves here; drawWindows draws them only for windows whose functionCode
        /// is 2.
        /// </summary>
        protected void drawCM(Graphics g)
        {
            if (fWindows.Count < 2) 
            {
                drawWindows(g);
                return;
            }
            Circle c1 = profile.getRadius4(fWindows[0]);
            Circle c2 = profile.getRadius4(fWindows[1]);

            Profile pr = new Profile();

            Font drawFontBigBlue = new Font("Arial", 12, System.Drawing.FontStyle.Bold);

            RectangleF ClipBounds = g.ClipBounds;          

            StringFormat drawFormat = new StringFormat();
            LinearGradientBrush fullBrush = new LinearGradientBrush(ClipBounds,
                                                                Color.FromArgb(255, 0, 0, 255), //top color
                                                                Color.FromArgb(130, 255, 0, 0), //bottom color
                                                                LinearGradientMode.Vertical);
                      

            float distance = pr.getDistance(c1.center, c2.center);

            g.DrawString("D = " + distance.ToString(digStr), drawFontBigBlue, fullBrush, 170, 150, drawFormat);
        }
    

        

        /// <summary>
        /// Fits a line in the first window, then prints the mean distance from that line to every
        /// profile point outside the window. With no window only drawWindows runs, and it returns
        /// at once because the list is empty.
        /// </summary>
        protected void drawTriple(Graphics g)
        {
            if (fWindows.Count < 1) 
            {
                drawWindows(g);
                return;
            }
            SolidBrush br_UL = new SolidBrush(Color.Green);
            Pen p = new Pen(br_UL, 1);

            RectangleF ClipBounds = g.ClipBounds;
            LinearGradientBrush fullBrush = new LinearGradientBrush(ClipBounds,
                                                                Color.FromArgb(255, 0, 0, 255), //top color
                                                                Color.FromArgb(130, 255, 0, 0), //bottom color
                                                                LinearGradientMode.Vertical);

            StringFormat drawFormat = new StringFormat();
            drawFormat.Alignment = StringAlignment.Center;
            drawFormat.LineAlignment = StringAlignment.Center;
            Font drawFontBigBlue = new Font("Arial", 12, System.Drawing.FontStyle.Bold);
            Font drawFontRedSmall = new Font("Arial", 8, System.Drawing.FontStyle.Bold);

            SolidBrush br2 = new SolidBrush(Color.DarkGreen);
            Pen pr2 = new Pen(br2, 1);

            Pen gpr = new Pen(Color.DarkGray, 0.5f);

            Pen ggpr = new Pen(Color.Black, 1f);

          

            Pen grgr = new Pen(Color.Gray, 1);
            ggpr.Brush = new SolidBrush(Color.Black);

            // Forcing functionCode 1 makes drawWindows draw the fitted line and its angle label
            // for this window; the value stays on the window.
            fWindows[0].functionCode = 1;            

            drawWindows(g);

            Line l = profile.getLine(fWindows[0]);
            Profile pr = profile.getProfile(fWindows[0]);

            float average_y = 0;
            int counter = 0;
            for (int i = 0; i < profile.points.Count; i++)
            {
                // Points inside the window are skipped, so only the rest of the profile counts
                // toward the average.
                if (!pr.Contains(profile.points[i]))
                {
                    average_y += profile.getDistance(l, profile.points[i]);
                    counter++;
                }
            }
            // If every point lies inside the window, counter is 0 and the float result is NaN.
            average_y = average_y / counter;

            g.DrawString("Y distance = " + average_y.ToString(digStr), drawFontBigBlue, fullBrush, 170, 150, drawFormat);
        }

        /// <summary>
        /// Like drawBends, but between the two window lines Profile.createLineBend supplies a
        /// connecting line. The printed distance is the length of that line between its crossings
        /// with the two window lines, plus the same angle as in drawBends.
        /// </summary>
        protected void drawPletau(Graphics g)
        {
            if (fWindows.Count < 2)
            {
                drawWindows(g);
                return;
            }

            //craeting brushes
            SolidBrush br_UL = new SolidBrush(Color.Green);
            Pen p = new Pen(br_UL, 1);

            RectangleF ClipBounds = g.ClipBounds;
            LinearGradientBrush fullBrush = new LinearGradientBrush(ClipBounds,
                                                                Color.FromArgb(255, 0, 0, 255), //top color
                                                                Color.FromArgb(130, 255, 0, 0), //bottom color
                                                                LinearGradientMode.Vertical);

            StringFormat drawFormat = new StringFormat();
            drawFormat.Alignment = StringAlignment.Center;
            drawFormat.LineAlignment = StringAlignment.Center;
            Font drawFontBigBlue = new Font("Arial", 12, System.Drawing.FontStyle.Bold);
            Font drawFontRedSmall = new Font("Arial", 8, System.Drawing.FontStyle.Bold);

            SolidBrush br2 = new SolidBrush(Color.DarkGreen);
            Pen pr2 = new Pen(br2, 1);

            Pen gpr = new Pen(Color.DarkGray, 0.5f);

            // Both windows are forced to line fitting so that drawWindows draws their lines and
            // angles; drawPletau runs instead of OnPaint's usual drawWindows call.
            fWindows[0].functionCode = 1;
            fWindows[1].functionCode = 1;

            drawWindows(g);

            Line l1 = profile.getLine(fWindows[0]);
            Line l2 = profile.getLine(fWindows[1]);

            float alfa1 = (float)Math.Atan(l1.k) * 180 / (float)Math.PI;
            float alfa2 = (float)Math.Atan(l2.k) * 180 / (float)Math.PI;
            // Same folding as in drawBends: the result always lies in 0..180.
            float alfa = 180 - (alfa1 - alfa2);
            if (alfa > 180) alfa = 360 - alfa;

            g.DrawString("Angle = " + alfa.ToString(digStr), drawFontBigBlue, fullBrush, 170, 110, drawFormat);

            Line c = profile.createLineBend(l1, l2, fWindows[0], fWindows[1]);

            drawLine(g, c);

            //Distance between lines

            float x1 = (l1.b - c.b) / (c.k - l1.k);
            // Crossing of line c with the first window line, from x = (b1 - bc) / (kc - k1). For
            // example c: y = x and l1: y = 4 meet at x = (4 - 0) / (1 - 0) = 4, y = 4.
            float y1 = c.k * x1 + c.b;

            float x2 = (l2.b - c.b) / (c.k - l2.k);
            float y2 = c.k * x2 + c.b;
            
            // Euclidean length between the two crossings; parallel lines give infinity or NaN.
            float distance = (float)Math.Sqrt((y2 - y1) * (y2 - y1) + (x2 - x1) * (x2 - x1));
            
            if (mmView)
            {
                g.DrawString("Distance = " + distance.ToString(digStr), drawFontBigBlue, fullBrush, 170, 130, drawFormat);
            }
            else
            {
                g.DrawString("Distance = " + (distance * 0.03937008f).ToString(digStr), drawFontBigBlue, fullBrush, 170, 130, drawFormat);
            }
        }

        /// <summary>
        /// Draws a full-height blue line at each zone X, then a short orange tick at each zone
        /// except the last and, when the gap to the next zone is more than 2 units, prints that
        /// gap. For zones 10, 13 and 14 only "3.000" is printed at 10, since the gap from 13 to 14
        /// is 1. Both branches of the b test print at the same place.
        /// </summary>
        protected void drawZones(Graphics g)
        {
           
            
            Pen pen1 = new Pen(Color.FromArgb(20, 20, 230), 2);

            // The pen is created before this check, so it is built even when there are no zones.
            if (zones == null) return;
            foreach(float z in zones){
                float _z = (float)z;
                
                g.DrawLine(pen1,
                    getX(_z), 0,
                    getX(_z), Height);
            }


            RectangleF ClipBounds = g.ClipBounds;
            LinearGradientBrush topBrush = new LinearGradientBrush(ClipBounds,
                                                                Color.FromArgb(130, 255, 23, 23), //top color
                                                                Color.FromArgb(255, 23, 23, 255), //bottom color
                                                                LinearGradientMode.Horizontal);

            LinearGradientBrush fullBrush = new LinearGradientBrush(ClipBounds,
                                                                Color.FromArgb(255, 23, 23, 255), //top color
                                                                Color.FromArgb(130, 255, 23, 23), //bottom color
                                                                LinearGradientMode.Vertical);
            StringFormat drawFormat = new StringFormat();
            drawFormat.Alignment = StringAlignment.Near;
            drawFormat.LineAlignment = StringAlignment.Near;

            Font drawFont = new Font("Arial", 8, System.Drawing.FontStyle.Bold);
                       

            bool b = false;
            for (int i = 0; i < zones.Count - 1; i++)
            {
                SolidBrush br1 = new SolidBrush(Color.DarkOrange);
                Pen p1 = new Pen(br1, 1);
                // The orange tick spans profile Y 0 to 50, not the whole control height.
                g.DrawLine(p1,
                    getX(zones[i]), getY(0),
                    getX(zones[i]), getY(50));

                float L = zones[i + 1] - zones[i];
                if (L > 2)
                {
                    if (b)
                    {
                        g.DrawString(L.ToString(digStr), drawFont, fullBrush, getX(zones[i]), getY(50), drawFormat);
                        b = !b;
                    }
                    else
                    {
                        g.DrawString(L.ToString(digStr), drawFont, fullBrush, getX(zones[i]), getY(50), drawFormat);
                        b = !b; 
                    }   
                }
                
            }
            
        }


        /// <summary>
        /// Called by the owner with the data extent and by OnResize with the current values. Unless
        /// lockSize is set it stores the extent, refits the zoom unless a manual zoom is locked,
        /// updates the grid step and repaints. The fit uses the same 1.5 rule as zoom(0).
        /// </summary>
        public void setSize(float sx, float sy, float minPoint)
        {
            if (lockSize) return;
            sizeX = sx;
            sizeY = sy;            
            minPointX = minPoint;
            float l = this.Width / (sizeX * 1.5f);
            float k = this.Height / (sizeY * 1.5f);
            if (!lockZoom)
            {
                if (l < k)
                {
                    zoomFactor = l;
                }
                else
                {
                    zoomFactor = k;
                }
            }
            calcDim();
            Invalidate();
        }

        /// <summary>
        /// A null profile is ignored, so the previous one stays visible. With lockSize set, minX
        /// and minY keep their old values and the new data is drawn in the old frame.
        /// </summary>
        public void setProfile(Profile p)
        {
            if (p == null) return;
            profile = p;
            if (!lockSize)
            {
                minX = profile.getMinX();
                minY = profile.getMinY();
            }
            Invalidate();
        }

        /// <summary>
        /// Centres a sizeX-wide span, shifts by the distance from minX and subtracts the pan. For
        /// example Width 800, sizeX 100 and zoom 4 leave a 200-pixel margin, so minX + 10 lands at
        /// 240, and zero.X = 30 moves it to 210.
        /// </summary>
        protected float getX(float x_)
        {
            return (this.Width - sizeX * zoomFactor) / 2 + (x_ - minX)*zoomFactor - zero.X;
        }

        /// <summary>
        /// Flips Y so that larger values go up and centres the data vertically. For example Height
        /// 600, sizeY 50 and zoom 4 give a base of 500; minY maps to 500 - 25 * 4 = 400 and minY +
        /// 50 to 500 - 75 * 4 = 200.
        /// </summary>
        private float getY(float y_)
        {
            return -(this.Height-sizeY*2*zoomFactor)/2 + this.Height - (y_ - minY + sizeY/2) * zoomFactor - zero.Y;
        }
        /// <summary>
        /// Does not repaint; the text shows from the next paint on.
        /// </summary>
        public void setValText(String s)
        {
            valText = s;
        }

        #region drawing Methods...
        /// <summary>
        /// Colours each point by how far its 1-unit Y band has moved in X from the master: mean X
        /// per band for the live profile, minus the master's band mean from checkMaster. For
        /// example a master band mean of 12.0 against a live 16.0 gives 4.0, which falls in the
        /// third colour.
        /// </summary>
        protected void drawProfileMETRO(Graphics g)
        {
            if (profile == null) return;
            // Without a reference (setMaster, then checkMaster) there is nothing to compare with,
            // so the points are drawn plainly.
            if (this.yyList.Count == 0)
            {
                drawProfile(g);
                return;
            }
            
            Pen p = new Pen(Color.Blue);
            Pen p_filterzone1 = new Pen(Color.Red);
            Pen p_filterzone3 = new Pen(Color.FromArgb(200, 0, 50));
            Pen p_filterzone2 = new Pen(Color.FromArgb(150, 0, 100));
            Pen p_filterzone1m = new Pen(Color.FromArgb(50, 0, 200));
            if (oscStyle) p.Color = Color.LightGreen;

            this.yyListP.Clear();
            float metroAV = 0;
            int divider = 0;
            // 230 bands cover Y from -100 to 130, each band including its upper bound: (kk, kk +
            // 1]. A band with no points gets 0, like in checkMaster, so an empty band on one side
            // against a filled one on the other shows as a large difference.
            for (float kk = -100; kk < 130; kk++) 
            {
                metroAV = 0;
                divider = 0; 
                foreach (Point2D pr in profile.points)
                {
                    // Infinite and NaN Y values are left out of both the sum and the count, so
                    // they do not affect any band mean.
                    if (float.IsInfinity(pr.Y) == true)
                    {
                        metroAV += 0;
                    }
                    else if (float.IsNaN(pr.Y) == true)
                    {
                        metroAV += 0;
                    }
                    else
                    {
                        if (pr.Y > kk && pr.Y <= kk + 1)
                        {
                            divider++;
                            metroAV += (pr.X);
                        }
                    }
                    
                }

                if (divider > 0)
                {
                    this.yyListP.Add(metroAV / divider);
                }
                else
                {
                    this.yyListP.Add(0);
                }

            }

            this.yyListRes.Clear();
            // The result has one entry per master band. If the live list were shorter, the master
            // value itself would be used as the difference.
            for (int i = 0; i < this.yyList.Count; i++)
            {
                if (this.yyListP.Count > i)
                {
                    this.yyListRes.Add(Math.Abs(this.yyList[i] - this.yyListP[i]));
                }
                else
                {
                    this.yyListRes.Add(this.yyList[i]);
                }
            }

            int m = 0;
            
            int mm = 0;
            // For each point, mm counts the bands until the point's band is found, so it is the
            // band index into yyListRes. Points with Y at or below -100 or above 130 match no band
            // and are not drawn.
            for (m = 0; m < profile.points.Count; m++)
            {
                
                mm = 0;
                for (float kk = -100; kk < 130; kk++)
                {
                    if ((profile.points[m].Y > kk) && (profile.points[m].Y <= (kk + 1)))
                    {
                        // Thresholds are tested from largest to smallest: above 7, above 4.5,
                        // above 1, above 0.5, and otherwise the plain 1-pixel dot. Each point is
                        // drawn once, and break ends the band search.
                        if (this.yyListRes[mm] > 7f)
                        {
                            g.DrawEllipse(p_filterzone1, getX(profile.points[m].X), getY(profile.points[m].Y), 2, 2);
                            break;
                        }
                        if (this.yyListRes[mm] > 4.5f)
                        {
                            g.DrawEllipse(p_filterzone3, getX(profile.points[m].X), getY(profile.points[m].Y), 2, 2);
                            break;
                        }
                        if (this.yyListRes[mm] > 1f)
                        {
                            g.DrawEllipse(p_filterzone2, getX(profile.points[m].X), getY(profile.points[m].Y), 2, 2);
                            break;
                        }
                        if (this.yyListRes[mm] > 0.5f)
                        {
                            g.DrawEllipse(p_filterzone1m, getX(profile.points[m].X), getY(profile.points[m].Y), 2, 2);
                            break;
                        }
                        else
                        {
                            g.DrawEllipse(p, getX(profile.points[m].X), getY(profile.points[m].Y), 1, 1);
                            break;
                        }
                    }
                    mm++;
                }
            }

            // The derivation lines are drawn over the points when the profile has them.
            if (profile.derivationLine != null) drawDerivationLines(g);
        }
        
        

        /// <summary>
        /// Plain profile drawing, used when there is no master to compare with: one 2-pixel circle
        /// per point, in blue or in light green for oscStyle.
        /// </summary>
        protected void drawProfile(Graphics g)
        {
            if (profile == null) return;
            Pen p = new Pen(Color.Blue);
            if (oscStyle) p.Color = Color.LightGreen;
            

            for (int counter = 0; counter < profile.points.Count; counter++)
            {
                g.DrawEllipse(p, getX(profile.points[counter].X), getY(profile.points[counter].Y), 2, 2);
            }

            if (profile.derivationLine != null) drawDerivationLines(g);
        }

        /// <summary>
        /// Same as drawProfile but always light green with 3-pixel circles.
        /// </summary>
        protected void drawProfileG(Graphics g)
        {
            if (profile == null) return;
            Pen p = new Pen(Color.LightGreen);
            if (oscStyle) p.Color = Color.LightGreen;

            for (int counter = 0; counter < profile.points.Count; counter++)
            {
                g.DrawEllipse(p, getX(profile.points[counter].X), getY(profile.points[counter].Y), 3, 3);

            }

            if (profile.derivationLine != null) drawDerivationLines(g);
        }

        /// <summary>
        /// Builds the master's mean X per 1-unit Y band, with the same 230 bands and the same NaN
        /// and infinity rules as drawProfileMETRO. masterProfile is read without a null check, so
        /// setMaster must come first. The result stays until the next call, so a new master needs
        /// another call.
        /// </summary>
        public void checkMaster()
        {
            this.yyList.Clear();
            float metroAV = 0;
            int divider = 0;
            for (float kk = -100; kk < 130; kk++)
            {
                metroAV = 0;
                divider = 0;
                foreach (Point2D pr in masterProfile.points)
                {
                    if (float.IsInfinity(pr.Y) == true)
                    {
                        metroAV += 0;
                    }
                    else if (float.IsNaN(pr.Y) == true)
                    {
                        metroAV += 0;
                    }
                    else
                    {
                        if (pr.Y > kk && pr.Y <= kk + 1)
                        {
                            divider++;
                            metroAV += (pr.X);
                        }
                    }
                }
                if (divider > 0)
                {
                    this.yyList.Add(metroAV / divider);
                }
                else
                {
                    this.yyList.Add(0);
                }

            }

        }

        /// <summary>
        /// Draws the master as 1-pixel dark gray dots, then its zones; drawZones returns at once
        /// when no zones are set.
        /// </summary>
        protected void drawMasterProfile(Graphics g)
        {
            if (masterProfile == null) return;
            Pen p = new Pen(Color.DarkGray);

            for (int counter = 0; counter < masterProfile.points.Count; counter++)
            {
                g.DrawEllipse(p, getX(masterProfile.points[counter].X), getY(masterProfile.points[counter].Y), 1, 1);
            }

            drawZones(g);
        }
        #endregion

        /// <summary>
        /// Appends one decimal once the format has at least three characters: "0.000" becomes
        /// "0.0000", and "0" becomes "0.0".
        /// </summary>
        public void upDigits()
        {
            
            if (digStr.Length >= 3)
            {
                digStr = digStr + "0";
            }
            if (digStr.Length < 3)
                digStr = "0.0";
        }
        public void reduceDigits()
        {
            
            // Drops one decimal, and from "0.0" switches to an integer format.
            if (digStr.Length > 3)
            {
                digStr = digStr.Remove(digStr.Length - 1, 1);
            }
            else if (digStr.Length == 3)
                digStr = "0";
        }

        /// <summary>
        /// The first call with a positive sizeX picks a step from it, for example 250 gives 30.
        /// After that, dim changes only when sizeX exceeds 1000, which sets 100. A zero or negative
        /// sizeX leaves dim at 0.
        /// </summary>
        public void calcDim()
        {
            if (sizeX > 1000) { dim = 100; return; }
            if (sizeX > 500 && dim == 0) { dim = 50; return; }
            if (sizeX > 200 && dim == 0) { dim = 30; return; }
            if (sizeX > 100 && dim == 0) { dim = 20; return; }
            if (sizeX > 70 && dim == 0) { dim = 10; return; }
            if (sizeX > 50 && dim == 0) { dim = 10; return; }
            if (sizeX > 30 && dim == 0) { dim = 10; return; }
            if (sizeX > 10 && dim == 0) { dim = 10; return; }
            if (sizeX > 0 && dim == 0) { dim = 10; return; }

        }

        /// <summary>
        /// Arms window drawing: the next left-button drag is turned into a new window on release.
        /// </summary>
        public void startDrawWindow()
        {
            drawingType = 1;
        }

       

        /// <summary>
        /// Draws tick marks along the top and left edges every dim units, with labels 16 pixels in.
        /// The ticks run from 0 outward in both directions, three steps past the data. For sizes
        /// between 300 and 1000 or between 5000 and 10000 only every fifth tick is labelled: with
        /// dim 50 the labels fall at 200, 450, 700.
        /// </summary>
        protected void drawRulers(Graphics g)
        {
            if (sizeX == 0) return;
            if (sizeY == 0) return;
            //craeting brushes

            RectangleF ClipBounds = g.ClipBounds;
            LinearGradientBrush topBrush = new LinearGradientBrush(ClipBounds,
                                                                Color.FromArgb(130, 255, 0, 0), //top color
                                                                Color.FromArgb(255, 0, 0, 255), //bottom color
                                                                LinearGradientMode.Horizontal);

            LinearGradientBrush fullBrush = new LinearGradientBrush(ClipBounds,
                                                                Color.FromArgb(255, 0, 0, 255), //top color
                                                                Color.FromArgb(130, 255, 0, 0), //bottom color
                                                                LinearGradientMode.Vertical);
            StringFormat drawFormat = new StringFormat();
            drawFormat.Alignment = StringAlignment.Center;
            drawFormat.LineAlignment = StringAlignment.Center;

            Font drawFont = new Font("Arial", 6, System.Drawing.FontStyle.Bold);
            Pen gpr = new Pen(Color.DarkGray, 0.5f);


            //x
            int c = 0;
            // The positive X loop stops three steps past minPointX + sizeX.
            for (int i = 0; i < (minPointX + sizeX + dim * 3); i += dim)
            {
                g.DrawLine(gpr, getX(i), 0, getX(i), 10);
                if (sizeX > 300 && sizeX < 1000 || sizeX > 5000 && sizeX < 10000)
                {
                    c++;
                    if (c == 5)
                    {
                        g.DrawString(i.ToString(), drawFont, topBrush, getX(i) - 1, 16, drawFormat);
                        c = 0;
                    }
                }
                else
                {
                    g.DrawString(i.ToString(), drawFont, topBrush, getX(i) - 1, 16, drawFormat);
                }
            }

            c = 0;
            // The negative X loop starts one step below zero, so zero is labelled only once.
            for (int i = -dim; i > (minPointX - sizeX - dim * 3); i -= dim)
            {
                g.DrawLine(gpr, getX(i), 0, getX(i), 10);
                if (sizeX > 300 && sizeX < 1000 || sizeX > 5000 && sizeX < 10000)
                {
                    c++;
                    if (c == 5)
                    {
                        g.DrawString(i.ToString(), drawFont, topBrush, getX(i) - 1, 16, drawFormat);
                        c = 0;
                    }
                }
                else
                {
                    g.DrawString(i.ToString(), drawFont, topBrush, getX(i) - 1, 16, drawFormat);
                }
            }
            //Y
            c = 0;
            // The Y ticks sit 0 to 10 pixels from the left edge, and the labels are placed by the
            // same every-fifth rule as X but tested on sizeY.
            for (int i = 0; i < (sizeY + dim * 3); i += dim)
            {
                g.DrawLine(gpr, 0, getY(i), 10, getY(i));

                if (sizeY > 300 && sizeY < 1000 || sizeY > 5000 && sizeY < 10000)
                {
                    c++;
                    if (c == 5)
                    {
                        g.DrawString(i.ToString(), drawFont, fullBrush, 16, getY(i) - 1, drawFormat);
                        c = 0;
                    }
                }
                else
                {
                    g.DrawString(i.ToString(), drawFont, fullBrush, 16, getY(i) - 1, drawFormat);
                }
            }
            c = 0;
            for (int i = -dim; i > (-sizeY - dim * 3); i -= dim)
            {
                g.DrawLine(gpr, 0, getY(i), 10, getY(i));
                if (sizeY > 300 && sizeY < 1000 || sizeY > 5000 && sizeY < 10000)
                {
                    c++;
                    if (c == 5)
                    {
                        g.DrawString(i.ToString(), drawFont, fullBrush, 16, getY(i) - 1, drawFormat);
                        c = 0;
                    }
                }
                else
                {
                    g.DrawString(i.ToString(), drawFont, fullBrush, 16, getY(i), drawFormat);
                }
            }
        }

        /// <summary>
        /// Inch version of drawRulers. The step is dim / 10 whole inches, and each tick sits at i *
        /// 25.4 profile units while its label shows i. For example dim 30 gives ticks every 3
        /// inches at 0, 76.2, 152.4 units. The loop bounds still use the sizes in profile units.
        /// </summary>
        protected void drawRulersI(Graphics g)
        {
            if (sizeX == 0) return;
            if (sizeY == 0) return;
            //craeting brushes

            RectangleF ClipBounds = g.ClipBounds;
            LinearGradientBrush topBrush = new LinearGradientBrush(ClipBounds,
                                                                Color.FromArgb(130, 255, 0, 0), //top color
                                                                Color.FromArgb(255, 0, 0, 255), //bottom color
                                                                LinearGradientMode.Horizontal);

            LinearGradientBrush fullBrush = new LinearGradientBrush(ClipBounds,
                                                                Color.FromArgb(255, 0, 0, 255), //top color
                                                                Color.FromArgb(130, 255, 0, 0), //bottom color
                                                                LinearGradientMode.Vertical);
            StringFormat drawFormat = new StringFormat();
            drawFormat.Alignment = StringAlignment.Center;
            drawFormat.LineAlignment = StringAlignment.Center;

            Font drawFont = new Font("Arial", 6, System.Drawing.FontStyle.Bold);
            Pen gpr = new Pen(Color.DarkGray, 0.5f);

            //x
            int c = 0;
            // dim / 10 is integer division, so a dim below 10 gives a step of 0.
            for (int i = 0; i < (minPointX + sizeX + dim/10 * 3); i += dim/10)
            {
                g.DrawLine(gpr, getX(i*25.4f), 0, getX(i*25.4f), 10);
                if (sizeX > 300 && sizeX < 1000 || sizeX > 5000 && sizeX < 10000)
                {
                    c++;
                    if (c == 5)
                    {
                        g.DrawString(i.ToString(), drawFont, topBrush, getX(i * 25.4f) - 1, 16, drawFormat);
                        c = 0;
                    }
                }
                else
                {
                    g.DrawString(i.ToString(), drawFont, topBrush, getX(i * 25.4f) - 1, 16, drawFormat);
                }
            }

            c = 0;
            for (int i = -(dim / 10); i > (minPointX - sizeX - dim / 10 * 3); i -= dim / 10)
            {
                g.DrawLine(gpr, getX(i * 25.4f), 0, getX(i * 25.4f), 10);
                if (sizeX > 300 && sizeX < 1000 || sizeX > 5000 && sizeX < 10000)
                {
                    c++;
                    if (c == 5)
                    {
                        g.DrawString(i.ToString(), drawFont, topBrush, getX(i * 25.4f) - 1, 16, drawFormat);
                        c = 0;
                    }
                }
                else
                {
                    g.DrawString(i.ToString(), drawFont, topBrush, getX(i * 25.4f) - 1, 16, drawFormat);
                }
            }
            //Y
            c = 0;
            for (int i = 0; i < (sizeY + dim / 10 * 3); i += dim / 10)
            {
                g.DrawLine(gpr, 0, getY(i * 25.4f), 10, getY(i * 25.4f));

                if (sizeY > 300 && sizeY < 1000 || sizeY > 5000 && sizeY < 10000)
                {
                    c++;
                    if (c == 5)
                    {
                        g.DrawString(i.ToString(), drawFont, fullBrush, 16, getY(i * 25.4f) - 1, drawFormat);
                        c = 0;
                    }
                }
                else
                {
                    g.DrawString(i.ToString(), drawFont, fullBrush, 16, getY(i * 25.4f) - 1, drawFormat);
                }
            }
            c = 0;
            for (int i = -(dim / 10); i > (-sizeY - dim / 10 * 3); i -= dim / 10)
            {
                g.DrawLine(gpr, 0, getY(i * 25.4f), 10, getY(i * 25.4f));
                if (sizeY > 300 && sizeY < 1000 || sizeY > 5000 && sizeY < 10000)
                {
                    c++;
                    if (c == 5)
                    {
                        g.DrawString(i.ToString(), drawFont, fullBrush, 16, getY(i * 25.4f) - 1, drawFormat);
                        c = 0;
                    }
                }
                else
                {
                    g.DrawString(i.ToString(), drawFont, fullBrush, 16, getY(i * 25.4f), drawFormat);
                }
            }
        }

        

        /// <summary>
        /// Draws a horizontal line at profile height l, from X -1000 to X 1000, which is wider than
        /// most views, so it crosses the whole visible area.
        /// </summary>
        protected void drawMinMax(Graphics g, float l)
        {
            SolidBrush br_DM = new SolidBrush(Color.DarkMagenta);
            Pen p = new Pen(br_DM, 1);


            g.DrawLine(p,
                getX(-1000), getY(l),
                getX(1000), getY(l));

        }

        /// <summary>
        /// Draws a green vertical line at each derivation point, from the profile's lowest to its
        /// highest Y, and prints the X gap to the next point. The labels alternate 10 pixels below
        /// and above the height of getY(profile.getSizeY() / 2) so that neighbouring labels do not
        /// overlap. The last point gets no line, since it has no next point.
        /// </summary>
        protected void drawDerivationLines(Graphics g)
        {
            //craeting brushes

            RectangleF ClipBounds = g.ClipBounds;
            LinearGradientBrush topBrush = new LinearGradientBrush(ClipBounds,
                                                                Color.FromArgb(130, 255, 0, 0), //top color
                                                                Color.FromArgb(255, 0, 0, 255), //bottom color
                                                                LinearGradientMode.Horizontal);

            LinearGradientBrush fullBrush = new LinearGradientBrush(ClipBounds,
                                                                Color.FromArgb(255, 0, 0, 255), //top color
                                                                Color.FromArgb(130, 255, 0, 0), //bottom color
                                                                LinearGradientMode.Vertical);
            StringFormat drawFormat = new StringFormat();
            drawFormat.Alignment = StringAlignment.Near;
            drawFormat.LineAlignment = StringAlignment.Near;

            Font drawFont = new Font("Arial", 8, System.Drawing.FontStyle.Bold);
            Pen gpr = new Pen(Color.DarkGray, 3);

            bool b = false;

            // Puts the saved points back into the profile itself, so the profile keeps them after
            // this paint.
            if (profile.derivationLine == null) profile.derivationLine = derline;
            
            for (int i = 0; i < profile.derivationLine.Count - 1; i++)
            {
                SolidBrush br1 = new SolidBrush(Color.Green);
                Pen p = new Pen(br1, 1);

                g.DrawLine(p,
                    getX(profile.derivationLine[i].X), getY(profile.getMinY()),
                    getX(profile.derivationLine[i].X), getY(profile.getMaxY()));

                float L = profile.derivationLine[i + 1].X - profile.derivationLine[i].X;
                if (b)
                {
                    g.DrawString(L.ToString(digStr), drawFont, fullBrush, getX(profile.derivationLine[i].X), getY(profile.getSizeY()/2) - 10, drawFormat);
                    b = !b;
                }
                else
                {
                    g.DrawString(L.ToString(digStr), drawFont, fullBrush, getX(profile.derivationLine[i].X), getY(profile.getSizeY() / 2) + 10, drawFormat);
                    b = !b;
                }
            }
        }

        /// <summary>
        /// The three line helpers draw the line k * x + b across the profile's X range only, from
        /// getMinX to getMaxX, in different styles.
        /// </summary>
        protected void drawLineDash(Graphics g, Line l)
        {
            SolidBrush br_DM = new SolidBrush(Color.LightBlue);
            Pen p = new Pen(br_DM, 1);
            p.DashStyle = DashStyle.Dash;
            
            g.DrawLine(p,
                getX(profile.getMinX()), getY(l.k * profile.getMinX() + l.b),
                getX(profile.getMaxX()), getY(l.k * profile.getMaxX() + l.b));
        }
        protected void drawLineDot(Graphics g, Line l)
        {
            SolidBrush br_DM = new SolidBrush(Color.LightGray);
            Pen p = new Pen(br_DM, 1);
            p.DashStyle = DashStyle.Dot;

            g.DrawLine(p,
                getX(profile.getMinX()), getY(l.k * profile.getMinX() + l.b),
                getX(profile.getMaxX()), getY(l.k * profile.getMaxX() + l.b));
        }

        protected void drawLine(Graphics g, Line l)
        {
            SolidBrush br_DM = new SolidBrush(Color.DarkMagenta);
            Pen p = new Pen(br_DM, 1);

            g.DrawLine(p,
                getX(profile.getMinX()), getY(l.k*profile.getMinX() + l.b),
                getX(profile.getMaxX()), getY(l.k*profile.getMaxX() + l.b));
        }

        /// <summary>
        /// The ellipse box's top-left corner is (center.X - R, center.Y + R) because screen Y runs
        /// opposite to profile Y; width and height are the diameter in pixels.
        /// </summary>
        protected void drawCircle(Graphics g, Circle c)
        {
            SolidBrush br_DM = new SolidBrush(Color.DarkMagenta);
            Pen p = new Pen(br_DM, 1);

            g.DrawEllipse(p, 
                getX(c.center.X - c.R), getY(c.center.Y + c.R),
                c.R * 2 * zoomFactor, c.R * 2 * zoomFactor);
        }

        protected void drawf650Windows(Graphics g)
        {

            if (fWindows == null) return;

            int qn = fWindows.Count;
        }

        /// <summary>
        /// Outlines every window and runs the measurement chosen by its functionCode: 1 fits a line
        /// and prints its angle in degrees, 2 fits a circle and prints R, 3 and 4 draw a level line
        /// at the window minimum or maximum, 5 finds the highest and lowest derivation points in
        /// the window, 6 finds the widest X gap between points inside the window, and any other
        /// code prints only the name. Cases 5 and 6 replace profile.derivationLine.
        /// </summary>
        protected void drawWindows(Graphics g)
        {
            
            if (fWindows == null) return;
            if (fWindows.Count < 1) return;

            //craeting brushes
            SolidBrush br_UL = new SolidBrush(Color.Green);
            Pen p = new Pen(br_UL, 1);

            RectangleF ClipBounds = g.ClipBounds;
            LinearGradientBrush fullBrush = new LinearGradientBrush(ClipBounds,
                                                                Color.FromArgb(255, 0, 0, 255), //top color
                                                                Color.FromArgb(130, 255, 0, 0), //bottom color
                                                                LinearGradientMode.Vertical);
            
            StringFormat drawFormat = new StringFormat();
            drawFormat.Alignment = StringAlignment.Center;
            drawFormat.LineAlignment = StringAlignment.Center;
            Font drawFontBigBlue = new Font("Arial", 12, System.Drawing.FontStyle.Bold);
            Font drawFontRedSmall = new Font("Arial", 8, System.Drawing.FontStyle.Bold);
            
            SolidBrush br2 = new SolidBrush(Color.DarkGreen);
            Pen pr2 = new Pen(br2, 1);
            
            
            Pen gpr = new Pen(Color.DarkGray, 0.5f);

           

            for (int counter = 0; counter < fWindows.Count; counter++)
            {
                // The window position is its top-left corner in profile units, and the rectangle
                // extends down and right, which matches getY's flip.
                g.DrawRectangle(p, getX(fWindows[counter].position.X), getY(fWindows[counter].position.Y), fWindows[counter].size.Width * zoomFactor, fWindows[counter].size.Height * zoomFactor);

                switch (fWindows[counter].functionCode)
                {
                    case 1:
                        {
                            // The angle printed below comes from this line's k, as the arctangent
                            // in degrees.
                            Line l = profile.getLine(fWindows[counter]);

                            drawLine(g, l);

                            g.DrawString("Angle = " + ((float)Math.Atan(l.k) * 180 / (float)Math.PI).ToString(digStr), drawFontBigBlue, fullBrush, getX(fWindows[counter].position.X) + 70, getY(fWindows[counter].position.Y) + 10, drawFormat);

                            g.DrawString(fWindows[counter].name, drawFontRedSmall, br2, getX(fWindows[counter].position.X) + 30, getY(fWindows[counter].position.Y) - 8, drawFormat);
                            break;
                        }
                    case 2:
                        {
                            // The fitted circle is copied field by field into a new Circle before
                            // drawing.
                            Circle c_ = profile.getRadius4(fWindows[counter]);
                            Circle c = new Circle();
                            c.center.X = c_.center.X;
                            c.center.Y = c_.center.Y;

                            c.R = c_.R;

                            drawCircle(g, c);

                            if (mmView)
                            {
                                g.DrawString("R = " + c.R.ToString(digStr), drawFontBigBlue, fullBrush, getX(fWindows[counter].position.X) + 50, getY(fWindows[counter].position.Y) + 10, drawFormat);
                            }
                            else
                            {
                                g.DrawString("R = " + (c.R * 0.03937008f).ToString(digStr), drawFontBigBlue, fullBrush, getX(fWindows[counter].position.X) + 50, getY(fWindows[counter].position.Y) + 10, drawFormat);
                            }

                            g.DrawString(fWindows[counter].name, drawFontRedSmall, br2, getX(fWindows[counter].position.X) + 30, getY(fWindows[counter].position.Y) - 8, drawFormat);
                            break;
                        }
                    case 3:
                        {
                            // The level line spans the whole view through the window's minimum.
                            float min = profile.getMin(fWindows[counter]);
                                                     
                                drawMinMax(g, min);
                            
                            if (mmView)
                            {
                                g.DrawString("Min = " + min.ToString(digStr), drawFontBigBlue, fullBrush, getX(fWindows[counter].position.X) + 50, getY(fWindows[counter].position.Y) + 10, drawFormat);
                            }
                            else
                            {
                                g.DrawString("Min = " + (min * 0.03937008f).ToString(digStr), drawFontBigBlue, fullBrush, getX(fWindows[counter].position.X) + 50, getY(fWindows[counter].position.Y) + 10, drawFormat);
                            }

                            g.DrawString(fWindows[counter].name, drawFontRedSmall, br2, getX(fWindows[counter].position.X) + 30, getY(fWindows[counter].position.Y) - 8, drawFormat);
                            break;
                        }
                    case 4:
                        {
                            float max = profile.getMax(fWindows[counter]);                       

                                drawMinMax(g, max);

                                if (mmView)
                                {
                                    g.DrawString("Max = " + max.ToString(digStr), drawFontBigBlue, fullBrush, getX(fWindows[counter].position.X) + 50, getY(fWindows[counter].position.Y) + 10, drawFormat);
                                }
                                else
                                {
                                    g.DrawString("Max = " + (max * 0.03937008f).ToString(digStr), drawFontBigBlue, fullBrush, getX(fWindows[counter].position.X) + 50, getY(fWindows[counter].position.Y) + 10, drawFormat);
                                }
                          
                            g.DrawString(fWindows[counter].name, drawFontRedSmall, br2, getX(fWindows[counter].position.X) + 30, getY(fWindows[counter].position.Y) - 8, drawFormat);
                            break;
                        }
                    case 5:
                        {
                            // These locals hide the mouse fields p1 and p2 inside this case.
                            // Starting at the extreme float values guarantees that the first
                            // derivation point in the window replaces both.
                            Point2D p1 = new Point2D(0, 0, 0);
                            Point2D p2 = new Point2D(0, 0, 0);

                            p1.Y = float.MinValue;
                            p2.Y = float.MaxValue;

                            profile.derivation();

                            foreach (Point2D dp in profile.derivationLine)
                            {
                                // Only the X of a derivation point is tested against the window,
                                // so its height does not matter.
                                if (dp.X >= fWindows[counter].position.X &&
                                    dp.X <= fWindows[counter].position.X + fWindows[counter].size.Width)
                                {
                                    if (dp.Y > p1.Y)
                                    {
                                        p1 = dp;
                                    }
                                    if (dp.Y < p2.Y)
                                    {
                                        p2 = dp;
                                    }
                                }
                            }

                            // Rewriting the line as p2, p1, p2, p1 makes drawDerivationLines draw
                            // lines at both extremes and label their gap. If no derivation point
                            // lay in the window, both keep X = 0 and the size prints as 0. For
                            // example extremes at X 4.2 and 7.0 give Size 2.800.
                            profile.derivationLine.Clear();
                            profile.derivationLine.Add(p2);
                            profile.derivationLine.Add(p1);
                            profile.derivationLine.Add(p2);
                            profile.derivationLine.Add(p1);

                            float size = Math.Max(p1.X, p2.X) - Math.Min(p1.X, p2.X);

                            if (mmView)
                            {
                                g.DrawString("Size = " + size.ToString(digStr), drawFontBigBlue, fullBrush, getX(fWindows[counter].position.X) + 50, getY(fWindows[counter].position.Y) + 10, drawFormat);
                            }
                            else
                            {
                                g.DrawString("Size = " + (size * 0.03937008f).ToString(digStr), drawFontBigBlue, fullBrush, getX(fWindows[counter].position.X) + 50, getY(fWindows[counter].position.Y) + 10, drawFormat);
                            }

                            g.DrawString(fWindows[counter].name, drawFontRedSmall, br2, getX(fWindows[counter].position.X) + 30, getY(fWindows[counter].position.Y) - 8, drawFormat);

                            drawDerivationLines(g);
                            break;
                        }
                    case 6:
                        {
                            // Collects the points inside the window's rectangle: X from position.X
                            // to position.X + Width and Y from position.Y down to position.Y -
                            // Height.
                            List<Point2D> tempp = new List<Point2D>();
                            for (int i = 0; i < profile.points.Count; i++)
                            {
                                Point2D pt = profile.points[i];

                                if ((pt.X >= fWindows[counter].position.X) &&
                                    (pt.X <= (fWindows[counter].position.X + fWindows[counter].size.Width)) &&
                                    (pt.Y <= fWindows[counter].position.Y) &&
                                    (pt.Y >= (fWindows[counter].position.Y - fWindows[counter].size.Height))
                                    )
                                {
                                    tempp.Add(pt);
                                }
                            }

                            Profile temppr = new Profile();
                            temppr.points = tempp;
                            float maxct = float.MinValue;
                            
                            float x = temppr.getMinX();
                            // Steps X across the collected points by their extent divided by their
                            // count, so 50 points over 10 units sample every 0.2, and keeps the
                            // widest gap between the neighbouring points NextPoint and
                            // PreviousPoint return. A gap with an end exactly at X = 0 is skipped.
                            // If no gap qualifies, maxct stays float.MinValue and that value is
                            // printed.
                            while (x < temppr.getMaxX())
                            {
                                Point2D next = temppr.NextPoint(x);
                                Point2D prev = temppr.PreviousPoint(x);

                                float dist = next.X - prev.X;

                                if (
                                    (next.X != 0) &&
                                    (prev.X != 0) &&
                                    (next.X != prev.X) &&
                                    (dist > maxct)
                                    )
                                {
                                    maxct = dist;
                                    // A new derivation line is built for each new widest gap, so
                                    // the gap found last is the one drawn.
                                    profile.derivationLine = new Line2DP();
                                    profile.derivationLine.Add(next);
                                    profile.derivationLine.Add(prev);
                                    profile.derivationLine.Add(next);
                                    profile.derivationLine.Add(prev);
                                }

                                x += temppr.getSizeX() / temppr.points.Count;

                            }
                            drawDerivationLines(g);

                            float maxct_ = maxct;

                            if (mmView)
                            {
                                g.DrawString("Size = " + (maxct_).ToString(digStr), drawFontBigBlue, fullBrush, getX(fWindows[counter].position.X) + 50, getY(fWindows[counter].position.Y) + 10, drawFormat);
                            }
                            else
                            {
                                g.DrawString("Size = " + (maxct_ * 0.03937008f).ToString(digStr), drawFontBigBlue, fullBrush, getX(fWindows[counter].position.X) + 50, getY(fWindows[counter].position.Y) + 10, drawFormat);
                            }
                            
                            g.DrawString(fWindows[counter].name, drawFontRedSmall, br2, getX(fWindows[counter].position.X) + 30, getY(fWindows[counter].position.Y) - 8, drawFormat);
                            break;
                        }
                    default:
                        {
                            g.DrawString(fWindows[counter].name, drawFontRedSmall, br2, getX(fWindows[counter].position.X) + 30, getY(fWindows[counter].position.Y) - 8, drawFormat);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Draws each anchor as two small circles with a cross sized by the anchor. For
        /// functionCode 1 it first moves the whole profile so that its highest point inside the
        /// anchor lands on the anchor's attach point, then moves the anchor to that point. Because
        /// OnPaint calls this before the profile is drawn, the shift shows up on the same paint.
        /// </summary>
        protected void drawAnchors(Graphics g)
        {

            if (fAnchors == null) return;
            if (fAnchors.Count < 1) return;

            //craeting brushes
            SolidBrush br_UL = new SolidBrush(Color.YellowGreen);
            Pen p = new Pen(br_UL, 1);

            RectangleF ClipBounds = g.ClipBounds;
            LinearGradientBrush fullBrush = new LinearGradientBrush(ClipBounds,
                                                              Color.FromArgb(255, 0, 0, 255), //top color
                                                            Color.FromArgb(130, 255, 0, 0), //bottom color
                                                          LinearGradientMode.Vertical);

            StringFormat drawFormat = new StringFormat();
            drawFormat.Alignment = StringAlignment.Center;
            drawFormat.LineAlignment = StringAlignment.Center;
            Font drawFontRedSmall = new Font("Arial", 6, System.Drawing.FontStyle.Bold);


            Pen gpr = new Pen(Color.DarkGray, 0.5f);



            foreach (FAnchor fa in fAnchors)
            {
                SizeF ty = new SizeF(0, 0);
                switch (fa.functionCode)
                {
                    case 1: //maxpoint
                        {
                            PointF po = profile.getMaxPoint(fa);
                            // profile.move changes the shared profile itself, not a copy for
                            // drawing, so every later step sees the shifted points.
                            profile.move(fa.attach.X - po.X, fa.attach.Y - po.Y);
                            po = profile.getMaxPoint(fa);

                            fa.position.X = po.X;
                            fa.position.Y = po.Y;
                            break;
                        }
                }

                g.DrawEllipse(p, getX(fa.position.X - ty.Width) - 3, getY(fa.position.Y - ty.Height) - 3, 6, 6);
                g.DrawEllipse(p, getX(fa.position.X - ty.Width) - 1, getY(fa.position.Y - ty.Height) - 1, 2, 2);
                g.DrawLine(p, getX(fa.position.X - ty.Width - (fa.size.Width / 2)), getY(fa.position.Y - ty.Height), getX(fa.position.X - ty.Width + (fa.size.Width / 2)), getY(fa.position.Y - ty.Height));
                g.DrawLine(p, getX(fa.position.X - ty.Width), getY(fa.position.Y - ty.Height + (fa.size.Height / 2)), getX(fa.position.X - ty.Width), getY(fa.position.Y - ty.Height - (fa.size.Height / 2)));
            }
        }

        /// <summary>
        /// Outlines each size box. For type 2 it measures profile.getHeight over the box and stores
        /// the result in fs.Height before printing it in the box's top-left corner. Type 1 only
        /// gets the outline.
        /// </summary>
        protected void drawSizes(Graphics g)
        {

            if (fSizes == null) return;
            if (fSizes.Count < 1) return;

            //craeting brushes
            SolidBrush br_UL = new SolidBrush(Color.Green);
            Pen p = new Pen(br_UL, 1);

            RectangleF ClipBounds = g.ClipBounds;
            LinearGradientBrush fullBrush = new LinearGradientBrush(ClipBounds,
                                                              Color.FromArgb(255, 0, 0, 255), //top color
                                                            Color.FromArgb(130, 255, 0, 0), //bottom color
                                                          LinearGradientMode.Vertical);

            StringFormat drawFormat = new StringFormat();
            drawFormat.Alignment = StringAlignment.Center;
            drawFormat.LineAlignment = StringAlignment.Center;
            Font drawFontRedSmall = new Font("Arial", 6, System.Drawing.FontStyle.Bold);


            Pen gpr = new Pen(Color.DarkGray, 0.5f);



            foreach (FSize fs in fSizes)
            {
                g.DrawRectangle(p, getX(fs.position.X), getY(fs.position.Y), fs.size.Width * zoomFactor, fs.size.Height * zoomFactor);
                switch (fs.sType)
                {
                    case 2:
                        {
                            fs.Height = profile.getHeight(fs.size, fs.position);
                            g.DrawString(fs.Height.ToString(digStr), drawFontRedSmall,
                                fullBrush, getX(fs.position.X) + 2, getY(fs.position.Y) + 4, drawFormat);

                            break;
                        }
                    case 1:
                        {
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Light gray grid with the same step and the same range as drawRulers, in both directions
        /// from 0, so grid lines and ruler ticks coincide.
        /// </summary>
        protected void drawGrid(Graphics graph)
        {
            Pen p = new Pen(Color.FromArgb(240, 240, 240),0.5f);
            if (oscStyle) p.Color = Color.FromArgb(90, 125, 90);


            for (int i = 0; i < (minPointX + sizeX + dim * 3); i += dim)
            {
                graph.DrawLine(p, getX(i), 0, getX(i), Height);
            }

            
            for (int i = -dim; i > (minPointX - sizeX - dim * 3); i -= dim)
            {
                graph.DrawLine(p, getX(i), 0, getX(i), Height);
            }

            for (int i = 0; i < (sizeY + dim * 3); i += dim)
            {
                graph.DrawLine(p, 0,getY(i), Width,getY(i));
            }

            for (int i = -dim; i > (-sizeY - dim * 3); i -= dim)
            {
                graph.DrawLine(p, 0, getY(i), Width, getY(i));
            }
           
        }

        /// <summary>
        /// Inch grid every dim / 10 inches, with each line at i * 25.4 profile units, matching
        /// drawRulersI.
        /// </summary>
        protected void drawGridI(Graphics graph)
        {
            Pen p = new Pen(Color.FromArgb(240, 240, 240), 0.5f);
            if (oscStyle) p.Color = Color.FromArgb(90, 125, 90);

            for (int i = 0; i < (minPointX + sizeX + dim / 10 * 3); i += dim / 10)
            {
                graph.DrawLine(p, getX(i * 25.4f), 0, getX(i * 25.4f), Height);
            }


            for (int i = -(dim / 10); i > (minPointX - sizeX - dim / 10 * 3); i -= dim / 10)
            {
                graph.DrawLine(p, getX(i * 25.4f), 0, getX(i * 25.4f), Height);
            }

            for (int i = 0; i < (sizeY + dim / 10 * 3); i += dim / 10)
            {
                graph.DrawLine(p, 0, getY(i * 25.4f), Width, getY(i * 25.4f));
            }

            for (int i = -(dim / 10); i > (-sizeY - dim / 10 * 3); i -= dim / 10)
            {
                graph.DrawLine(p, 0, getY(i * 25.4f), Width, getY(i * 25.4f));
            }

        }

        /// <summary>
        /// Refits the zoom to the new control size through setSize with the current extent, which
        /// does nothing while lockSize is set and keeps a locked manual zoom.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            setSize(sizeX, sizeY, minPointX);
            Invalidate();
        }

        /// <summary>
        /// Prints valText at pixel (20, 10) with a mm or inches suffix. The text is shown as given,
        /// with no conversion.
        /// </summary>
        protected void drawValText(Graphics g)
        {
            RectangleF ClipBounds = g.ClipBounds;
            LinearGradientBrush fullBrush = new LinearGradientBrush(ClipBounds,
                                                                Color.LightSeaGreen, //top color
                                                                Color.LightSeaGreen, //bottom color
                                                                LinearGradientMode.Vertical);

            StringFormat drawFormat = new StringFormat();
            drawFormat.Alignment = StringAlignment.Near;
            drawFormat.LineAlignment = StringAlignment.Near;

            Font drawFont = new Font("Arial", 14, System.Drawing.FontStyle.Bold);
            
            if (mmView)
            {
                g.DrawString("Value: " + valText + " mm", drawFont, fullBrush, 20, 10, drawFormat);
            }
            else
            {
                g.DrawString("Value: " + valText + " inches", drawFont, fullBrush, 20, 10, drawFormat);
            }
        }
        /// <summary>
        /// Order matters: drawAnchors may move the profile, so it runs before the profile is drawn;
        /// drawBends and drawPletau call drawWindows themselves; and later steps paint over earlier
        /// ones. An exception in any step skips the remaining steps for this paint, and the catch
        /// discards it, so whatever was drawn until then stays on screen.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pe)
        {
            try
            {
                #region drawing by selected option

                if (viewL) 
                {
                    if (mmView)
                    {
                        drawRulers(pe.Graphics);
                    }
                    else
                    {
                        drawRulersI(pe.Graphics);
                    }
                }
                
                if (mmView)
                {
                    drawGrid(pe.Graphics);
                }
                else
                {
                    drawGridI(pe.Graphics);
                }
                

                drawAnchors(pe.Graphics);
                // Without a master only the live profile is drawn, and drawProfileMETRO then falls
                // back to the plain drawing as long as yyList is empty.
                if (masterProfile != null) 
                {
                    drawMasterProfile(pe.Graphics);
                }

                drawProfileMETRO(pe.Graphics);


                if (bendDraw)
                {
                    drawBends(pe.Graphics);
                }

                // drawPletau draws the windows itself with its first two forced to line fitting,
                // so the usual drawWindows call is skipped.
                if (pletauDraw)
                {
                    drawPletau(pe.Graphics);
                }
                else
                {
                    drawWindows(pe.Graphics);
                }

                if (tripleDraw)
                {
                    drawTriple(pe.Graphics);
                }

                if (circleMeasures)
                {
                    drawCM(pe.Graphics);
                }

                if (tryMeasureFilter_)
                {
                    drawtryMeasureFilter(pe.Graphics);
                }

                if (getMySize)
                {
                    drawMySize(pe.Graphics);
                }

                if (counterDraw)
                {
                    drawCounter(pe.Graphics);
                }

                if (weldDraw)
                {
                    drawWeld(pe.Graphics);
                }

                if (radiusDraw)
                {
                    drawRadius(pe.Graphics);
                }

               
                // drawSizes and the replika marks come after the measurements, so they sit on top
                // of them.
                drawf650Windows(pe.Graphics);
                drawSizes(pe.Graphics);
                if (replika != null) 
                {
                    drawReplika(pe.Graphics);
                }


                // The selection rectangle is drawn late so that the profile and overlays do not
                // cover it.
                if (DrawSelCursor)
                {
                    drawSelCursor(pe.Graphics);
                }

                if (zones != null)
                {
                    drawZones(pe.Graphics);
                }

                if (zones2 != null)
                {
                    drawZones2(pe.Graphics);
                }

                if (valText != null)
                {
                    drawValText(pe.Graphics);

                }

                #endregion
            }
            catch (Exception)
            {
            }
        }

        public void setReplika(MasterReplika mreplika)
        {
            replika = mreplika;
        }

        public void setf650Windows(List<F650Window> mreplika)
        {
            this.f650Windows = mreplika;
        }
        #region dll


        /// <summary>
        /// Does nothing until a profile exists. Both buttons record the press position in p1: for
        /// the left button it is one corner of the selection, for the right button the pan
        /// reference. The selection rectangle is only shown while drawingType is armed.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (profile == null) return;
            if (e.Button == MouseButtons.Left)
            {
                if (drawingType > 0) DrawSelCursor = true;
                p1.X = e.X;
                p1.Y = e.Y;
                return;
            }
            if (e.Button == MouseButtons.Right)
            {
                p1.X = e.X;
                p1.Y = e.Y;
                return;
            }
        }

        /// <summary>
        /// A right release just repaints after panning. A left release with drawing armed converts
        /// the dragged rectangle into a window, resets both corners and disarms. A click without
        /// drag leaves p2 at (0, 0), so the window spans from the click to the control's top-left
        /// pixel.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (profile == null) return;
            if (e.Button == MouseButtons.Right)
            {
               
                Invalidate();
                return;
            }
            if (e.Button == MouseButtons.Left)
            {
                if (drawingType > 0)
                {
                    createNewWindow();
                    p1.X = 0;
                    p1.Y = 0;
                    p2.X = 0;
                    p2.Y = 0;
                    DrawSelCursor = false;
                    Invalidate();
                    drawingType = 0;
                }
            }
        }

        /// <summary>
        /// Converts both drag corners from pixels to profile units and builds a window whose
        /// position is its left X and upper Y, as drawWindows expects, with functionCode 0 so that
        /// only its name is shown. The window is not added to fWindows here; it only reaches the
        /// owner through WindowCreated, and with no handler attached it is discarded.
        /// </summary>
        public void createNewWindow()
        {
            Point2D p1 = getPointFromMousePosition(this.p1.X, this.p1.Y);
            Point2D p2 = getPointFromMousePosition(this.p2.X, this.p2.Y);

            FWindow fW = new FWindow();
            
            fW.position.X = Math.Min(p1.X, p2.X);
            fW.position.Y = Math.Max(p1.Y, p2.Y);
            fW.size.Width = Math.Abs(p1.X - p2.X);
            fW.size.Height = Math.Abs(p1.Y - p2.Y);
            fW.functionCode = 0;
            if (WindowCreated != null)
            {
                WindowCreated(fW, new EventArgs());
            }

        }

        /// <summary>
        /// Builds an anchor centred on the dragged rectangle: the top-left corner moves right by
        /// half the width and down by half the height. It is added straight to fAnchors.
        /// </summary>
        public void createNewAnchor()
        {
            Point2D p1 = getPointFromMousePosition(this.p1.X, this.p1.Y);
            Point2D p2 = getPointFromMousePosition(this.p2.X, this.p2.Y);

            FAnchor fW = new FAnchor();

            fW.position.X = Math.Min(p1.X, p2.X);
            fW.position.Y = Math.Max(p1.Y, p2.Y);
            fW.size.Width = Math.Abs(p1.X - p2.X);
            fW.size.Height = Math.Abs(p1.Y - p2.Y);
            fW.position.X += fW.size.Width / 2;
            fW.position.Y -= fW.size.Height / 2;

            fAnchors.Add(fW);
        }

        /// <summary>
        /// Builds a size box from the dragged rectangle with the same top-left convention as
        /// windows and adds it straight to fSizes.
        /// </summary>
        public void createNewSize()
        {
            Point2D p1 = getPointFromMousePosition(this.p1.X, this.p1.Y);
            Point2D p2 = getPointFromMousePosition(this.p2.X, this.p2.Y);

            FSize fW = new FSize();

            fW.position.X = Math.Min(p1.X, p2.X);
            fW.position.Y = Math.Max(p1.Y, p2.Y);
            fW.size.Width = Math.Abs(p1.X - p2.X);
            fW.size.Height = Math.Abs(p1.Y - p2.Y);

            fSizes.Add(fW);
        }

        /// <summary>
        /// Inverse of getX and getY, so a pixel maps back to the profile point that would be drawn
        /// there; the values given to the constructor are overwritten on the next lines. With the
        /// getX example (Width 800, sizeX 100, zoom 4, minX 0, no pan), pixel 240 gives (240 - 200)
        /// / 4 = 10.
        /// </summary>
        protected Point2D getPointFromMousePosition(float x, float y)
        {
            Point2D p = new Point2D((x + minX) / zoomFactor, (sizeY - minY - y) / zoomFactor, 0);
            
            p.X = (x + zero.X - (this.Width - sizeX * zoomFactor) / 2 + minX * zoomFactor) / zoomFactor;
            p.Y = -(y + zero.Y + (this.Height - sizeY * 2 * zoomFactor) / 2 -
                this.Height - minY * zoomFactor + sizeY * zoomFactor / 2) /
                zoomFactor;

            return p;
        }

        /// <summary>
        /// Uses the smaller and larger coordinate on each axis, so the rectangle is the same
        /// whichever way the user drags.
        /// </summary>
        protected void drawSelCursor(Graphics g)
        {
            SolidBrush br_UL = new SolidBrush(Color.LightGreen);
            Pen p = new Pen(br_UL, 1);

            g.DrawRectangle(p, Math.Min(Math.Abs(p2.X), Math.Abs(p1.X)), Math.Min(Math.Abs(p2.Y), Math.Abs(p1.Y)), Math.Max(Math.Abs(p2.X), Math.Abs(p1.X)) - Math.Min(Math.Abs(p2.X), Math.Abs(p1.X)), Math.Max(Math.Abs(p2.Y), Math.Abs(p1.Y)) - Math.Min(Math.Abs(p2.Y), Math.Abs(p1.Y)));

        }

        /// <summary>
        /// A right drag subtracts the mouse movement from zero, and since getX and getY subtract
        /// zero, the picture follows the mouse: moving 10 pixels right makes zero.X 10 smaller and
        /// every getX 10 larger. A left drag only updates the second corner and repaints.
        /// </summary>
        protected override void OnMouseMove(MouseEventArgs e)
        {
            if (profile == null) return;
            if (e.Button == MouseButtons.Right)
            {
                zero.X -= e.X - p1.X;
                zero.Y -= e.Y - p1.Y;
                p1.X = e.X;
                p1.Y = e.Y;
                Invalidate();
                return;
            }
            if (e.Button == MouseButtons.Left)
            {
                
                p2.X = e.X;
                p2.Y = e.Y;
                Invalidate(); 
            }
        }
        #endregion
        /// <summary>
        /// Handler type for WindowCreated; the new window is passed in the first argument.
        /// </summary>
        public delegate void WindowCreate(FWindow fW, EventArgs e);
        /// <summary>
        /// Raised by createNewWindow with each window the user has dragged out; the subscriber
        /// decides whether to add it to the shown windows list.
        /// </summary>
        public event WindowCreate WindowCreated;   
    }
}
