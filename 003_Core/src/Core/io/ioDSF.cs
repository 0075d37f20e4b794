using System.Collections;
using System.Globalization;
using System.IO;
using Core.Structure;

namespace Core.io
{
    /// <summary>
    /// Файл *.dsf: текст, строка - одна строка сканирования, значения Z в мм через пробел
    /// или ';', с точкой как десятичным разделителем.
    /// </summary>
    public class ioDSF
    {
        public ioDSF()
        {
        }
        public static readonly ioDSF Instance = new ioDSF();
        /// <summary>
        /// Читает не больше limit строк; X и Y узлов задаёт потом createXY.
        /// </summary>
        public StructuredCloud3D loadFromDSF(string file, int limit)
        {
            StructuredCloud3D cloud = new StructuredCloud3D();
            foreach (string line in File.ReadAllLines(file))
            {
                if (cloud.r.Count >= limit)
                    break;
                ArrayList row = new ArrayList();
                foreach (string v in line.Split(new char[] { ' ', ';', '\t' }, System.StringSplitOptions.RemoveEmptyEntries))
                    row.Add(new Vertex3D(0, 0, float.Parse(v, CultureInfo.InvariantCulture)));
                if (row.Count > 0)
                    cloud.r.Add(row);
            }
            return cloud;
        }
    }
}
