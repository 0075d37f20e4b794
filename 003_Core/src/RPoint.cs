/*
 * Serializable data classes for named reference points, for pairs of points measured against each
 * other, and for a master and replica set that keeps nominal and real points and measures in
 * separate lists. The name lookups return the first point with a matching name, or null when none
 * matches.
 */
using System;
using System.Collections.Generic;
using Core.Structure;

[Serializable]
public class RPoint
{
    public float xPosition = 0;
    public float xNeighborhood = 0;
    public float value = 0;
    public string function = "";
    public float tolerance = 1.0f;
    public string name = "";

    public Point2D point = new Point2D(0,0,0);
}

[Serializable]
public class MeasurePair
{
   public RPoint p1 = null;
   public RPoint p2 = null;

   public bool visualise = false;
   public float res = 0;
   public string function = "";
}

[Serializable]
public class MasterReplika
{
    /// <summary>
    /// Both profiles are marked NonSerialized, so they come back null after deserialization and
    /// must be assigned again.
    /// </summary>
    [NonSerialized]
    public Core.Profiles.Profile profileA;
    [NonSerialized]
    public Core.Profiles.Profile profileB;
    public RPoint getPoint(string pn)
    {
        foreach(RPoint p in points)
        {
            if(p.name == pn)
                return p;
        }
        return null;
    }
    public RPoint getRealPoint(string pn)
    {
        foreach (RPoint p in realPoints)
        {
            if (p.name == pn)
                return p;
        }
        return null;
    }

    public List<RPoint> points = new List<RPoint>();
    public List<MeasurePair> measures = new List<MeasurePair>();

    public List<RPoint> realPoints = new List<RPoint>();
    public List<MeasurePair> realMeasures = new List<MeasurePair>();

    public string mProfileName = "";
}
