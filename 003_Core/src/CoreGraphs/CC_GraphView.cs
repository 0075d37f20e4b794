/*
 * Plots measured profile points in a zoomable, pannable view, with rulers, a grid, a master
 * profile, zones and measurement windows. For each window the Profile computes a fitted line,
 * circle, minimum, maximum or size, and the view draws the result with its value. getX and getY
 * map profile coordinates to pixels using zoomFactor, minX/minY, sizeX/sizeY and the pan offset
 * zero, and getPointFromMousePosition inverts them so a left-drag rectangle can become a new
 * FWindow raised through WindowCreated. OnPaint runs in one of two modes. After loadPicture it
 * draws shifted and rotated sensor images with timed captions driven by setPos. Otherwise it
 * stacks rulers, grid, anchors, profiles and the analyses chosen by bendDraw, pletauDraw,
 * tripleDraw and radiusDraw. Until setSize gives a non-zero sizeX and sizeY, the rulers are
 * skipped and the zoom fit has nothing to fit.
 */
using Core.Profiles;
using Core.Structure;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Runtime.CompilerServices;
using System.Timers;
using System.Windows.Forms;

namespace CoreGraphs {
  public class CC_GraphView : Control {
    /// <summary>
    /// p1 is the pixel where a mouse button went down; while right-dragging it is moved to the last
    /// position so each move pans only by its own increment. p2 is the current left-drag pixel, and
    /// together the two corners bound the selection rectangle.
    /// </summary>
    private PointF p1 = new PointF(0f, 0f);
    private PointF p2 = new PointF(0f, 0f);
    /// <summary>
    /// Pan offset in pixels, subtracted at the end of getX and getY and added back in
    /// getPointFromMousePosition, so right-dragging shifts everything without changing the scale.
    /// </summary>
    public PointF zero = new PointF(0f, 0f);
    /// <summary>
    /// Pixels per profile unit, applied to coordinates, window sizes and circle diameters; in
    /// picture mode it also scales every image and font by zoomFactor times 1.5.
    /// </summary>
    public float zoomFactor = 1f;
    /// <summary>
    /// Set on a left press while drawingType is positive and cleared on release; while set, OnPaint
    /// draws the rubber-band rectangle between p1 and p2.
    /// </summary>
    protected bool DrawSelCursor;
    /// <summary>
    /// Spacing in profile units between ruler ticks and grid lines, chosen by calcDim.
    /// </summary>
    private int dim;
    /// <summary>
    /// A positive value arms the next left-drag to create a window; OnMouseUp sets it back to 0
    /// after creating one.
    /// </summary>
    public int drawingType;
    public EventArgs e;
    public List<FAnchor> fAnchors;
    public List<FSize> fSizes;
    public List<FWindow> fWindows;
    /// <summary>
    /// True after a non-zero zoom step so that setSize, including the refit done on every resize,
    /// keeps the user's zoom; zoom(0) clears it.
    /// </summary>
    private bool lockZoom;
    protected Profile masterProfile;
    /// <summary>
    /// Set by setSize and added to sizeX to decide how far the positive X ruler and grid run; the
    /// negative side also starts from it.
    /// </summary>
    private float minPointX;
    /// <summary>
    /// Profile coordinates placed at the view's reference position by getX and getY; setProfile
    /// takes them from the profile unless lockSize is set.
    /// </summary>
    public float minX;
    public float minY;
    public Profile profile;
    /// <summary>
    /// Extent in profile units that the zoom fit must show; the fit gives twice the extent in each
    /// direction, so the data fills at most half the control's width or height.
    /// </summary>
    public float sizeX;
    public float sizeY;
    public int windowType;
    /// <summary>
    /// When true, OnPaint draws only the images and captions set up by loadPicture instead of the
    /// profile view.
    /// </summary>
    private bool picView;
    private Image imgVal;
    private Image imgSen;
    private Image imgSeng;
    private Image imgSen2;
    private Image imgSeng2;
    /// <summary>
    /// Drives the caption index stCnt in picture mode; it is created with a 10 second interval,
    /// which loadPicture changes before starting it.
    /// </summary>
    private System.Timers.Timer tim = new System.Timers.Timer(10000.0);
    /// <summary>
    /// Reused on every drawTriple paint, so its centre and radius always hold the latest running
    /// means.
    /// </summary>
    private Circle averageCircle = new Circle();
    private List<float> recentAngles = new List<float>(50);
    private List<float> recentTailRadii = new List<float>(50);
    private List<float> recentTailLengths = new List<float>(50);
    private List<float> recentTailStraights = new List<float>(50);
    private List<Circle> recentCircles = new List<Circle>(50);
    public bool averageEnabled = true;
    private List<Circle> circles = new List<Circle>(20);
    /// <summary>
    /// Offsets that slide two sensor images in picture mode; setPos updates them and OnPaint
    /// multiplies them by 3.5 and 3.53 pixel units before scaling.
    /// </summary>
    public float pos1 = 50f;
    public float pos2 = 50f;
    /// <summary>
    /// Caption lists filled by loadPicture; drawStrings indexes both with stCnt, so they must have
    /// matching lengths.
    /// </summary>
    private List<string> textStrings = new List<string>();
    private List<string> mainStrings = new List<string>();
    /// <summary>
    /// X positions of vertical zone lines; setZones stores null instead of an empty list so
    /// painting skips them.
    /// </summary>
    protected List<float> zones;
    /// <summary>
    /// Each Point2D marks a zone starting at X with width zFactor; two lines are drawn per entry.
    /// </summary>
    protected List<Point2D> zones2;
    /// <summary>
    /// Backing delegate for WindowCreated; createNewWindow invokes it only when a handler is
    /// attached.
    /// </summary>
    private CC_GraphView.WindowCreate windowCreated;
    /// <summary>
    /// When true, setSize returns at once and setProfile keeps the current minX and minY, freezing
    /// scale and origin while profiles change.
    /// </summary>
    public bool lockSize;
    /// <summary>
    /// Rotation in degrees applied to the central picture-mode image by rotateImage on each paint.
    /// </summary>
    public float angle;
    /// <summary>
    /// Index into mainStrings and textStrings, advanced by the timer.
    /// </summary>
    private int stCnt;
    private MasterReplika replika;
    private IContainer components;
    private List<F650Window> f650Windows;
    public bool bendDraw;
    public bool tripleDraw;
    public bool radiusDraw;
    public bool pletauDraw;

    public CC_GraphView() {
      InitializeComponent();
      // Double buffering renders the many layered draw calls off-screen first, so a paint appears
      // in one step.
      DoubleBuffered = true;
      BackColor = Color.White;
    }

    public CC_GraphView(IContainer container) {
      // Registering with the container lets the container dispose this control along with its
      // other components.
      container.Add(this);
      InitializeComponent();
      DoubleBuffered = true;
      BackColor = Color.White;
    }

    /// <summary>
    /// Switches the control into picture mode: it fits a 1000 by 1000 space, loads five images from
    /// the application folder, fills the caption lists and starts the caption timer. Image.FromFile
    /// throws if a file is missing; that happens here, outside OnPaint's catch, so the caller sees
    /// it.
    /// </summary>
    public void loadPicture() {
      setSize(1000f, 1000f, 0.0f);
      picView = true;
      imgVal = Image.FromFile(System.IO.Path.Combine(Application.StartupPath, "val.gif"));
      imgSen = Image.FromFile(System.IO.Path.Combine(Application.StartupPath, "sensor.gif"));
      imgSeng = Image.FromFile(System.IO.Path.Combine(Application.StartupPath, "sensor_g.gif"));
      imgSen2 = Image.FromFile(System.IO.Path.Combine(Application.StartupPath, "sensor2.gif"));
      imgSeng2 = Image.FromFile(System.IO.Path.Combine(Application.StartupPath, "sensor2_g.gif"));
      // Refits the zoom to the current control size and clears lockZoom, so the images scale with
      // later resizes.
      zoom(0);
      mainStrings.Add("BELVEREN. Линейные энкодеры.");
      mainStrings.Add("BELVEREN. Точные характеристики");
      mainStrings.Add("BELVEREN. RF25x");
      mainStrings.Add("BELVEREN. Работаем точно.");
      mainStrings.Add("BELVEREN. Точные характеристики");
      textStrings.Add("Абсолютные линейные энкодеры предназначены\nдля измерения и контроля перемещений,\nразмеров, биений,расположения и\nпрофиля поверхностей,\nдеформаций технологических объектов. ");
      textStrings.Add("Диапазон контроля 15..55 мм\nПогрешность +/-2 мкм\nКласс защиты IP50\nРабочая температура -10...+50 °С \nВыходные интерфейсы:\nRS485 или RS232\n0…20 мА (нагрузка 500 Ом)\n или 0…10 В");
      textStrings.Add("В основу работы датчиков положен принцип\nфотоэлектрического сканирования специальной\nшкалы, связанной с измерительным\nнаконечником датчика .");
      textStrings.Add("По сравнению с инкрементными датчиками\nабсолютные датчики обладают рядом преимуществ:\nабсолютное положение измерительного наконечника\nопределяется немедленно после включения питания\nи исключает необходимость поиска \nреферентной метки;\nисключена вероятность накопления\nили потери счетных импульсов при ударах,\nвибрациях и реверсе.");
      textStrings.Add("Диапазон контроля 15..55 мм\nПогрешность +/-2 мкм\nКласс защиты IP50\nРабочая температура -10...+50 °С \nВыходные интерфейсы:\nRS485 или RS232\n0…20 мА (нагрузка 500 Ом)\n или 0…10 В");
      // Replaces the 10 second interval set at construction, so the first caption change comes 13
      // seconds after loading.
      tim.Interval = 13000.0;
      tim.Elapsed += tim_Elapsed;
      tim.Start();
      Invalidate();
    }

    /// <summary>
    /// Advances the caption index on each tick and sets it back to 0 once it reaches Count - 1.
    /// With the five captions loaded here the sequence is 1, 2, 3, then 4 triggers the reset to 0,
    /// so indices 0 to 3 are the ones shown.
    /// </summary>
    private void tim_Elapsed(object source, ElapsedEventArgs e) {
      ++stCnt;
      if (stCnt < textStrings.Count - 1)
        return;
      stCnt = 0;
    }

    /// <summary>
    /// Zero refits the zoom to the data and unlocks it; any other delta changes the zoom by
    /// delta/10 and locks it against later automatic refits from setSize.
    /// </summary>
    public void zoom(int delta) {
      if (delta == 0)
        lockZoom = false;
      else
        lockZoom = true;
      if (delta == 0) {
        // Fit example: Width 800, Height 600, sizeX 100, sizeY 50 gives fitX 4 and fitY 6; the
        // smaller, 4, is used so both directions fit.
        float fitX = Width / (sizeX * 2f);
        float fitY = Height / (sizeY * 2f);
        if (fitX < fitY)
          zoomFactor = fitX;
        else
          zoomFactor = fitY;
      } else {
        // A step that would take the factor below zero is ignored; for example zoomFactor 0.2 with
        // delta -3 would give -0.1 and is skipped.
        if (zoomFactor + delta / 10f < 0.0)
          return;
        zoomFactor += delta / 10f;
      }

      Invalidate();
    }

    public void setWndowsList(List<FWindow> fwnd) {
      // The list is kept by reference, so changes made here, such as drawBends setting
      // functionCode on the first two windows, are seen by the caller's own list.
      fWindows = fwnd;
    }

    public void setAnchorsList(List<FAnchor> fanch) {
      // Kept by reference: createNewAnchor adds to this same list, and drawAnchors writes new
      // positions into its anchors.
      fAnchors = fanch;
    }

    public void setSizesList(List<FSize> fanch) {
      // Kept by reference: createNewSize adds to this list and drawSizes stores computed heights
      // into its entries.
      fSizes = fanch;
    }

    public void setMaster(Profile p) {
      // The master profile is drawn in gray under the measured profile, followed by the zone
      // lines.
      masterProfile = p;
    }

    public void setZones2(List<Point2D> zone_) {
      // Both null and an empty list store null, because OnPaint uses null alone to decide whether
      // to draw the zones.
      if (zone_ == null) {
        zones2 = null;
      } else {
        if (zone_.Count == 0) {
          zones2 = null;
        } else {
          zones2 = zone_;
        }
      }
    }

    /// <summary>
    /// Each entry gives a start line at X and an end line at X + zFactor, both full control height;
    /// for X 10 and zFactor 5 the lines fall at profile X 10 and 15.
    /// </summary>
    protected void drawZones2(Graphics g) {
      Pen pen = new Pen(Color.FromArgb(20, 240, 20), 1f);
      foreach (Point2D point2D in zones2) {
        g.DrawLine(pen, getX(point2D.X), 0.0f, getX(point2D.X), Height);
        g.DrawLine(pen, getX(point2D.X + point2D.zFactor), 0.0f, getX(point2D.X + point2D.zFactor), Height);
      }
    }

    public void setZones(List<float> zone_) {
      if (zone_ == null) {
        zones = null;
      } else {
        if (zone_.Count == 0)
          zones = null;
        else
          zones = zone_;
      }
    }

    /// <summary>
    /// Needs at least two windows; with fewer it only draws the windows. Otherwise it switches the
    /// first two windows to line fitting, measures the angle between their lines and fits a bend
    /// circle between them.
    /// </summary>
    protected void drawBends(Graphics g) {
      if (fWindows.Count < 2) {
        drawWindows(g);
      } else {
        RectangleF clipBounds = g.ClipBounds;
        LinearGradientBrush linearGradientBrush = new LinearGradientBrush(clipBounds, Color.FromArgb(byte.MaxValue, 0, 0, byte.MaxValue), Color.FromArgb(130, byte.MaxValue, 0, 0), LinearGradientMode.Vertical);
        StringFormat stringFormat = new StringFormat();
        stringFormat.Alignment = StringAlignment.Center;
        stringFormat.LineAlignment = StringAlignment.Center;
        Font font = new Font("Arial", 12f, FontStyle.Bold);
        // Setting functionCode to 1 makes drawWindows fit and label a line in both windows. The
        // change stays on the shared window objects after this paint.
        fWindows[0].functionCode = 1;
        fWindows[1].functionCode = 1;
        drawWindows(g);
        Line line1 = profile.getLine(fWindows[0]);
        Line line2 = profile.getLine(fWindows[1]);
        float angle1 = (float)(Math.Atan(line1.k) * 180.0 / Math.PI);
        float angle2 = (float)(Math.Atan(line2.k) * 180.0 / Math.PI);
        // The two slopes become degrees and are folded into 0 to 180. With angle1 30 and angle2
        // -30 the result is 180 - 60 = 120. With angle1 -30 and angle2 30 it is 240, and 360 - 240
        // gives 120 again.
        float includedAngle = 180f - (angle1 - angle2);
        if (includedAngle > 180.0) {
          includedAngle = 360f - includedAngle;
        }

        g.DrawString("Angle = " + includedAngle.ToString("0.00"), font, linearGradientBrush, 170f, 110f, stringFormat);
        Circle circleBend = profile.createCircleBend(line1, line2, fWindows[0], fWindows[1]);
        drawCircle(g, circleBend);
        g.DrawString("Radius = " + circleBend.R.ToString("0.00"), font, linearGradientBrush, 170f, 130f, stringFormat);
      }
    }

    /// <summary>
    /// For each reference point it draws a full-height line at the point's X and writes its name
    /// 100 pixels from the top, starting at that line.
    /// </summary>
    protected void drawReplika(Graphics g) {
      if (replika == null) {
        return;
      }

      Pen pen = new Pen(Color.FromArgb(230, 100, 100), 2f);
      RectangleF clipBounds = g.ClipBounds;
      LinearGradientBrush linearGradientBrush = new LinearGradientBrush(clipBounds, Color.FromArgb(byte.MaxValue, 0, 0, byte.MaxValue), Color.FromArgb(130, byte.MaxValue, 0, 0), LinearGradientMode.Vertical);
      StringFormat stringFormat = new StringFormat();
      stringFormat.Alignment = StringAlignment.Near;
      stringFormat.LineAlignment = StringAlignment.Near;
      Font font = new Font("Arial", 12f, FontStyle.Bold);
      foreach (RPoint realPoint in replika.realPoints) {
        g.DrawLine(pen, getX(realPoint.point.X), 0.0f, getX(realPoint.point.X), Height);
        g.DrawString(realPoint.name, font, linearGradientBrush, getX(realPoint.point.X), 100f);
      }
    }

    /// <summary>
    /// Fits a circle to the profile and draws it with its radius. The derivation extremes decide
    /// which points are used for the fit.
    /// </summary>
    protected void drawRadius(Graphics g) {
      RectangleF clipBounds = g.ClipBounds;
      LinearGradientBrush linearGradientBrush = new LinearGradientBrush(clipBounds, Color.FromArgb(byte.MaxValue, 0, 0, byte.MaxValue), Color.FromArgb(130, byte.MaxValue, 0, 0), LinearGradientMode.Vertical);
      StringFormat stringFormat = new StringFormat();
      stringFormat.Alignment = StringAlignment.Center;
      stringFormat.LineAlignment = StringAlignment.Center;
      Font font = new Font("Arial", 12f, FontStyle.Bold);
      Point2D maxPoint = new Point2D(0.0f, 0.0f, 0.0f);
      Point2D minPoint = new Point2D(0.0f, 0.0f, 0.0f);
      maxPoint.Y = float.MinValue;
      minPoint.Y = float.MaxValue;
      
      // derivation() fills profile.derivationLine. The highest and lowest Y values found in it
      // give minPoint and maxPoint.
      profile.derivation();
      
      foreach (Point2D point in profile.derivationLine) {
        if (point.Y > maxPoint.Y) {
          maxPoint = point;
        }

        if (point.Y < minPoint.Y) {
          minPoint = point;
        }
      }

      // The shared derivationLine is replaced by the pair repeated twice. drawDerivationLines then
      // marks both X positions and labels their distance, and drawProfile shows the same list on
      // the next paint.
      profile.derivationLine.Clear();
      profile.derivationLine.Add(minPoint);
      profile.derivationLine.Add(maxPoint);
      profile.derivationLine.Add(minPoint);
      profile.derivationLine.Add(maxPoint);
      Circle circle = new Circle();
      // If the two extremes lie within 10 units of each other, or either lies within 10 units of
      // an end of the profile, the stretch between them is not used. Instead the fit keeps the
      // points in a ring around a circle found from the highest profile point.
      if (Math.Abs(maxPoint.X - minPoint.X) < 10.0 || Math.Abs(maxPoint.X - profile.getMinX()) < 10.0 || (Math.Abs(minPoint.X - profile.getMinX()) < 10.0 || Math.Abs(maxPoint.X - profile.getMaxX()) < 10.0) || Math.Abs(minPoint.X - profile.getMaxX()) < 10.0) {
        Point2D maxProfilePoint = profile.getMaxProfilePoint();
        Circle radius4Pr = profile.getRadius4Pr(maxProfilePoint);
        Profile ringProfile = new Profile();
        foreach (Point2D point in profile.points) {
          // Points with X or Y at negative infinity are left out. A point is kept when its
          // distance from the first circle's centre is within 20 percent of that circle's radius;
          // for R 50 that is 40 < d < 60.
          if (point.X != float.NegativeInfinity && point.Y != float.NegativeInfinity && (profile.getDistance(radius4Pr.center, point) > radius4Pr.R - radius4Pr.R / 5f && profile.getDistance(radius4Pr.center, point) < radius4Pr.R + radius4Pr.R / 5f)) {
            ringProfile.AddPoint(point);
          }
        }

        circle = ringProfile.getRadius4(null);
      } else {
        circle = new Circle();
        Profile betweenProfile = new Profile();

        foreach (Point2D point in profile.points) {
          // Keeps points strictly between the two extremes with 5 units trimmed from each side;
          // with extremes at X 20 and 80 only 25 < X < 75 is fitted.
          if (point.X != float.NegativeInfinity && point.Y != float.NegativeInfinity && (point.X > Math.Min(minPoint.X, maxPoint.X) + 5.0 && point.X < Math.Max(minPoint.X, maxPoint.X) - 5.0)) {
            betweenProfile.AddPoint(point);
          }
        }

        circle = betweenProfile.getRadius4(null);
        drawDerivationLines(g);
      }

      drawCircle(g, circle);
      g.DrawString("R = " + circle.R.ToString("0.00"), font, linearGradientBrush, 170f, 110f, stringFormat);
    }

    /// <summary>
    /// Needs at least two windows. It fits a line in each and shows the running mean of their
    /// angle, and it fits a circle whose running mean is drawn and reported as tail radii. Normals
    /// from the mean circle give two foot points, and with the flow point from getSecondFlowPoints
    /// they give the tail length and tail straight. All values are averaged over the last 50
    /// paints.
    /// </summary>
    protected void drawTriple(Graphics g) {
      if (fWindows.Count < 2) {
        drawWindows(g);
      } else {
        RectangleF clipBounds = g.ClipBounds;
        LinearGradientBrush linearGradientBrush = new LinearGradientBrush(clipBounds, Color.FromArgb(byte.MaxValue, 0, 0, byte.MaxValue), Color.FromArgb(130, byte.MaxValue, 0, 0), LinearGradientMode.Vertical);
        StringFormat stringFormat = new StringFormat();
        stringFormat.Alignment = StringAlignment.Center;
        stringFormat.LineAlignment = StringAlignment.Center;
        Font font = new Font("Arial", 12f, FontStyle.Bold);
        Pen pointPen = new Pen(Color.Black, 1f);
        Pen dotPen = new Pen(Color.Gray, 1f);
        pointPen.Brush = new SolidBrush(Color.Black);
        fWindows[0].functionCode = 1;
        fWindows[1].functionCode = 1;
        drawWindows(g);
        Line line1 = profile.getLine(fWindows[0]);
        Line line2 = profile.getLine(fWindows[1]);
        float angle1 = (float)(Math.Atan(line1.k) * 180.0 / Math.PI);
        float angle2 = (float)(Math.Atan(line2.k) * 180.0 / Math.PI);
        float includedAngle = (float)(180.0 - (angle1 - angle2));
        if (includedAngle > 180.0) {
          includedAngle = 360f - includedAngle;
        }

        // Every paint adds the newest value at the front of the list, and the shown value is the
        // mean of the last 50 values, the capacity the list is made with. The same pattern feeds
        // recentTailRadii, recentTailLengths, recentTailStraights and recentCircles.
        recentAngles.Insert(0, includedAngle);
        if (recentAngles.Count > 50) recentAngles.RemoveAt(50);
        float angleSum = 0.0f;
        for (int index = 0; index < recentAngles.Count; ++index) {
          angleSum += recentAngles[index];
        }

        // Example of the running mean: after three paints with angles 120, 122 and 124 the list
        // holds three values and 122.00 is shown. Once 50 values are stored, each new one pushes
        // out the oldest.
        float averageAngle = angleSum / recentAngles.Count;
        g.DrawString("Angle = " + averageAngle.ToString("0.00"), font, linearGradientBrush, 170f, 110f, stringFormat);
        // The circle fit is passed null instead of a window, and its result is averaged over the
        // last 50 paints in recentCircles.
        Circle circle = profile.getRadius4(null);
        recentCircles.Insert(0, circle);
        if (recentCircles.Count > 50) recentCircles.RemoveAt(50);
        float sumX = 0.0f;
        float sumY = 0.0f;
        float sumR = 0.0f;
        foreach (Circle recent in recentCircles) {
          sumX += recent.center.X;
          sumY += recent.center.Y;
          sumR += recent.R;
        }

        float meanX = sumX / recentCircles.Count;
        float meanY = sumY / recentCircles.Count;
        float meanR = sumR / recentCircles.Count;
        // averageCircle is one shared circle whose centre and radius are replaced with the running
        // means. It is not a new circle on each paint.
        averageCircle.R = meanR;
        averageCircle.center.X = meanX;
        averageCircle.center.Y = meanY;
        Circle c = averageCircle;
        drawCircle(g, c);
        recentTailRadii.Insert(0, c.R);
        if (recentTailRadii.Count > 50) recentTailRadii.RemoveAt(50);
        float radiusSum = 0.0f;
        for (int index = 0; index < recentTailRadii.Count; ++index) {
          radiusSum += recentTailRadii[index];
        }

        float averageRadius = radiusSum / recentTailRadii.Count;
        // The label shows the running mean radius less 7, so a mean of 12.5 shows as 5.50.
        g.DrawString("Tail radii = " + (averageRadius - 7f).ToString("0.00"), font, linearGradientBrush, 170f, 90f, stringFormat);
        Line normal1 = new Line();
        // normal1 is perpendicular to the first fitted line and passes through the circle centre.
        // normal2 is perpendicular to the second line and passes through a point shifted 15 units
        // left of the centre. Both use -1/k, so they need non-zero slopes.
        normal1.k = -(1f / line1.k);
        normal1.b = -normal1.k * c.center.X + c.center.Y;
        Line normal2 = new Line();
        normal2.k = -(1f / line2.k);
        normal2.b = (float)(-(double)normal2.k * (c.center.X - 15.0) + c.center.Y);
        drawLineDot(g, normal1);
        drawLineDot(g, normal2);
        // Each foot point is where a normal meets its line. Solving k1·x + b1 = kn·x + bn gives x
        // = (bn - b1) / (k1 - kn). Example: line1 k 1, b 0, centre (0, 10) gives normal k -1, b
        // 10, foot x = 10 / 2 = 5, y = 5.
        float foot1X = (normal1.b - line1.b) / (line1.k - normal1.k);
        float foot1Y = line1.k * foot1X + line1.b;
        float foot2X = (normal2.b - line2.b) / (line2.k - normal2.k);
        float foot2Y = line2.k * foot2X + line2.b;
        List<Point2D> footPoints = new List<Point2D>(2) {
          new Point2D(foot1X, foot1Y, 0.0f)
        };
        Point2D foot2 = new Point2D(foot2X, foot2Y, 0.0f);
        footPoints.Add(foot2);
        if (footPoints.Count < 2) {
          return;
        }

        g.DrawEllipse(pointPen, getX(footPoints[0].X) - 2f, getY(footPoints[0].Y) - 2f, 4f, 4f);
        g.DrawEllipse(pointPen, getX(footPoints[1].X) - 2f, getY(footPoints[1].Y) - 2f, 4f, 4f);
        dotPen.DashStyle = DashStyle.Dot;
        // Dotted vertical guides through each foot point, from pixel -1000 to 1000, so they cross
        // the whole visible height.
        g.DrawLine(dotPen, getX(footPoints[0].X), -1000f, getX(footPoints[0].X), 1000f);
        g.DrawLine(dotPen, getX(footPoints[1].X), -1000f, getX(footPoints[1].X), 1000f);
        // Finds a point on line2 related to the two feet and the second window. It can return
        // null, and then no tail values are computed.
        Point2D secondFlowPoints = profile.getSecondFlowPoints(line2, footPoints, fWindows[1]);
        if (secondFlowPoints != null) {
          g.DrawEllipse(pointPen, getX(secondFlowPoints.X) - 3f, getY(secondFlowPoints.Y) - 3f, 6f, 6f);
          dotPen.DashStyle = DashStyle.Dot;
          g.DrawLine(dotPen, getX(secondFlowPoints.X), -1000f, getX(secondFlowPoints.X), 1000f);
        }
        // Without a second flow point there are no tail values to show.
        if (secondFlowPoints == null) {
          return;
        }

        // The distances from the second flow point to the two foot points. The larger one is
        // reported as tail length and the smaller one as tail straight, and tailLine is drawn
        // through the flow point and the farther foot.
        double distance1 = Math.Sqrt(((secondFlowPoints.X - footPoints[0].X) * (secondFlowPoints.X - footPoints[0].X) + (secondFlowPoints.Y - footPoints[0].Y) * (secondFlowPoints.Y - footPoints[0].Y)));
        double distance2 = Math.Sqrt(((secondFlowPoints.X - footPoints[1].X) * (secondFlowPoints.X - footPoints[1].X) + (secondFlowPoints.Y - footPoints[1].Y) * (secondFlowPoints.Y - footPoints[1].Y)));
        Line tailLine = new Line();
        int index1;
        // Example: distance1 3 and distance2 5 take this branch, so 5 goes into the tail length
        // mean and 3 into the tail straight mean, and tailLine is built through foot 2.
        if (distance1 < distance2) {
          // The slope and intercept of the line through the flow point (x1, y1) and the foot (x2,
          // y2) come from two-point form. With (0, 0) and (2, 4) this gives k = 4 / 2 = 2 and b =
          // 0.
          tailLine.k = -(secondFlowPoints.Y - footPoints[1].Y) / (footPoints[1].X - secondFlowPoints.X);
          tailLine.b = -(secondFlowPoints.X * footPoints[1].Y - footPoints[1].X * secondFlowPoints.Y) / (footPoints[1].X - secondFlowPoints.X);
          recentTailLengths.Insert(0, (float)distance2);
          if (recentTailLengths.Count > 50) recentTailLengths.RemoveAt(50);
          float lengthSum = 0.0f;
          for (int index2 = 0; index2 < recentTailLengths.Count; ++index2) {
            lengthSum += recentTailLengths[index2];
          }

          float averageLength = lengthSum / recentTailLengths.Count;
          g.DrawString("Tail Length = " + averageLength.ToString("0.00"), font, linearGradientBrush, 170f, 130f, stringFormat);
          recentTailStraights.Insert(0, (float)distance1);
          if (recentTailStraights.Count > 50) recentTailStraights.RemoveAt(50);
          float straightSum = 0.0f;
          for (index1 = 0; index1 < recentTailStraights.Count; ++index1) {
            straightSum += recentTailStraights[index1];
          }

          float averageStraight = straightSum / recentTailStraights.Count;
          g.DrawString("Tail straight = " + averageStraight.ToString("0.00"), font, linearGradientBrush, 170f, 150f, stringFormat);
        } else {
          tailLine.k = -(secondFlowPoints.Y - footPoints[0].Y) / (footPoints[0].X - secondFlowPoints.X);
          tailLine.b = -(secondFlowPoints.X * footPoints[0].Y - footPoints[0].X * secondFlowPoints.Y) / (footPoints[0].X - secondFlowPoints.X);
          recentTailLengths.Insert(0, (float)distance1);
          if (recentTailLengths.Count > 50) recentTailLengths.RemoveAt(50);
          float lengthSum = 0.0f;
          for (int index2 = 0; index2 < recentTailLengths.Count; ++index2) {
            lengthSum += recentTailLengths[index2];
          }

          float averageLength = lengthSum / recentTailLengths.Count;
          g.DrawString("Tail Length = " + averageLength.ToString("0.00"), font, linearGradientBrush, 170f, 130f, stringFormat);
          recentTailStraights.Insert(0, (float)distance2);
          if (recentTailStraights.Count > 50) recentTailStraights.RemoveAt(50);
          float straightSum = 0.0f;
          for (index1 = 0; index1 < recentTailStraights.Count; ++index1) {
            straightSum += recentTailStraights[index1];
          }

          float averageStraight = straightSum / recentTailStraights.Count;
          g.DrawString("Tail straight = " + averageStraight.ToString("0.00"), font, linearGradientBrush, 170f, 150f, stringFormat);
        }

        // The tail line is drawn dashed across the profile's X range, using the same end-point
        // method as the other line helpers.
        drawLineDash(g, tailLine);
      }
    }

    /// <summary>
    /// Needs at least two windows. It fits a line in each, prints their included angle, builds a
    /// bend line from createLineBend and reports the distance between the points where the bend
    /// line crosses the two fitted lines.
    /// </summary>
    protected void drawPletau(Graphics g) {
      if (fWindows.Count < 2) {
        drawWindows(g);
      } else {
        RectangleF clipBounds = g.ClipBounds;
        LinearGradientBrush linearGradientBrush = new LinearGradientBrush(clipBounds, Color.FromArgb(byte.MaxValue, 0, 0, byte.MaxValue), Color.FromArgb(130, byte.MaxValue, 0, 0), LinearGradientMode.Vertical);
        StringFormat stringFormat = new StringFormat();
        stringFormat.Alignment = StringAlignment.Center;
        stringFormat.LineAlignment = StringAlignment.Center;
        Font font = new Font("Arial", 12f, FontStyle.Bold);
        fWindows[0].functionCode = 1;
        fWindows[1].functionCode = 1;
        drawWindows(g);
        Line line1 = profile.getLine(fWindows[0]);
        Line line2 = profile.getLine(fWindows[1]);
        float angle1 = (float)(Math.Atan(line1.k) * 180.0 / Math.PI);
        float angle2 = (float)(Math.Atan(line2.k) * 180.0 / Math.PI);
        float includedAngle = (float)(180.0 - (angle1 - angle2));
        if (includedAngle > 180.0)
          includedAngle = 360f - includedAngle;
        g.DrawString("Angle = " + includedAngle.ToString("0.00"), font, linearGradientBrush, 170f, 110f, stringFormat);
        Line bendLine = profile.createLineBend(line1, line2, fWindows[0], fWindows[1]);
        drawLine(g, bendLine);
        // The crossing with line1 solves bendLine.k·x + bendLine.b = line1.k·x + line1.b. Example:
        // line1 k 0, b 0 and bend line k 1, b -2 give x = 2, y = 0. If the lines are parallel, the
        // float division gives an infinite or NaN value instead of throwing.
        float cross1X = (line1.b - bendLine.b) / (bendLine.k - line1.k);
        float cross1Y = bendLine.k * cross1X + bendLine.b;
        float cross2X = (line2.b - bendLine.b) / (bendLine.k - line2.k);
        float cross2Y = bendLine.k * cross2X + bendLine.b;
        // Euclidean distance between (cross1X, cross1Y) and (cross2X, cross2Y), computed in double
        // and then narrowed to float.
        float distance = (float)Math.Sqrt((((double)cross2Y - (double)cross1Y) * ((double)cross2Y - (double)cross1Y) + ((double)cross2X - (double)cross1X) * ((double)cross2X - (double)cross1X)));
        g.DrawString("Distance = " + distance.ToString("0.00"), font, linearGradientBrush, 170f, 130f, stringFormat);
      }
    }

    /// <summary>
    /// Draws a full-height blue line at every zone. Each zone except the last also gets a short
    /// orange tick from profile Y 0 to 50. When the gap to the next zone is more than 2 units, that
    /// gap is written at the tick. For zones 10, 13 and 14 only the first gap, 3.00, is labelled.
    /// </summary>
    protected void drawZones(Graphics g) {
      Pen pen = new Pen(Color.FromArgb(20, 20, 230), 2f);
      if (zones == null) {
        return;
      }

      foreach (float zone in zones) {
        g.DrawLine(pen, getX(zone), 0.0f, getX(zone), Height);
      }

      RectangleF clipBounds = g.ClipBounds;
      LinearGradientBrush linearGradientBrush = new LinearGradientBrush(clipBounds, Color.FromArgb(byte.MaxValue, 23, 23, byte.MaxValue), Color.FromArgb(130, byte.MaxValue, 23, 23), LinearGradientMode.Vertical);
      StringFormat stringFormat = new StringFormat();
      stringFormat.Alignment = StringAlignment.Near;
      stringFormat.LineAlignment = StringAlignment.Near;
      Font font = new Font("Arial", 8f, FontStyle.Bold);
      bool flag = false;
      for (int index = 0; index < zones.Count - 1; ++index) {
        SolidBrush solidBrush = new SolidBrush(Color.DarkOrange);
        Pen tickPen = new Pen(solidBrush, 1f);
        g.DrawLine(tickPen, getX(zones[index]), getY(0.0f), getX(zones[index]), getY(50f));
        float width = zones[index + 1] - zones[index];
        if (width > 2.0) {
          if (flag) {
            g.DrawString(width.ToString("0.00"), font, linearGradientBrush, getX(zones[index]), getY(50f), stringFormat);
            flag = !flag;
          }
          else {
            g.DrawString(width.ToString("0.00"), font, linearGradientBrush, getX(zones[index]), getY(50f), stringFormat);
            flag = !flag;
          }
        }
      }
    }

    /// <summary>
    /// Stores the extent and the ruler start, refits the zoom unless the user has locked it,
    /// updates the tick spacing and repaints. Nothing changes while lockSize is set.
    /// </summary>
    public void setSize(float sx, float sy, float minPoint) {
      if (lockSize)
        return;
      sizeX = sx;
      sizeY = sy;
      minPointX = minPoint;
      float fitX = Width / (sizeX * 2f);
      float fitY = Height / (sizeY * 2f);
      if (!lockZoom) {
        if (fitX < fitY)
          zoomFactor = fitX;
        else
          zoomFactor = fitY;
      }

      calcDim();
      Invalidate();
    }

    /// <summary>
    /// A null profile is ignored and the previous one stays shown. Otherwise the profile's lowest X
    /// and Y become minX and minY, which place it in view.
    /// </summary>
    public void setProfile(Profile p) {
      if (p == null) {
        return;
      }

      profile = p;
      if (!lockSize) {
        minX = profile.getMinX();
        minY = profile.getMinY();
      }

      Invalidate();
    }

    /// <summary>
    /// Centres a sizeX-wide span in the control, then adds the scaled offset from minX and removes
    /// the pan. Example: Width 800, sizeX 100, zoom 4, minX 0, no pan maps x 25 to 200 + 100 = 300
    /// pixels.
    /// </summary>
    protected float getX(float x_) {
      return (Width - sizeX * zoomFactor) / 2f + (x_ - minX) * zoomFactor - zero.X;
    }

    private float getY(float y_) {
      // Screen Y grows downward, so the scaled value is subtracted from Height. Example: Height
      // 600, sizeY 50, zoom 4, minY 0, no pan gives -100 + 600 - 25·4 = 400 for y 0 and 200 for y
      // 50.
      return -(Height - sizeY * 2f * zoomFactor) / 2f + Height - (y_ - minY + sizeY / 2f) * zoomFactor - zero.Y;
    }

    /// <summary>
    /// Each point is drawn as a 2-pixel circle whose top-left corner sits at the mapped coordinate.
    /// Any derivation list left on the profile by drawRadius or drawWindows is drawn on top.
    /// </summary>
    protected void drawProfile(Graphics g) {
      if (profile == null) {
        return;
      }

      Pen pen = new Pen(Color.Blue);
      for (int index = 0; index < profile.points.Count; ++index) {
        g.DrawEllipse(pen, getX(profile.points[index].X), getY(profile.points[index].Y), 2f, 2f);
      }

      if (profile.derivationLine == null) {
        return;
      }

      drawDerivationLines(g);
    }

    /// <summary>
    /// Master points use a smaller 1-pixel mark in dark gray, so the measured profile drawn
    /// afterwards stays visible above them.
    /// </summary>
    protected void drawMasterProfile(Graphics g) {
      if (masterProfile == null) {
        return;
      }

      Pen pen = new Pen(Color.DarkGray);
      for (int index = 0; index < masterProfile.points.Count; ++index) {
        g.DrawEllipse(pen, getX(masterProfile.points[index].X), getY(masterProfile.points[index].Y), 1f, 1f);
      }

      drawZones(g);
    }

    /// <summary>
    /// Picks the tick spacing from sizeX. Above 1000 it is always 100. Below that a value is chosen
    /// only while dim is still 0, so the first choice sticks. Example: sizeX 600 first gives 50, a
    /// later 150 keeps 50, 1500 switches to 100, and a later 600 keeps 100. A sizeX of 0 or less
    /// leaves dim unchanged.
    /// </summary>
    protected void calcDim() {
      if (sizeX > 1000.0) {
        dim = 100;
      } else if (sizeX > 500.0 && dim == 0) {
        dim = 50;
      } else if (sizeX > 200.0 && dim == 0) {
        dim = 30;
      } else if (sizeX > 100.0 && dim == 0) {
        dim = 20;
      } else if (sizeX > 70.0 && dim == 0) {
        dim = 10;
      } else if (sizeX > 50.0 && dim == 0) {
        dim = 10;
      } else if (sizeX > 30.0 && dim == 0) {
        dim = 10;
      } else if (sizeX > 10.0 && dim == 0) {
        dim = 10;
      } else {
        if (sizeX <= 0.0 || dim != 0)
          return;
        dim = 10;
      }
    }

    public void startDrawWindow() {
      // Arms window drawing. The next left press shows the rubber band, and its release creates
      // the window.
      drawingType = 1;
    }

    /// <summary>
    /// Draws ticks along the top edge and the left edge, from 0 outward in steps of dim. Each side
    /// runs three steps beyond the data extent, and the X side also includes minPointX.
    /// </summary>
    protected void drawRulers(Graphics g) {
      if (sizeX == 0.0) {
        return;
      }

      if (sizeY == 0.0) {
        return;
      }

      RectangleF clipBounds = g.ClipBounds;
      LinearGradientBrush horizontalBrush = new LinearGradientBrush(clipBounds, Color.FromArgb(130, byte.MaxValue, 0, 0), Color.FromArgb(byte.MaxValue, 0, 0, byte.MaxValue), LinearGradientMode.Horizontal);
      LinearGradientBrush verticalBrush = new LinearGradientBrush(clipBounds, Color.FromArgb(byte.MaxValue, 0, 0, byte.MaxValue), Color.FromArgb(130, byte.MaxValue, 0, 0), LinearGradientMode.Vertical);
      StringFormat stringFormat = new StringFormat();
      stringFormat.Alignment = StringAlignment.Center;
      stringFormat.LineAlignment = StringAlignment.Center;
      Font font = new Font("Arial", 6f, FontStyle.Bold);
      Pen pen = new Pen(Color.DarkGray, 0.5f);
      int xTicks = 0;
      for (int index = 0; index < minPointX + (double)sizeX + dim * 3; index += dim) {
        g.DrawLine(pen, getX(index), 0.0f, getX(index), 10f);
        // In the 300–1000 and 5000–10000 size ranges only every fifth tick is labelled. Example:
        // dim 50, sizeX 600 labels the fifth tick at 200, then 450 and so on, and 0 gets no label.
        if (sizeX > 300.0 && sizeX < 1000.0 || sizeX > 5000.0 && sizeX < 10000.0) {
          ++xTicks;
          if (xTicks == 5) {
            g.DrawString(index.ToString(), font, horizontalBrush, getX(index) - 1f, 16f, stringFormat);
            xTicks = 0;
          }
        } else
          g.DrawString(index.ToString(), font, horizontalBrush, getX(index) - 1f, 16f, stringFormat);
      }

      int negativeXTicks = 0;
      for (int index = -dim; index > minPointX - (double)sizeX - dim * 3; index -= dim) {
        g.DrawLine(pen, getX(index), 0.0f, getX(index), 10f);
        if (sizeX > 300.0 && sizeX < 1000.0 || sizeX > 5000.0 && sizeX < 10000.0) {
          ++negativeXTicks;
          if (negativeXTicks == 5) {
            g.DrawString(index.ToString(), font, horizontalBrush, getX(index) - 1f, 16f, stringFormat);
            negativeXTicks = 0;
          }
        } else
          g.DrawString(index.ToString(), font, horizontalBrush, getX(index) - 1f, 16f, stringFormat);
      }

      int yTicks = 0;
      for (int index = 0; index < sizeY + (double)(dim * 3); index += dim) {
        g.DrawLine(pen, 0.0f, getY(index), 10f, getY(index));
        if (sizeY > 300.0 && sizeY < 1000.0 || sizeY > 5000.0 && sizeY < 10000.0) {
          ++yTicks;
          if (yTicks == 5) {
            g.DrawString(index.ToString(), font, verticalBrush, 16f, getY(index) - 1f, stringFormat);
            yTicks = 0;
          }
        } else
          g.DrawString(index.ToString(), font, verticalBrush, 16f, getY(index) - 1f, stringFormat);
      }

      int negativeYTicks = 0;
      // Negative Y ticks run down to -sizeY minus three steps, mirroring the positive loop above.
      for (int s = -dim; s > -sizeY - dim * 3; s -= dim) {
        g.DrawLine(pen, 0.0f, getY(s), 10f, getY(s));
        if (sizeY > 300.0 && sizeY < 1000.0 || sizeY > 5000.0 && sizeY < 10000.0) {
          ++negativeYTicks;
          if (negativeYTicks == 5) {
            g.DrawString(s.ToString(), font, verticalBrush, 16f, getY(s) - 1f, stringFormat);
            negativeYTicks = 0;
          }
        } else
          g.DrawString(s.ToString(), font, verticalBrush, 16f, getY(s), stringFormat);
      }
    }

    /// <summary>
    /// Horizontal line at profile Y l, from profile X -1000 to 1000, marking a window's minimum or
    /// maximum.
    /// </summary>
    protected void drawMinMax(Graphics g, float l) {
      SolidBrush solidBrush = new SolidBrush(Color.DarkMagenta);
      Pen pen = new Pen(solidBrush, 1f);
      g.DrawLine(pen, getX(-1000f), getY(l), getX(1000f), getY(l));
    }

    /// <summary>
    /// For every point except the last, it draws a vertical line from the profile's lowest to
    /// highest Y and labels the X distance to the next point. Labels alternate 10 pixels above and
    /// below mid-height. The list [min, max, min, max] at X 20 and 80 gives lines at 20, 80, 20
    /// labelled 60.00, -60.00, 60.00.
    /// </summary>
    protected void drawDerivationLines(Graphics g) {
      RectangleF clipBounds = g.ClipBounds;
      LinearGradientBrush linearGradientBrush = new LinearGradientBrush(clipBounds, Color.FromArgb(byte.MaxValue, 0, 0, byte.MaxValue), Color.FromArgb(130, byte.MaxValue, 0, 0), LinearGradientMode.Vertical);
      StringFormat stringFormat = new StringFormat();
      stringFormat.Alignment = StringAlignment.Near;
      stringFormat.LineAlignment = StringAlignment.Near;
      Font font = new Font("Arial", 8f, FontStyle.Bold);
      int labelSide = 0;
      for (int index = 0; index < profile.derivationLine.Count - 1; ++index) {
        SolidBrush solidBrush = new SolidBrush(Color.Green);
        Pen pen = new Pen(solidBrush, 1f);
        g.DrawLine(pen, getX(profile.derivationLine[index].X), getY(profile.getMinY()), getX(profile.derivationLine[index].X), getY(profile.getMaxY()));
        float gap = profile.derivationLine[index + 1].X - profile.derivationLine[index].X;
        if (labelSide != 0) {
          g.DrawString(gap.ToString("0.00"), font, linearGradientBrush, getX(profile.derivationLine[index].X), getY(profile.getSizeY() / 2f) - 10f, stringFormat);
          labelSide = (labelSide + 1) % 2;
        }
        else {
          g.DrawString(gap.ToString("0.00"), font, linearGradientBrush, getX(profile.derivationLine[index].X), getY(profile.getSizeY() / 2f) + 10f, stringFormat);
          labelSide = (labelSide + 1) % 2;
        }
      }
    }

    /// <summary>
    /// Each line helper draws y = k·x + b only between the profile's lowest and highest X,
    /// evaluating both end points and mapping them to pixels.
    /// </summary>
    protected void drawLineDash(Graphics g, Line l) {
      SolidBrush solidBrush = new SolidBrush(Color.LightBlue);
      Pen pen = new Pen(solidBrush, 1f);
      pen.DashStyle = DashStyle.Dash;
      g.DrawLine(pen, getX(profile.getMinX()), getY(l.k * profile.getMinX() + l.b), getX(profile.getMaxX()), getY(l.k * profile.getMaxX() + l.b));
    }

    protected void drawLineDot(Graphics g, Line l) {
      SolidBrush solidBrush = new SolidBrush(Color.LightGray);
      Pen pen = new Pen(solidBrush, 1f);
      pen.DashStyle = DashStyle.Dot;
      g.DrawLine(pen, getX(profile.getMinX()), getY(l.k * profile.getMinX() + l.b), getX(profile.getMaxX()), getY(l.k * profile.getMaxX() + l.b));
    }

    /// <summary>
    /// Solid version used for fitted window lines and the bend line.
    /// </summary>
    protected void drawLine(Graphics g, Line l) {
      SolidBrush solidBrush = new SolidBrush(Color.DarkMagenta);
      Pen pen = new Pen(solidBrush, 1f);
      g.DrawLine(pen, getX(profile.getMinX()), getY(l.k * profile.getMinX() + l.b), getX(profile.getMaxX()), getY(l.k * profile.getMaxX() + l.b));
    }

    protected void drawCircle(Graphics g, Circle c) {
      SolidBrush solidBrush = new SolidBrush(Color.DarkMagenta);
      Pen pen = new Pen(solidBrush, 1f);
      // GDI+ wants the top-left of the bounding box. Profile Y points up, so that corner is
      // centre.Y + R. The box is 2R·zoom pixels square; R 5 at zoom 4 gives a 40-pixel circle.
      g.DrawEllipse(pen, getX(c.center.X - c.R), getY(c.center.Y + c.R), (float)((double)c.R * (2.0 * zoomFactor)), (float)((double)c.R * (2.0 * zoomFactor)));
    }

    protected void drawf650Windows(Graphics g) {
      if (fWindows == null) {
        return;
      }

      fWindows.Count.ToString();
    }

    /// <summary>
    /// Draws each window as a rectangle and runs the measurement chosen by its functionCode. Codes
    /// 1 to 6 cover line angle, circle radius, minimum, maximum, distance between derivation
    /// extremes, and widest point gap. Any other code draws only the name.
    /// </summary>
    protected void drawWindows(Graphics g) {
      if (fWindows == null) {
        return;
      }

      if (fWindows.Count < 1) {
        return;
      }

      SolidBrush greenBrush = new SolidBrush(Color.Green);
      Pen pen = new Pen(greenBrush, 1f);
      RectangleF clipBounds = g.ClipBounds;
      LinearGradientBrush linearGradientBrush = new LinearGradientBrush(clipBounds, Color.FromArgb(byte.MaxValue, 0, 0, byte.MaxValue), Color.FromArgb(130, byte.MaxValue, 0, 0), LinearGradientMode.Vertical);
      StringFormat stringFormat = new StringFormat();
      stringFormat.Alignment = StringAlignment.Center;
      stringFormat.LineAlignment = StringAlignment.Center;
      Font valueFont = new Font("Arial", 12f, FontStyle.Bold);
      Font nameFont = new Font("Arial", 8f, FontStyle.Bold);
      SolidBrush nameBrush = new SolidBrush(Color.DarkGreen);
      foreach (FWindow fwindow in fWindows) {
        // position is the upper-left corner in profile coordinates, because createNewWindow stores
        // the smaller X and the larger Y. Width and height are scaled by zoom only.
        g.DrawRectangle(pen, getX(fwindow.position.X), getY(fwindow.position.Y), fwindow.size.Width * zoomFactor, fwindow.size.Height * zoomFactor);
        switch (fwindow.functionCode) {
          case 1:
            Line line = profile.getLine(fwindow);
            drawLine(g, line);
            // The angle label is atan of the fitted slope in degrees; slope 1 shows 45.00.
            g.DrawString("Angle = " + ((float)(Math.Atan(line.k) * 180.0 / Math.PI)).ToString("0.00"), valueFont, linearGradientBrush, getX(fwindow.position.X) + 70f, getY(fwindow.position.Y) + 10f, stringFormat);
            g.DrawString(fwindow.name, nameFont, nameBrush, getX(fwindow.position.X) + 30f, getY(fwindow.position.Y) - 8f, stringFormat);
            break;
          case 2:
            Circle radius4 = profile.getRadius4(fwindow);
            Circle c = new Circle();
            c.center.X = radius4.center.X;
            c.center.Y = radius4.center.Y;
            c.R = radius4.R;
            drawCircle(g, c);
            g.DrawString("R = " + c.R.ToString("0.00"), valueFont, linearGradientBrush, getX(fwindow.position.X) + 50f, getY(fwindow.position.Y) + 10f, stringFormat);
            g.DrawString(fwindow.name, nameFont, nameBrush, getX(fwindow.position.X) + 30f, getY(fwindow.position.Y) - 8f, stringFormat);
            break;
          case 3:
            float min = profile.getMin(fwindow);
            drawMinMax(g, min);
            g.DrawString("Min = " + min, valueFont, linearGradientBrush, getX(fwindow.position.X) + 50f, getY(fwindow.position.Y) + 10f, stringFormat);
            g.DrawString(fwindow.name, nameFont, nameBrush, getX(fwindow.position.X) + 30f, getY(fwindow.position.Y) - 8f, stringFormat);
            break;
          case 4:
            float max = profile.getMax(fwindow);
            drawMinMax(g, max);
            g.DrawString("Max = " + max, valueFont, linearGradientBrush, getX(fwindow.position.X) + 50f, getY(fwindow.position.Y) + 10f, stringFormat);
            g.DrawString(fwindow.name, nameFont, nameBrush, getX(fwindow.position.X) + 30f, getY(fwindow.position.Y) - 8f, stringFormat);
            break;
          case 5:
            // Like drawRadius, but only derivation points whose X lies inside the window count. If
            // none do, both extremes stay at X 0 and the size reads 0.
            Point2D maxPoint = new Point2D(0.0f, 0.0f, 0.0f);
            Point2D minPoint = new Point2D(0.0f, 0.0f, 0.0f);
            maxPoint.Y = float.MinValue;
            minPoint.Y = float.MaxValue;
            profile.derivation();
            foreach (Point2D point in profile.derivationLine) {
              if (point.X >= fwindow.position.X && point.X <= fwindow.position.X + fwindow.size.Width) {
                if (point.Y > maxPoint.Y)
                  maxPoint = point;
                if (point.Y < minPoint.Y)
                  minPoint = point;
              }
            }

            profile.derivationLine.Clear();
            profile.derivationLine.Add(minPoint);
            profile.derivationLine.Add(maxPoint);
            profile.derivationLine.Add(minPoint);
            profile.derivationLine.Add(maxPoint);
            // Absolute X distance between the two extremes; extremes at X 30 and 42 give Size =
            // 12.
            float size = Math.Max(maxPoint.X, minPoint.X) - Math.Min(maxPoint.X, minPoint.X);
            g.DrawString("Size = " + size, valueFont, linearGradientBrush, getX(fwindow.position.X) + 50f, getY(fwindow.position.Y) + 10f, stringFormat);
            g.DrawString(fwindow.name, nameFont, nameBrush, getX(fwindow.position.X) + 30f, getY(fwindow.position.Y) - 8f, stringFormat);
            drawDerivationLines(g);
            break;
          case 6:
            List<Point2D> windowPoints = new List<Point2D>();
            foreach (Point2D point in profile.points) {
              // Collects profile points inside the window. X runs from position.X to position.X +
              // width, and Y runs down from position.Y by the window height.
              if (point.X >= fwindow.position.X && point.X <= fwindow.position.X + fwindow.size.Width && (point.Y <= fwindow.position.Y && point.Y >= fwindow.position.Y - fwindow.size.Height))
                windowPoints.Add(point);
            }

            Profile windowProfile = new Profile();
            windowProfile.points = windowPoints;
            float widestGap = float.MinValue;
            float x = windowProfile.getMinX();
            // Scans X across the window in steps of span / point count, so 10 points over 20 units
            // gives a step of 2. At each step the neighbours on either side are compared, and
            // pairs with X 0 on either side or equal X are skipped. The widest gap replaces
            // derivationLine. If no pair qualifies, the printed size stays float.MinValue.
            while (x < windowProfile.getMaxX()) {
              Point2D next = windowProfile.NextPoint(x);
              Point2D previous = windowProfile.PreviousPoint(x);
              float gap = next.X - previous.X;
              if (next.X != 0.0 && previous.X != 0.0 && (next.X != previous.X && gap > (double)widestGap)) {
                widestGap = gap;
                profile.derivationLine = new Line2DP();
                profile.derivationLine.Add(next);
                profile.derivationLine.Add(previous);
                profile.derivationLine.Add(next);
                profile.derivationLine.Add(previous);
              }

              x += windowProfile.getSizeX() / windowProfile.points.Count;
            }

            drawDerivationLines(g);
            g.DrawString("Size = " + widestGap, valueFont, linearGradientBrush, getX(fwindow.position.X) + 50f, getY(fwindow.position.Y) + 10f, stringFormat);
            g.DrawString(fwindow.name, nameFont, nameBrush, getX(fwindow.position.X) + 30f, getY(fwindow.position.Y) - 8f, stringFormat);
            break;
          default:
            g.DrawString(fwindow.name, nameFont, nameBrush, getX(fwindow.position.X) + 30f, getY(fwindow.position.Y) - 8f, stringFormat);
            break;
        }
      }
    }

    /// <summary>
    /// Draws each anchor as a small ring, a dot and a cross as wide and tall as the anchor. An
    /// anchor with functionCode 1 first shifts the whole profile.
    /// </summary>
    protected void drawAnchors(Graphics g) {
      if (fAnchors == null) {
        return;
      }

      if (fAnchors.Count < 1) {
        return;
      }

      SolidBrush anchorBrush = new SolidBrush(Color.YellowGreen);
      Pen pen = new Pen(anchorBrush, 1f);
      RectangleF clipBounds = g.ClipBounds;
      StringFormat stringFormat = new StringFormat();
      stringFormat.Alignment = StringAlignment.Center;
      stringFormat.LineAlignment = StringAlignment.Center;
      foreach (FAnchor fanchor in fAnchors) {
        SizeF size = new SizeF(0.0f, 0.0f);
        if (fanchor.functionCode == 1) {
          PointF maxPoint = profile.getMaxPoint(fanchor);
          // Moves all profile points so that the anchor's maximum point lands on attach. For a
          // maximum at (10, 5) and attach at (12, 5) the move is (2, 0). OnPaint calls this before
          // drawProfile, so the moved profile is what gets drawn in the same paint.
          profile.move(fanchor.attach.X - maxPoint.X, fanchor.attach.Y - maxPoint.Y);
          PointF movedMax = profile.getMaxPoint(fanchor);
          fanchor.position.X = movedMax.X;
          fanchor.position.Y = movedMax.Y;
        }

        g.DrawEllipse(pen, getX(fanchor.position.X - size.Width) - 3f, getY(fanchor.position.Y - size.Height) - 3f, 6f, 6f);
        g.DrawEllipse(pen, getX(fanchor.position.X - size.Width) - 1f, getY(fanchor.position.Y - size.Height) - 1f, 2f, 2f);
        g.DrawLine(pen, getX(fanchor.position.X - size.Width - fanchor.size.Width / 2f), getY(fanchor.position.Y - size.Height), getX(fanchor.position.X - size.Width + fanchor.size.Width / 2f), getY(fanchor.position.Y - size.Height));
        g.DrawLine(pen, getX(fanchor.position.X - size.Width), getY(fanchor.position.Y - size.Height + fanchor.size.Height / 2f), getX(fanchor.position.X - size.Width), getY(fanchor.position.Y - size.Height - fanchor.size.Height / 2f));
      }
    }

    /// <summary>
    /// Draws each size rectangle. For type 2 it asks the profile for the height inside the
    /// rectangle, stores it back into the FSize and prints it near the rectangle's corner.
    /// </summary>
    protected void drawSizes(Graphics g) {
      if (fSizes == null) {
        return;
      }

      if (fSizes.Count < 1) {
        return;
      }

      SolidBrush sizeBrush = new SolidBrush(Color.Green);
      Pen pen = new Pen(sizeBrush, 1f);
      RectangleF clipBounds = g.ClipBounds;
      LinearGradientBrush linearGradientBrush = new LinearGradientBrush(clipBounds, Color.FromArgb(byte.MaxValue, 0, 0, byte.MaxValue), Color.FromArgb(130, byte.MaxValue, 0, 0), LinearGradientMode.Vertical);
      StringFormat stringFormat = new StringFormat();
      stringFormat.Alignment = StringAlignment.Center;
      stringFormat.LineAlignment = StringAlignment.Center;
      Font font = new Font("Arial", 6f, FontStyle.Bold);
      foreach (FSize fsize in fSizes) {
        g.DrawRectangle(pen, getX(fsize.position.X), getY(fsize.position.Y), fsize.size.Width * zoomFactor, fsize.size.Height * zoomFactor);
        switch (fsize.sType) {
          case 2:
            fsize.Height = profile.getHeight(fsize.size, fsize.position);
            g.DrawString(fsize.Height.ToString("0.00"), font, linearGradientBrush, getX(fsize.position.X) + 2f, getY(fsize.position.Y) + 4f, stringFormat);
            break;
        }
      }
    }

    /// <summary>
    /// Uses the same ranges and spacing as drawRulers, but draws full-length light gray lines
    /// across the control instead of short ticks.
    /// </summary>
    protected void drawGrid(Graphics g) {
      Pen pen = new Pen(Color.FromArgb(240, 240, 240), 0.5f);
      for (int index = 0; index < minPointX + (double)sizeX + dim * 3; index += dim) {
        g.DrawLine(pen, getX(index), 0.0f, getX(index), Height);
      }

      for (int index = -dim; index > minPointX - (double)sizeX - dim * 3; index -= dim) {
        g.DrawLine(pen, getX(index), 0.0f, getX(index), Height);
      }

      for (int index = 0; index < sizeY + (double)(dim * 3); index += dim) {
        g.DrawLine(pen, 0.0f, getY(index), Width, getY(index));
      }

      for (int index = -dim; index > -sizeY - (double)(dim * 3); index -= dim) {
        g.DrawLine(pen, 0.0f, getY(index), Width, getY(index));
      }
    }

    protected override void OnResize(EventArgs e) {
      // Resizing refits the zoom to the new client size through setSize, unless lockZoom or
      // lockSize holds it.
      setSize(sizeX, sizeY, minPointX);
      Invalidate();
    }

    /// <summary>
    /// Rotates the image about its centre by moving the centre to the origin, rotating, and moving
    /// it back. The result has the original size, so rotated corners are clipped. The caller
    /// disposes the returned bitmap.
    /// </summary>
    private Bitmap rotateImage(Bitmap b, float angle) {
      Bitmap bitmap = new Bitmap(b.Width, b.Height);
      Graphics graphics = Graphics.FromImage(bitmap);
      graphics.TranslateTransform(b.Width / 2f, b.Height / 2f);
      graphics.RotateTransform(angle);
      graphics.TranslateTransform(-b.Width / 2f, -b.Height / 2f);
      graphics.DrawImage(b, new Point(0, 0));
      graphics.Dispose();
      return bitmap;
    }

    /// <summary>
    /// Each of the three values is assigned only when the argument differs from the constant, so
    /// callers can pass that exact constant to keep a value unchanged.
    /// </summary>
    public void setPos(float p1_, float p2_, float ang) {
      if (-29.29292869567871 != p1_)
        pos1 = p1_;
      if (-29.29292869567871 != p2_)
        pos2 = p2_;
      if (-29.29292869567871 == ang)
        return;
      angle = ang;
    }

    /// <summary>
    /// Writes a title centred at the top and the current caption and text below the central image.
    /// Font sizes scale with zoomFactor times 1.5. It relies on imgVal and the caption lists set up
    /// by loadPicture.
    /// </summary>
    protected void drawStrings(Graphics g) {
      StringFormat stringFormat = new StringFormat();
      stringFormat.Alignment = StringAlignment.Center;
      stringFormat.LineAlignment = StringAlignment.Center;
      Font textFont = new Font("Arial", 26f * zoomFactor * 1.5f, FontStyle.Regular);
      Font mainFont = new Font("Arial", 36f * zoomFactor * 1.5f, FontStyle.Bold);
      Font titleFont = new Font("Arial", 48f * zoomFactor * 1.5f, FontStyle.Bold);
      RectangleF clipBounds = g.ClipBounds;
      LinearGradientBrush textBrush = new LinearGradientBrush(clipBounds, Color.FromArgb(byte.MaxValue, 20, 110, 50), Color.FromArgb(byte.MaxValue, 15, 115, 20), LinearGradientMode.Vertical);
      LinearGradientBrush mainBrush = new LinearGradientBrush(clipBounds, Color.FromArgb(byte.MaxValue, 20, 110, 50), Color.FromArgb(byte.MaxValue, 15, 115, 20), LinearGradientMode.Vertical);
      LinearGradientBrush titleBrush = new LinearGradientBrush(clipBounds, Color.DarkGreen, Color.DarkGreen, LinearGradientMode.Vertical);
      g.DrawString("Абсолютные линейные энкодеры", titleFont, titleBrush, (float)(int)(Width / 2.0), 30f, stringFormat);
      g.DrawString(mainStrings[stCnt], mainFont, mainBrush, 30f, imgVal.Height * zoomFactor * 1.5f + imgVal.Height * zoomFactor * 1.5f / 2f);
      g.DrawString(textStrings[stCnt], textFont, textBrush, 20f, (imgVal.Height + 70) * zoomFactor * 1.5f + imgVal.Height * zoomFactor * 1.5f / 2f);
    }

    protected override void OnPaint(PaintEventArgs pe) {
      try {
        // Any exception in either mode ends the paint at that point; the catch below discards it
        // and the remaining layers are not drawn.
        if (picView) {
          // Picture-mode positions are measured from the right edge and scaled by zoomFactor times
          // 1.5. pos2 moves this image vertically: pos2 50 gives 370 - 175 = 195 units before
          // scaling.
          pe.Graphics.DrawImage(imgSeng2, Width - imgVal.Width * zoomFactor * 1.5f - imgSen2.Width * zoomFactor * 1.5f / 2f, imgVal.Height * zoomFactor * 1.5f + (210 + imgVal.Height) * zoomFactor * 1.5f / 2f - (370f - pos2 * 3.5f) * zoomFactor * 1.5f, imgSeng2.Width * zoomFactor * 1.5f, imgSeng2.Height * zoomFactor * 1.5f);
          pe.Graphics.DrawImage(imgSen2, Width - imgVal.Width * zoomFactor * 1.5f - imgSen2.Width * zoomFactor * 1.5f / 2f, imgVal.Height * zoomFactor * 1.5f + (260 + imgVal.Height) * zoomFactor * 1.5f / 2f, zoomFactor * imgSen2.Width * 1.5f, zoomFactor * imgSen2.Height * 1.5f);
          Bitmap b = new Bitmap(imgVal);
          Image i = rotateImage(b, angle);
          pe.Graphics.DrawImage(i, Width - imgVal.Width * zoomFactor * 1.5f - imgVal.Width * zoomFactor * 1.5f / 2f, imgVal.Height * zoomFactor * 1.5f - imgVal.Height * zoomFactor * 1.5f / 2f, imgVal.Width * zoomFactor * 1.5f, imgVal.Width * zoomFactor * 1.5f);
          // both bitmaps are made anew on every paint
          i.Dispose();
          b.Dispose();
          // pos1 slides this image horizontally by 3.53 units per step before scaling, while the
          // image drawn next stays fixed.
          pe.Graphics.DrawImage(imgSeng, Width - imgVal.Width * zoomFactor * 1.5f - imgSen.Width * zoomFactor * 1.5f - (imgVal.Width + 152f + 59f) * zoomFactor * 1.5f / 2f + (289f - pos1 * 3.53f) * zoomFactor * 1.5f, imgVal.Height * zoomFactor * 1.5f - imgSen.Height * zoomFactor * 1.5f / 2f, imgSeng.Width * zoomFactor * 1.5f, imgSeng.Height * zoomFactor * 1.5f);
          pe.Graphics.DrawImage(imgSen, Width - imgVal.Width * zoomFactor * 1.5f - imgSen.Width * zoomFactor * 1.5f - (imgVal.Width + 202f + 59f) * zoomFactor * 1.5f / 2f, imgVal.Height * zoomFactor * 1.5f - imgSen.Height * zoomFactor * 1.5f / 2f, zoomFactor * imgSen.Width * 1.5f, zoomFactor * imgSen.Height * 1.5f);
          drawStrings(pe.Graphics);
        } else {
          // Layers are drawn in order, so later ones cover earlier ones. Anchors run before
          // drawProfile so that their profile shift is visible in this paint.
          drawRulers(pe.Graphics);
          drawGrid(pe.Graphics);
          drawAnchors(pe.Graphics);
          if (masterProfile != null){
            drawMasterProfile(pe.Graphics);
          }
             
          drawProfile(pe.Graphics);
          if (bendDraw)
            drawBends(pe.Graphics);
          // drawPletau takes the place of the plain window pass. drawBends and drawTriple call
          // drawWindows themselves when they are enabled.
          if (pletauDraw)
            drawPletau(pe.Graphics);
          else
            drawWindows(pe.Graphics);
          if (tripleDraw)
            drawTriple(pe.Graphics);
          if (radiusDraw)
            drawRadius(pe.Graphics);
          drawf650Windows(pe.Graphics);
          drawSizes(pe.Graphics);
          if (replika != null)
            drawReplika(pe.Graphics);
          if (DrawSelCursor)
            drawSelCursor(pe.Graphics);
          if (zones != null) {
            drawZones(pe.Graphics);
          }

          // Returning here only skips the second zone set, because it is the last layer.
          if (zones2 == null) {
            return;
          }

          drawZones2(pe.Graphics);
        }
      }
      catch (Exception) {
      }
    }

    public void setReplika(MasterReplika mreplika) {
      replika = mreplika;
    }

    public void setf650Windows(List<F650Window> mreplika) {
      f650Windows = mreplika;
    }

    /// <summary>
    /// Nothing responds to the mouse until a profile is set. Both buttons record the press point in
    /// p1: the left button starts the selection and the right button starts panning.
    /// </summary>
    protected override void OnMouseDown(MouseEventArgs e) {
      if (profile == null) {
        return;
      }

      if (e.Button == MouseButtons.Left) {
        if (drawingType > 0)
          DrawSelCursor = true;
        p1.X = e.X;
        p1.Y = e.Y;
      } else {
        if (e.Button != MouseButtons.Right)
          return;
        p1.X = e.X;
        p1.Y = e.Y;
      }
    }

    /// <summary>
    /// A right release repaints after panning. A left release with drawing armed creates the window
    /// from p1 and p2 before clearing them, then hides the rubber band and disarms drawing.
    /// </summary>
    protected override void OnMouseUp(MouseEventArgs e) {
      if (profile == null) {
        return;
      }

      if (e.Button == MouseButtons.Right) {
        Invalidate();
      } else {
        if (e.Button != MouseButtons.Left || drawingType <= 0)
          return;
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

    public event WindowCreate WindowCreated
    {
      // Synchronized accessors lock the instance, so subscribing and unsubscribing from several
      // threads do not lose handlers.
      [MethodImpl(MethodImplOptions.Synchronized)] add
 {
        windowCreated = windowCreated + value;
      }
      [MethodImpl(MethodImplOptions.Synchronized)] remove {
        windowCreated = (WindowCreate) Delegate.Remove(windowCreated, value);
      }
    }

    /// <summary>
    /// Converts both drag corners to profile coordinates and builds a window from the smaller X,
    /// the larger Y and the absolute differences. Pixel corners mapping to (10, 20) and (30, 5)
    /// give position (10, 20) and size 20 by 15. Code 0 makes drawWindows show only the name.
    /// </summary>
    public void createNewWindow() {
      Point2D corner1 = getPointFromMousePosition(p1.X, p1.Y);
      Point2D corner2 = getPointFromMousePosition(p2.X, p2.Y);
      FWindow fWindow = new FWindow();
      fWindow.position.X = Math.Min(corner1.X, corner2.X);
      fWindow.position.Y = Math.Max(corner1.Y, corner2.Y);
      fWindow.size.Width = Math.Abs(corner1.X - corner2.X);
      fWindow.size.Height = Math.Abs(corner1.Y - corner2.Y);
      fWindow.functionCode = 0;
      if (windowCreated == null)
        return;
      // The new window goes to the handler as the first argument; this control does not add it to
      // fWindows itself.
      windowCreated(fWindow, new EventArgs());
    }

    public void createNewAnchor() {
      Point2D corner1 = getPointFromMousePosition(p1.X, p1.Y);
      Point2D corner2 = getPointFromMousePosition(p2.X, p2.Y);
      FAnchor fAnchor = new FAnchor();
      fAnchor.position.X = Math.Min(corner1.X, corner2.X);
      fAnchor.position.Y = Math.Max(corner1.Y, corner2.Y);
      fAnchor.size.Width = Math.Abs(corner1.X - corner2.X);
      fAnchor.size.Height = Math.Abs(corner1.Y - corner2.Y);
      // Anchors are stored at the rectangle's centre; the example corners (10, 20) and (30, 5)
      // give (20, 12.5). fAnchors must already be set by setAnchorsList.
      fAnchor.position.X = fAnchor.position.X + fAnchor.size.Width / 2f;
      fAnchor.position.Y = fAnchor.position.Y - fAnchor.size.Height / 2f;
      fAnchors.Add(fAnchor);
    }

    public void createNewSize() {
      Point2D corner1 = getPointFromMousePosition(p1.X, p1.Y);
      Point2D corner2 = getPointFromMousePosition(p2.X, p2.Y);
      FSize fSize = new FSize();
      fSize.position.X = Math.Min(corner1.X, corner2.X);
      fSize.position.Y = Math.Max(corner1.Y, corner2.Y);
      fSize.size.Width = Math.Abs(corner1.X - corner2.X);
      fSize.size.Height = Math.Abs(corner1.Y - corner2.Y);
      // fSizes must already be set by setSizesList; the new entry gets no sType here.
      fSizes.Add(fSize);
    }

    protected Point2D getPointFromMousePosition(float x, float y) {
      Point2D point2D = new Point2D((x + minX) / zoomFactor, (sizeY - minY - y) / zoomFactor, 0.0f);
      // The X and Y below invert getX and getY exactly. With Width 800, sizeX 100, zoom 4, minX 0
      // and no pan, pixel 300 gives (300 - 200) / 4 = 25. A zoomFactor of 0 would make this
      // division non-finite.
      point2D.X = (x + zero.X - (Width - sizeX * zoomFactor) / 2f + minX * zoomFactor) / zoomFactor;
      point2D.Y = (float)-((double)y + zero.Y + (Height - sizeY * 2f * zoomFactor) / 2f - Height - minY * zoomFactor + (double)sizeY * zoomFactor / 2.0) / zoomFactor;
      return point2D;
    }

    protected void drawSelCursor(Graphics g) {
      SolidBrush solidBrush = new SolidBrush(Color.LightGreen);
      Pen pen = new Pen(solidBrush, 1f);
      // Absolute values and min/max ordering give a positive width and height whatever the drag
      // direction, with the rectangle's top-left at the smaller pixel corner.
      g.DrawRectangle(pen, Math.Min(Math.Abs(p2.X), Math.Abs(p1.X)), Math.Min(Math.Abs(p2.Y), Math.Abs(p1.Y)), Math.Max(Math.Abs(p2.X), Math.Abs(p1.X)) - Math.Min(Math.Abs(p2.X), Math.Abs(p1.X)), Math.Max(Math.Abs(p2.Y), Math.Abs(p1.Y)) - Math.Min(Math.Abs(p2.Y), Math.Abs(p1.Y)));
    }

    protected override void OnMouseMove(MouseEventArgs e) {
      if (profile == null) {
        return;
      }

      if (e.Button == MouseButtons.Right) {
        // Moving the mouse 10 pixels right lowers zero.X by 10, which raises every getX result by
        // 10, so the drawing follows the pointer. p1 then moves so the next event applies only the
        // new increment.
        zero.X = zero.X - (e.X - p1.X);
        zero.Y = zero.Y - (e.Y - p1.Y);
        p1.X = e.X;
        p1.Y = e.Y;
        Invalidate();
      } else {
        if (e.Button != MouseButtons.Left)
          return;
        // A left drag only updates the rubber-band corner. The window is built from p1 and p2 on
        // release.
        p2.X = e.X;
        p2.Y = e.Y;
        Invalidate();
      }
    }

    protected override void Dispose(bool disposing) {
      if (disposing && components != null)
        components.Dispose();
      // the caption timer started by loadPicture stops with the control
      if (disposing)
        tim.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      components = new Container();
    }

    /// <summary>
    /// Handler signature for WindowCreated; the first argument carries the newly built window
    /// instead of the control.
    /// </summary>
    public delegate void WindowCreate(FWindow fW, EventArgs e);
  }
}
