/*
 * Builds a triangulated mesh from scanner profiles that are either read from a binary file or
 * passed in. Each profile is resampled along X from a shared start over the average width and
 * stored as one row of a structured cloud. The rows are then spread evenly in Y over the given
 * distance and handed to the mesh for triangulation and box creation. The structured cloud is
 * returned through its ref parameter together with the mesh.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Core.Profiles;
using Core.Structure;
using System.Collections;

namespace Core.io
{
    public class iorf620
    {
        static public void OpenMesh(
            ref Core.Structure.Mesh3D mesh,
            string fileName,
            float range,
            float stepX,
            float YDistance,
            List<Profile> profiles,
            ref StructuredCloud3D structuredCloud3D
        )
        {
            List<Profile> pps;
            // A null profile list means the profiles are read from the file; if the file is
            // missing, the method returns and leaves the mesh and the cloud untouched.
            if (profiles == null)
            {
                if (File.Exists(fileName))
                {
                    BinaryReader reader = new BinaryReader(File.OpenRead(fileName));
                    pps = new List<Profile>();
                    try
                    {
                        // Each record is 1024 pairs of single-precision X and Y values. Pairs with
                        // an infinite or NaN coordinate are dropped. Reading past the end throws
                        // EndOfStreamException, an IOException, and that ends the loop, so a
                        // partly read last profile is never added.
                        while (reader.BaseStream.CanRead)
                        {
                            Profile pp = new Profile();
                            for (int i = 0; i < 1024; i++)
                            {
                                Point2D P = new Point2D(reader.ReadSingle(), reader.ReadSingle(), 0);
                                if (!float.IsInfinity(P.X) && !float.IsNaN(P.X) && !float.IsInfinity(P.Y) && !float.IsNaN(P.Y))
                                    pp.points.Add(P);
                            }
                            pps.Add(pp);
                        }
                    }
                    catch (IOException)
                    {

                    }
                    reader.Close();
                }
                else
                    return;
            }
            else
            {
                pps = profiles;
            }
            float sizeXSum = 0;
            float averageSizeX = float.PositiveInfinity;
            float startX = float.NegativeInfinity;

            double averageMinX = 0;
            for (int i = 0; i < pps.Count; i++)
            {
                averageMinX += pps[i].getMinX();
            }
            averageMinX /= pps.Count;

            // Example: minimum X values of 2, 4 and 9 average 5, so startX becomes 4, the largest
            // minimum not above 5.
            for (int i = 0; i < pps.Count; i++)
            {
                sizeXSum += pps[i].getSizeX();
                // The start X is the largest minimum X at or below the average minimum.
                if (startX < pps[i].getMinX() && averageMinX >= pps[i].getMinX())
                    startX = pps[i].getMinX();
            }
            averageSizeX = sizeXSum / pps.Count;

            //tu sa vyplna structuredCloud 3D
            structuredCloud3D = new StructuredCloud3D();

            ArrayList t;

            for (int i = 0; i < pps.Count; i++)
            {
                // Resamples the profile from startX across the average width in steps of stepX,
                // giving one row of Vertex3D per profile.
                t = pps[i].getYLineForX(startX, averageSizeX, stepX);

                // Interior points with Z at or below 1 take the previous point's Z; since the loop
                // runs forward, a whole run of them takes the last Z before the run, and the first
                // and last points are left as they are.
                for (int q = 1; q < t.Count - 1; q++)
                    if (((Vertex3D)t[q]).Z <= 1.0f)//netreba ale pre istotu ci nesedia hodnoty
                        ((Vertex3D)t[q]).Z = ((Vertex3D)t[q - 1]).Z;

                structuredCloud3D.r.Add(t);
            }

            // Example: YDistance 100 over 50 rows gives a step of 2, so row i sits at Y = 2·i,
            // from 0 up to 98.
            float YStep = YDistance / structuredCloud3D.r.Count;
            //takto sa to mapuje pre body profilov
            for (int i = 0; i < structuredCloud3D.r.Count; i++)
                for (int p = ((ArrayList)structuredCloud3D.r[i]).Count - 1; p >= 0; p--)
                    ((Vertex3D)((ArrayList)structuredCloud3D.r[i])[p]).Y = YStep * i;

            //zaverom prebehne triangulácia bodov 
            mesh.loadFromStructuredCloud(structuredCloud3D);

            // Infinite Z values left after triangulation are set to 0 before createBox runs.
            foreach (Vertex3D item in mesh.vertices)
            {
                if (float.IsInfinity(item.Z))
                    item.Z = 0;
            }
            mesh.createBox();
        }

       
        public delegate void ProfileUpdated_(string s, EventArgs e);
        public static event ProfileUpdated_ profileUpdated_;
    }
}
