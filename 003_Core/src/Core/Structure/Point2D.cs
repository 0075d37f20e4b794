using System;
using System.Collections.Generic;
using System.Drawing;

namespace Core.Structure
{
    /// <summary>
    /// Точка профиля: X, Y и третье значение zFactor. Списки точек сортируются по X.
    /// </summary>
    [Serializable]
    public class Point2D : IComparable
    {
        public float X;
        public float Y;
        public float zFactor;
        public bool inuse;

        public Point2D(float x, float y, float z)
        {
            X = x;
            Y = y;
            zFactor = z;
        }

        public int CompareTo(object obj)
        {
            return X.CompareTo(((Point2D)obj).X);
        }
    }

    /// <summary>
    /// Ломаная линия из точек Point2D.
    /// </summary>
    [Serializable]
    public class Line2DP : List<Point2D>
    {
    }

    /// <summary>
    /// Прямая y = k·x + b.
    /// </summary>
    public class Line
    {
        public float k;
        public float b;
    }

    /// <summary>
    /// Отрезок прямой от startP до endP; lineFlow - прямая, по которой он продолжается.
    /// </summary>
    public class Segment : Line
    {
        public Point2D startP;
        public Point2D endP;
        public Line lineFlow;
    }

    /// <summary>
    /// Окно измерения на профиле; functionCode выбирает измерение.
    /// </summary>
    [Serializable]
    public class FWindow
    {
        public PointF position;
        public SizeF size;
        public int functionCode;
        public string name = "";
    }

    /// <summary>
    /// Якорь: точка профиля в окне, которая привязывается к точке attach.
    /// </summary>
    [Serializable]
    public class FAnchor
    {
        public PointF position;
        public SizeF size;
        public PointF attach;
        public int functionCode;
    }

    /// <summary>
    /// Окно размера; sType 2 измеряет высоту профиля в окне.
    /// </summary>
    [Serializable]
    public class FSize
    {
        public PointF position;
        public SizeF size;
        public int sType;
        public float Height;
    }

    /// <summary>
    /// Окно измерения датчика 650 (только хранится).
    /// </summary>
    [Serializable]
    public class F650Window
    {
    }
}
