/*
 * Loads meshes and point lists and saves meshes through one shared instance, choosing a reader or
 * writer by the file's extension. The open and save dialogs are created once and reused, so their
 * filters and RestoreDirectory setting persist between calls. Every method except loadMeshDemo
 * catches exceptions from the readers and writers and reports them in a message box instead of
 * passing them on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Globalization;
using Core.Structure;

namespace Core.io
{
    /// <summary>
    /// Instance of this class is used to load and save from/to files.
    /// </summary>
    public sealed class ioManager
    {
        private Stream fileStream;
        private readonly OpenFileDialog openFileDlg = new OpenFileDialog();
        private readonly SaveFileDialog saveFileDlg = new SaveFileDialog();
        /// <summary>
        /// Created when the type is initialized, so Instance needs no locking.
        /// </summary>
        private static readonly ioManager instance = new ioManager();
        private ioManager()
        {
            openFileDlg.Filter = "Stl meshes (*.stl)|*.stl|fpf structures (*.fpf)|*.fpf|rf620 scans (*.rf620)|*.rf620|dsf scans (*.dsf)|*.dsf";
			openFileDlg.RestoreDirectory = true;
			saveFileDlg.Filter = "Stl meshes (*.stl)|*.stl";
			saveFileDlg.RestoreDirectory = true;
        }

        public static ioManager Instance
        {
            get
            {
                return instance;
            }
        }
        /// <summary>
        /// Loads from a given path without a dialog. Extension matching ignores case, so file.STL
        /// is read; a name ending in neither .stl nor .fpf leaves mesh unchanged and shows no
        /// message. range, sx and sy reach only the fpf reader.
        /// </summary>
        public void loadMeshTmp(ref Core.Structure.Mesh3D mesh,string fName, float range, float sx, float sy)
        {
             try
			{

				if (fName.EndsWith(".stl", true, CultureInfo.CurrentCulture)) {
					ioSTL.OpenMesh(ref mesh, fName);
				}
				if (fName.EndsWith(".fpf", true, CultureInfo.CurrentCulture)) {
					ioFPF.OpenMesh(ref mesh, fName, range, sx, sy);
				}
			}
			catch (Exception ex)
			{
				MessageBox.Show("Error: Could not read file from disk. Original error: " + ex.Message);
			}
        }
        public void loadMeshDemo(ref Core.Structure.Mesh3D mesh)
        {
            // Reads the demo mesh from kulc.stl in the application folder. Unlike the other
            // loaders it has no try block, so a missing or unreadable file throws to the caller.
            ioSTL.OpenMesh(ref mesh, Path.Combine(System.Windows.Forms.Application.StartupPath, "kulc.stl"));
          
        }
        /// <summary>
        /// Open file dialog and loads mesh from selected file. Supported fileformats: *.stl,*.fpf,*.rf620,*.dsf
        /// </summary>
        public void loadMesh(ref Core.Structure.Mesh3D mesh)
		{
			if (openFileDlg.ShowDialog() == DialogResult.OK)
			{
				try
				{

					if (openFileDlg.FileName.EndsWith(".stl", true, CultureInfo.CurrentCulture)) {
						ioSTL.OpenMesh(ref mesh, openFileDlg.FileName);
					}
					if (openFileDlg.FileName.EndsWith(".fpf", true, CultureInfo.CurrentCulture)) {
						ioFPF.OpenMesh(ref mesh, openFileDlg.FileName,100,0.1f,0.1f);
					}
					if (openFileDlg.FileName.EndsWith(".rf620", true, CultureInfo.CurrentCulture)) {
                        StructuredCloud3D tmpCloud = new StructuredCloud3D();
                        // tmpCloud is local, so whatever the reader puts in it is not kept past
                        // this branch.
                        iorf620.OpenMesh(ref mesh, openFileDlg.FileName,100, 0.1f, 0.0255688f,null,ref tmpCloud);
					}
                    if (openFileDlg.FileName.EndsWith(".dsf", true, CultureInfo.CurrentCulture))
                    {
                        // .dsf files go through a structured cloud: createXY(0.1f, 0.1f) runs
                        // before meshing, and the box is rebuilt afterwards because
                        // loadFromStructuredCloud does not update it.
                        Core.Structure.StructuredCloud3D cloud = Core.io.ioDSF.Instance.loadFromDSF(openFileDlg.FileName, 100);
                        cloud.createXY(0.1f, 0.1f);
                        mesh.loadFromStructuredCloud(cloud);
                        mesh.createBox();

                    }
                  
				}
				catch (Exception ex)
				{
					MessageBox.Show("Error: Could not read file from disk. Original error: " + ex.Message);
				}
			}
        }
        /// <summary>
        /// Loads 3 float arrays of X, Y and Z from pointcloud loaded from STL format.
        /// </summary>
        public void loadMeshPoints(ref Core.Structure.Mesh3D mesh, ref List<float[]> points)
        {
            if (openFileDlg.ShowDialog() == DialogResult.OK)
            {
                try
                {

                    // Only .stl files fill points; any other choice leaves the list as it was.
                    if (openFileDlg.FileName.EndsWith(".stl", true, CultureInfo.CurrentCulture))
                    {
                        Core.io.ioSTL.OpenMeshPoints(ref points, openFileDlg.FileName);
                    }

                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error: Could not read file from disk. Original error: " + ex.Message);
                }
            }
        }
        /// <summary>
        /// Opens save file dialog and saves mesh to selected file. Supported fileformats: *.stl
        /// </summary>
        public void saveMesh(Core.Structure.Mesh3D mesh)
        {
            if (saveFileDlg.ShowDialog() == DialogResult.OK)
            {
                try
                {

                    // A name without the .stl ending writes nothing and shows no message, even
                    // though the dialog's filter lists only STL.
                    if (saveFileDlg.FileName.EndsWith(".stl", true, CultureInfo.CurrentCulture))
                    {
                        Core.io.ioSTL.SaveMesh(mesh, saveFileDlg.FileName);
                    }

                }
                catch (Exception ex)
                {
                    MessageBox.Show("Error: Could not read file from disk. Original error: " + ex.Message);
                }
            }
        }

    }
}
