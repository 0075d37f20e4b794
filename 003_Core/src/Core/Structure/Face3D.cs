using System;
using System.Collections;

namespace Core.Structure
{
    /// <summary>
    /// Нормаль грани.
    /// </summary>
    public class Normal
    {
        public float X, Y, Z;
        public Normal(float x, float y, float z)
        {
            X = x;
            Y = y;
            Z = z;
        }
    }

    /// <summary>
    /// Треугольная грань: три вершины и три ребра (v1-v2, v2-v3, v3-v1).
    /// </summary>
    public class Face3D
    {
        public Vertex3D v1, v2, v3;
        public Edge3D e1, e2, e3;
        public Normal normal;

        public Face3D(Vertex3D v1_, Vertex3D v2_, Vertex3D v3_)
            : this(new Edge3D(v1_, v2_), new Edge3D(v2_, v3_), new Edge3D(v3_, v1_))
        {
            foreach (Edge3D e in new Edge3D[] { e1, e2, e3 })
            {
                e.v1.edges.Add(e);
                e.v2.edges.Add(e);
            }
        }

        public Face3D(Edge3D e1_, Edge3D e2_, Edge3D e3_)
        {
            e1 = e1_;
            e2 = e2_;
            e3 = e3_;
            v1 = e1.v1;
            v2 = e1.v2;
            v3 = (e2.v1 == v1 || e2.v1 == v2) ? e2.v2 : e2.v1;
            v1.faces.Add(this);
            v2.faces.Add(this);
            v3.faces.Add(this);
        }

        /// <summary>
        /// Заменяет вершину грани, совпадающую с v по координатам, на v.
        /// </summary>
        public void updateVertex(Vertex3D v)
        {
            if (v1 == v) v1 = v;
            else if (v2 == v) v2 = v;
            else if (v3 == v) v3 = v;
        }
    }

    /// <summary>
    /// Облако точек по сетке: строки сканирования.
    /// </summary>
    public class StructuredCloud3D
    {
        /// <summary>
        /// Строки сетки, каждая - ArrayList из Vertex3D.
        /// </summary>
        public ArrayList r = new ArrayList();

        /// <summary>
        /// Задаёт узлам сетки X = шаг·столбец и Y = шаг·строка.
        /// </summary>
        public void createXY(float stepX, float stepY)
        {
            for (int i = 0; i < r.Count; ++i)
            {
                ArrayList row = (ArrayList)r[i];
                for (int j = 0; j < row.Count; ++j)
                {
                    ((Vertex3D)row[j]).X = stepX * j;
                    ((Vertex3D)row[j]).Y = stepY * i;
                }
            }
        }
    }
}

namespace Core
{
    /// <summary>
    /// Облако точек без структуры.
    /// </summary>
    public class PointCloud3D
    {
        public System.Collections.Generic.List<Core.Structure.Vertex3D> points = new System.Collections.Generic.List<Core.Structure.Vertex3D>();
    }
}
