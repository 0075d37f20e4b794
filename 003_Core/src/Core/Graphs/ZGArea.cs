using System.ComponentModel;
using System.Windows.Forms;

namespace Core.Graphs
{
	/// <summary>
	/// Whole class is based on ZedGraph (http://www.codeproject.com/KB/graphics/zedgraph.aspx)
	/// </summary>
	public class ZGArea : ZedGraph.ZedGraphControl
	{
		#region components
        
		/// <summary>
		/// Designer container, disposed together with the control.
		/// </summary>
		private System.ComponentModel.IContainer components;

		#endregion

		#region Constructor
		/// <summary>
		/// Default constructor. Call <see cref="InitializeComponent"/> method (for designer)
		/// </summary>
		public ZGArea()
		{
			InitializeComponent();
		}
		/// <summary>
		/// Constructor with parameters. 
		/// Adds this control into specified container, 
		/// and call <see cref="InitializeComponent"/> method (for designer)
		/// </summary>
		/// <param name="container">Container to add the control into</param>
		public ZGArea(System.ComponentModel.IContainer container)
		{
			// Required for Windows.Forms Class Composition Designer support
			container.Add(this);
			InitializeComponent();
		}
		#endregion

		/// <summary>
		/// Dispose all used system resources
		/// </summary>
		/// <param name="disposing">If true, then dispose; otherwise - not</param>
		protected override void Dispose(bool disposing)
		{
			// components is disposed only on an explicit Dispose call, not from a finalizer.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Component Designer generated code
		/// <summary>
		/// Dummy method for Designer
		/// </summary>
		private void InitializeComponent()
		{
			components = new System.ComponentModel.Container();
		}
		#endregion

	}
}
