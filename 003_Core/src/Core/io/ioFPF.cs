namespace Core.io {
	using System.Collections;
	using System.IO;
	using Core.Structure;
	/// <summary>
	/// Файл *.fpf: Int32 - число точек в строке, затем строки сканирования по столько же
	/// UInt16 - сырых отсчётов датчика (мм = range × отсчёт / 16384) до конца файла.
	/// </summary>
	public class ioFPF {
        public ioFPF() { }
        public static void OpenMesh(ref Mesh3D mesh, string file, float range, float sx, float sy)
        {
            StructuredCloud3D cloud = new StructuredCloud3D();
            using (BinaryReader reader = new BinaryReader(File.OpenRead(file)))
            {
                int count = reader.ReadInt32();
                while (count > 0 && reader.BaseStream.Position + count * 2 <= reader.BaseStream.Length)
                {
                    ArrayList row = new ArrayList();
                    for (int i = 0; i < count; i++)
                        row.Add(new Vertex3D(0, 0, range * reader.ReadUInt16() / 16384));
                    cloud.r.Add(row);
                }
            }
            cloud.createXY(sx, sy);
            mesh.loadFromStructuredCloud(cloud);
            mesh.createBox();
        }
	}
}
