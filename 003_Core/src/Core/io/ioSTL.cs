/*
 * Reads and writes triangle meshes in STL, both the binary layout (80-byte header, 32-bit face
 * count, 50-byte face records) and the text layout of facet, vertex and endfacet lines. OpenMesh
 * picks a parser by checking whether the file size matches the size that the header count
 * predicts, then calls OpenBinary or OpenAscii. OpenMeshPoints makes the same check but loads only
 * binary files, as bare vertex arrays. The mesh loaders replace the caller's mesh through a ref
 * parameter and finish with clearDuplicatedVertices and createBox. SaveMesh writes binary files,
 * and AppendToMesh extends one and rewrites its count.
 */
namespace Core.io {
	using System;

	using System.IO;
	using System.Collections;
	using System.Collections.Generic;
	using System.Globalization;
	using Core.Structure;


	// Lee o escribe en formato STL

	public class ioSTL {
		Stream fileStream;
        public static void Open(ref Core.PointCloud3D cloud, string filename) { }
		/// <summary>
		/// Loads fileName into the caller's mesh variable and chooses the parser from the file's
		/// size, not from any keyword in its header.
		/// </summary>
		public static void OpenMesh(ref Core.Structure.Mesh3D mesh, string fileName) {
			bool binary = false;
			int numFaces = 0;
			int expectedSize = 0;
			long fileSize = 0;
			if (File.Exists(fileName)) {
				BinaryReader binReader = new BinaryReader(File.OpenRead(fileName));
				try {
					binReader.ReadBytes(80);
					// Facet count
					numFaces = binReader.ReadInt32();
					// A binary file must be exactly this long. For example, a header count of 12
					// predicts 84 + 600 = 684 bytes.
					expectedSize = 84 + (50 * numFaces);
					FileInfo fileInfo = new FileInfo(fileName);
					fileSize = fileInfo.Length;
					if (fileSize == expectedSize) {
						binary = true;
					}
				}
				catch (EndOfStreamException e) {
				}
				finally {
					binReader.Close();
				}

			}
			// A file that fails the size test goes to OpenAscii. So does a missing file, or one
			// shorter than 84 bytes, whose EndOfStreamException is swallowed above. OpenAscii
			// swallows its own read errors, so for a missing file no faces are added to the new
			// mesh.
			if (binary == true) {
				OpenBinary(ref mesh, fileName);
				return;
			}
			OpenAscii(ref mesh, fileName);
		}

	    /// <summary>
	    /// Runs the same size test as OpenMesh but loads only a binary file. For a text, missing or
	    /// too-short file the list is returned unchanged.
	    /// </summary>
	    public static void OpenMeshPoints(ref List<float[]> points, string fileName)
	    {
	        bool binary = false;
	        int numFaces = 0;
	        int expectedSize = 0;
	        long fileSize = 0;
	        if (File.Exists(fileName))
	        {
	            BinaryReader binReader = new BinaryReader(File.OpenRead(fileName));
	            try
	            {
	                binReader.ReadBytes(80);
	                // Facet count
	                numFaces = binReader.ReadInt32();
	                expectedSize = 84 + (50*numFaces);
	                FileInfo fileInfo = new FileInfo(fileName);
	                fileSize = fileInfo.Length;
	                if (fileSize == expectedSize)
	                {
	                    binary = true;
	                }
	            }
	            catch (EndOfStreamException e)
	            {
	            }
	            finally
	            {
	                binReader.Close();
	            }

	        }
	        if (binary == true)
	        {
	            OpenBinaryPoints(ref points, fileName);
	        }
	    }



        /// <summary>
        /// Fills a new mesh from binary face records, read in file order. Each record holds the
        /// normal, then the three vertices, each as three 32-bit floats, then a 16-bit attribute
        /// that is discarded. The loop trusts the header count. If the file ends early, the
        /// EndOfStreamException is swallowed and the faces already added are kept.
        /// </summary>
        public static void OpenBinary(ref Mesh3D mesh, string fileName)
 {
     // The old mesh is disposed first. Because the parameter is by reference, the caller's
     // variable ends up pointing at the new mesh.
     mesh.Dispose();
     mesh = new Mesh3D(); 
     int numFaces = 0;
     if (File.Exists(fileName))
     {
         BinaryReader binReader = new BinaryReader(File.OpenRead(fileName));
         try
         {
             binReader.ReadBytes(80);
             // Facet count
             numFaces = binReader.ReadInt32();
             for (int i = 0; i < numFaces; i++)
             {
                 float[] vV1Ar = new float[3];
                 float[] vV2Ar = new float[3];
                 float[] vV3Ar = new float[3];
                 float[] NormalAr = new float[3];
                 NormalAr[0] = binReader.ReadSingle();
                 NormalAr[1] = binReader.ReadSingle();
                 NormalAr[2] = binReader.ReadSingle();
                 vV1Ar[0] = binReader.ReadSingle();
                 vV1Ar[1] = binReader.ReadSingle();
                 vV1Ar[2] = binReader.ReadSingle();
                 vV2Ar[0] = binReader.ReadSingle();
                 vV2Ar[1] = binReader.ReadSingle();
                 vV2Ar[2] = binReader.ReadSingle();
                 vV3Ar[0] = binReader.ReadSingle();
                 vV3Ar[1] = binReader.ReadSingle();
                 vV3Ar[2] = binReader.ReadSingle();
                 // Skipping the attribute leaves the reader at the start of the next record.
                 binReader.ReadInt16();
                 Normal vNormal = new Normal(NormalAr[0] , NormalAr[1] , NormalAr[2]);
                 Vertex3D v1 = new Vertex3D();
                 Vertex3D v2 = new Vertex3D();
                 Vertex3D v3 = new Vertex3D();
                 v1.X = vV1Ar[0] ;
                 v1.Y = vV1Ar[1] ;
                 v1.Z = vV1Ar[2] ;
                 v2.X = vV2Ar[0] ;
                 v2.Y = vV2Ar[1] ;
                 v2.Z = vV2Ar[2] ;
                 v3.X = vV3Ar[0] ;
                 v3.Y = vV3Ar[1] ;
                 v3.Z = vV3Ar[2] ;
                 mesh.addFace(v1, v2, v3, vNormal);
                 
             }
         }
         catch (EndOfStreamException e)
         {}
         finally
         {
             binReader.Close();
         }
     }
     // This also runs when the file was missing or ended early, so the caller still gets a mesh
     // that has been through both steps.
     mesh.clearDuplicatedVertices();
     mesh.createBox();
 }
        /// <summary>
        /// Clears points, then adds three float[3] arrays per binary face record in file order, so
        /// vertex k of face i sits at index 3*i + k. Normals and attributes are read and dropped. A
        /// truncated file leaves the points of every complete record before the end, because the
        /// adds come only after a whole record has been read.
        /// </summary>
        public static void OpenBinaryPoints(ref List<float[]> points, string fileName)
		{
			points.Clear();
			int numFaces = 0;
			if (File.Exists(fileName))
			{
				BinaryReader binReader = new BinaryReader(File.OpenRead(fileName));
				try {
					// One normal buffer is reused because normals are never stored. The vertex
					// arrays must be new for each face, since the list keeps references to them.
					float[] NormalAr = new float[3];
					binReader.ReadBytes(80);
					numFaces = binReader.ReadInt32();
					for (int i = 0; i < numFaces; i++)
					{
						float[] vV1Ar = new float[3];
						float[] vV2Ar = new float[3];
						float[] vV3Ar = new float[3];
						NormalAr[0] = binReader.ReadSingle();
						NormalAr[1] = binReader.ReadSingle();
						NormalAr[2] = binReader.ReadSingle();
						vV1Ar[0] = binReader.ReadSingle();
						vV1Ar[1] = binReader.ReadSingle();
						vV1Ar[2] = binReader.ReadSingle();
						vV2Ar[0] = binReader.ReadSingle();
						vV2Ar[1] = binReader.ReadSingle();
						vV2Ar[2] = binReader.ReadSingle();
						vV3Ar[0] = binReader.ReadSingle();
						vV3Ar[1] = binReader.ReadSingle();
						vV3Ar[2] = binReader.ReadSingle();
						binReader.ReadInt16(); // attribute bytecount
						points.Add(vV1Ar);
						points.Add(vV2Ar);
						points.Add(vV3Ar);
					}
				}
				catch (EndOfStreamException e) {
				}
				finally {
					binReader.Close();
				}
			}
		}

		/// <summary>
		/// Parses text STL by collecting every line first, then walking them with an index that the
		/// facet branch advances itself. A facet starts at any line that contains facet but not
		/// solid, so solid and endsolid lines are skipped. Inside a facet, outer loop and endloop
		/// lines are optional. The first line containing vertex and the next two are parsed as the
		/// three vertices. A face is added only if the line reached after them contains endfacet.
		/// </summary>
		public static void OpenAscii(ref Mesh3D mesh, string fileName)
		{
            mesh.Dispose();
            mesh = new Mesh3D(); 
			ArrayList lines = new ArrayList();
			// Any exception while reading is swallowed. Lines read before it are still parsed, and
			// a missing file yields no lines at all.
			try
			{
				using (StreamReader sr = new StreamReader(fileName))
				{
					string line;
					// Read lines from the file until the end of
					// the file is reached.
					while ((line = sr.ReadLine()) != null)
					{
						lines.Add(line);

					}
				}
			}
			catch (Exception e)
			{
			}
			string linea;
			Normal vNormal = null;
			Vertex3D v1 = null;
			Vertex3D v2 = null;
			Vertex3D v3 = null;
			for (int x = 0; x < lines.Count; x++)
			{
				linea = (string)lines[x];
				if ((!linea.Contains("solid")) && (linea.Contains("facet")))
				{
					// A facet is started only when at least four lines follow the facet line.
					if (x + 5 <= lines.Count)
					{
                        // The pattern skips two leading words (facet normal) and captures three
                        // numbers. Each number is digits with an optional fraction, then one
                        // optional non-digit such as e or E, then an optional signed integer taken
                        // as a power of ten. For example, 1.5e-3 gives v1 = 1.5 and e1 = -3, so
                        // the value becomes 1.5 * 10^-3 = 0.0015. If the line does not match,
                        // every group is empty and each failed parse yields 0.
                        System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match(linea,
                            @"^(?:\s*\w+\s+\w+\s+)(?'v1'[-+]?\d+(?:\.\d+)?)(?:\D?)(?'e1'[-+]?\d*\s+)(?'v2'[-+]?\d+(?:\.\d+)?)(?:\D?)(?'e2'[-+]?\d*\s+)(?'v3'[-+]?\d+(?:\.\d+)?)(?:\D?)(?'e3'[-+]?\d*\s*)$");
                        float valueFloat = 0;
                        Single.TryParse(match.Groups["v1"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out valueFloat);
                        float valueFloat2 = 0;
                        Single.TryParse(match.Groups["v2"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out valueFloat2);
                        float valueFloat3 = 0;
                        Single.TryParse(match.Groups["v3"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out valueFloat3);
                        float exp1=0;
                        Single.TryParse(match.Groups["e1"].Value, out exp1);
                        float exp2=0;
                        Single.TryParse(match.Groups["e2"].Value, out exp2);
                        float exp3=0;
                        Single.TryParse(match.Groups["e3"].Value, out exp3);
                        // exp(e * ln 10) equals 10^e. The scaling is skipped when the exponent is
                        // 0 or could not be parsed.
                        if(exp1!=0){
                            valueFloat = valueFloat * (float)Math.Exp(exp1 * Math.Log(10));
                        }
                        if(exp2!=0){
                            valueFloat2 = valueFloat2 * (float)Math.Exp(exp2 * Math.Log(10));
                        }
                        if(exp3!=0){
                            valueFloat3 = valueFloat3 * (float)Math.Exp(exp3 * Math.Log(10));
                        }
                        vNormal = new Normal(valueFloat, valueFloat2, valueFloat3);
						// The branch moves x itself. The for loop's own increment then steps past
						// the last line the branch looked at, normally the endfacet line.
						x++;
						linea = (string)lines[x];
						if (linea.Contains("outer loop"))
						{
							x++;
							linea = (string)lines[x];
						}
						if (linea.Contains("vertex"))
						{
                            // This is the same number pattern as the normal's, except that only
                            // one leading word (vertex) is skipped.
                            match = System.Text.RegularExpressions.Regex.Match(linea,
                                @"^(?:\s*\w+\s+)(?'v1'[-+]?\d+(?:\.\d+)?)(?:\D?)(?'e1'[-+]?\d*\s+)(?'v2'[-+]?\d+(?:\.\d+)?)(?:\D?)(?'e2'[-+]?\d*\s+)(?'v3'[-+]?\d+(?:\.\d+)?)(?:\D?)(?'e3'[-+]?\d*\s*)$");
                            valueFloat = 0;
                            Single.TryParse(match.Groups["v1"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out valueFloat);
                            valueFloat2 = 0;
                            Single.TryParse(match.Groups["v2"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out valueFloat2);
                            valueFloat3 = 0;
                            Single.TryParse(match.Groups["v3"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out valueFloat3);
                            exp1 = 0;
                            Single.TryParse(match.Groups["e1"].Value, out exp1);
                            exp2 = 0;
                            Single.TryParse(match.Groups["e2"].Value, out exp2);
                            exp3 = 0;
                            Single.TryParse(match.Groups["e3"].Value, out exp3);
                            if(exp1!=0){
                                valueFloat = valueFloat * (float)Math.Exp(exp1 * Math.Log(10));
                            }
                            if(exp2!=0){
                                valueFloat2 = valueFloat2 * (float)Math.Exp(exp2 * Math.Log(10));
                            }
                            if(exp3!=0){
                                valueFloat3 = valueFloat3 * (float)Math.Exp(exp3 * Math.Log(10));
                            }
                            v1 = new Vertex3D(valueFloat, valueFloat2, valueFloat3);
							x++;
							linea = (string)lines[x];
                            match = System.Text.RegularExpressions.Regex.Match(linea,
                                @"^(?:\s*\w+\s+)(?'v1'[-+]?\d+(?:\.\d+)?)(?:\D?)(?'e1'[-+]?\d*\s+)(?'v2'[-+]?\d+(?:\.\d+)?)(?:\D?)(?'e2'[-+]?\d*\s+)(?'v3'[-+]?\d+(?:\.\d+)?)(?:\D?)(?'e3'[-+]?\d*\s*)$");
                            valueFloat = 0;
                            Single.TryParse(match.Groups["v1"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out valueFloat);
                            valueFloat2 = 0;
                            Single.TryParse(match.Groups["v2"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out valueFloat2);
                            valueFloat3 = 0;
                            Single.TryParse(match.Groups["v3"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out valueFloat3);
                            exp1 = 0;
                            Single.TryParse(match.Groups["e1"].Value, out exp1);
                            exp2 = 0;
                            Single.TryParse(match.Groups["e2"].Value, out exp2);
                            exp3 = 0;
                            Single.TryParse(match.Groups["e3"].Value, out exp3);
                            if(exp1!=0){
                                valueFloat = valueFloat * (float)Math.Exp(exp1 * Math.Log(10));
                            }
                            if(exp2!=0){
                                valueFloat2 = valueFloat2 * (float)Math.Exp(exp2 * Math.Log(10));
                            }
                            if(exp3!=0){
                                valueFloat3 = valueFloat3 * (float)Math.Exp(exp3 * Math.Log(10));
                            }
                            v2 = new Vertex3D(valueFloat, valueFloat2, valueFloat3);
							x++;
							linea = (string)lines[x];
                            match = System.Text.RegularExpressions.Regex.Match(linea,
                                @"^(?:\s*\w+\s+)(?'v1'[-+]?\d+(?:\.\d+)?)(?:\D?)(?'e1'[-+]?\d*\s+)(?'v2'[-+]?\d+(?:\.\d+)?)(?:\D?)(?'e2'[-+]?\d*\s+)(?'v3'[-+]?\d+(?:\.\d+)?)(?:\D?)(?'e3'[-+]?\d*\s*)$");
							valueFloat = 0;
							Single.TryParse(match.Groups["v1"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out valueFloat);
							valueFloat2 = 0;
							Single.TryParse(match.Groups["v2"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out valueFloat2);
							valueFloat3 = 0;
							Single.TryParse(match.Groups["v3"].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out valueFloat3);
							exp1 = 0;
							Single.TryParse(match.Groups["e1"].Value, out exp1);
							exp2 = 0;
							Single.TryParse(match.Groups["e2"].Value, out exp2);
							exp3 = 0;
							Single.TryParse(match.Groups["e3"].Value, out exp3);
							if(exp1!=0){
								valueFloat = valueFloat * (float)Math.Exp(exp1 * Math.Log(10));
							}
						    if(exp2!=0){
							    valueFloat2 = valueFloat2 * (float)Math.Exp(exp2 * Math.Log(10));
						    }
						    if(exp3!=0){
							    valueFloat3 = valueFloat3 * (float)Math.Exp(exp3 * Math.Log(10));
						    }
						    v3 = new Vertex3D(valueFloat, valueFloat2, valueFloat3);
                            // x now sits on the line after the third vertex, which is expected to
                            // be endloop or endfacet.
                            x++;
                            linea = (string)lines[x];
						}
						if (linea.Contains("endloop"))
						{
							x++;
							linea = (string)lines[x];
						}
						// Without endfacet here, this facet's values are dropped and scanning
						// resumes at the next line.
						if (linea.Contains("endfacet"))
						{
                            mesh.addFace(v1, v2, v3, vNormal);
						}
					}
				}
			}
            mesh.clearDuplicatedVertices();
			mesh.createBox();
		}
		/// <summary>
		/// Writes the mesh as binary STL and replaces any existing file. Each face is written as
		/// the normal, the three vertices and a zero attribute, in the order OpenBinary reads them.
		/// </summary>
		public static void SaveMesh(Mesh3D mesh, string fileName)
		{
			using (BinaryWriter sw = new BinaryWriter(File.Open(fileName, FileMode.Create)))
			{
				int numFaces = 0;
                short attribute = 0;
				// Entries left unset stay '\0'. BinaryWriter's default UTF-8 encoding writes each
				// of these characters as one byte, so the header takes 80 bytes, as the size test
				// in OpenMesh expects.
				char[] b = new char[80];
				b[0] = 'E';
				b[1] = 'X';
				b[2] = 'M';
				b[3] = 'P';
				b[4] = 'L';
				b[5] = 'E';
				b[6] = '0';
				sw.Write(b, 0, 80);
				// The count is taken from faces.Count, so it matches the number of records the
				// loop writes.
				numFaces = mesh.faces.Count;
				sw.Write(numFaces);
				for (int y = 0; y < mesh.faces.Count; y++)
				{
                    // A face without a normal (made from edges) is written with a zero normal.
                    Normal n = mesh.faces[y].normal ?? new Normal(0, 0, 0);
                    sw.Write(n.X);
                    sw.Write(n.Y);
                    sw.Write(n.Z);
                    sw.Write(mesh.faces[y].v1.X);
                    sw.Write(mesh.faces[y].v1.Y);
                    sw.Write(mesh.faces[y].v1.Z);
                    sw.Write(mesh.faces[y].v2.X);
                    sw.Write(mesh.faces[y].v2.Y);
                    sw.Write(mesh.faces[y].v2.Z);
                    sw.Write(mesh.faces[y].v3.X);
                    sw.Write(mesh.faces[y].v3.Y);
                    sw.Write(mesh.faces[y].v3.Z);
					sw.Write(attribute);
				}
			}
		}
		
        /// <summary>
        /// Writes face records, in SaveMesh's layout, after the current end of an STL file made by
        /// SaveMesh, and updates the face count in its header.
        /// </summary>
        public static void AppendToMesh(Mesh3D mesh, string fileName)
		{
            short attribute = 0;
			// FileMode.Append places the stream at the end of the file, so the new records land
			// after the existing ones.
			using (BinaryWriter sw = new BinaryWriter(File.Open(fileName, FileMode.Append)))
			{
			    for (int y = 0; y < mesh.faces.Count; y++)
			    {
			        Normal n = mesh.faces[y].normal ?? new Normal(0, 0, 0);
			        sw.Write(n.X);
			        sw.Write(n.Y);
			        sw.Write(n.Z);
			        sw.Write(mesh.faces[y].v1.X);
			        sw.Write(mesh.faces[y].v1.Y);
			        sw.Write(mesh.faces[y].v1.Z);
			        sw.Write(mesh.faces[y].v2.X);
			        sw.Write(mesh.faces[y].v2.Y);
			        sw.Write(mesh.faces[y].v2.Z);
			        sw.Write(mesh.faces[y].v3.X);
			        sw.Write(mesh.faces[y].v3.Y);
			        sw.Write(mesh.faces[y].v3.Z);
			        sw.Write(attribute);
			    }
			}
			// The face count in the header follows the records now in the file.
			using (BinaryWriter sw = new BinaryWriter(File.Open(fileName, FileMode.Open)))
			{
			    // Offset 80 is the face count, right after the header. The append writer above
			    // must be disposed first so that the stream length includes the new records. For
			    // example, a 584-byte file holding 10 faces plus 4 appended faces is 784 bytes,
			    // and (784 - 84) / 50 = 14.
			    sw.Seek(80, SeekOrigin.Begin);
			    sw.Write((int)((sw.BaseStream.Length - 84) / 50));
			}
		}

		
	}
}
