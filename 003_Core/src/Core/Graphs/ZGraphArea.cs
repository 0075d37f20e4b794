/*
 * Sets up a ZedGraph chart control's designer defaults: the name ZGraphArea and a 577 by 500 size,
 * set while layout is suspended.
 */
using System.Drawing;
using System.Windows.Forms;
using ZedGraph;
using Core.Structure;

namespace Core.Graphs
{
    /// <summary>
    /// Whole class is based on ZedGraph (http://www.codeproject.com/KB/graphics/zedgraph.aspx)
    /// </summary>
    class ZGraphArea : ZedGraphControl
    {
		private void InitializeComponent()
		{
			this.SuspendLayout();
			// 
			// ZGraphArea
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.Name = "ZGraphArea";
			this.Size = new System.Drawing.Size(577, 500);
			this.ResumeLayout(false);

        }
    }
}
