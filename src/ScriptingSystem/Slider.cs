/*
 * A user control that stacks a label over a track bar. The label shows the bar's integer position
 * divided by a factor kept in label1.Tag, which SliderEditor sets before showing the control. Both
 * child controls are public so that editor can set their bounds and tags directly.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace ScriptingSystem
{
    /// <summary>
    /// Summary description for Slider.
    /// </summary>
    public class Slider : System.Windows.Forms.UserControl
    {
        public System.Windows.Forms.Label label1;
        public System.Windows.Forms.TrackBar trackBar1;

        public Slider()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();
        }

        private void DisposeComponents()
        {
            if (components != null)
            {
                components.Dispose();
            }
        }

        private System.ComponentModel.Container components = null;

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.trackBar1 = new System.Windows.Forms.TrackBar();
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Dock = System.Windows.Forms.DockStyle.Top;
            this.label1.Location = new System.Drawing.Point(0, 0);
            this.label1.Name = "label1";
            this.label1.RightToLeft = System.Windows.Forms.RightToLeft.Yes;
            this.label1.Size = new System.Drawing.Size(285, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "0";
            this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
            this.label1.Click += new System.EventHandler(this.label1_Click);
            // 
            // trackBar1
            // 
            this.trackBar1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.trackBar1.Location = new System.Drawing.Point(0, 13);
            this.trackBar1.Name = "trackBar1";
            this.trackBar1.Size = new System.Drawing.Size(285, 36);
            this.trackBar1.TabIndex = 1;
            this.trackBar1.ValueChanged += new System.EventHandler(this.trackBar1_ValueChanged);
            // 
            // Slider
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.trackBar1);
            this.Controls.Add(this.label1);
            this.Name = "Slider";
            this.Size = new System.Drawing.Size(285, 49);
            this.Load += new System.EventHandler(this.Slider_Load);
            ((System.ComponentModel.ISupportInitialize)(this.trackBar1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

        private void Slider_Load(object sender, System.EventArgs e)
        {

        }

        private void label1_Click(object sender, System.EventArgs e)
        {

        }

        /// <summary>
        /// With a factor of 10, position 35 shows 3.5. If the Tag is unset, Convert.ToSingle gives
        /// 0, and the label shows an infinite or NaN value.
        /// </summary>
        private void trackBar1_ValueChanged(object sender, System.EventArgs e)
        {
            double temp = trackBar1.Value;
            label1.Text = Convert.ToString((float)(temp / Convert.ToSingle(label1.Tag)));
        }
        /// <summary>
        /// Both paths call base.Dispose exactly once: when disposing is true, the finally block
        /// runs after the early return.
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                try
                {
                    DisposeComponents();
                    return;
                }
                finally
                {
                    base.Dispose(true);
                }
            }
            base.Dispose(false);
        }
    }
}
