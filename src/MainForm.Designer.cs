namespace CircleDemo
{
    partial class MainForm
    {
        private CircleOfFifths circleOfFifths1;
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.circleOfFifths1 = new CircleDemo.CircleOfFifths();
            this.SuspendLayout();
            // 
            // circleOfFifths1
            // 
            this.circleOfFifths1.CircleCount = 1;
            this.circleOfFifths1.Location = new System.Drawing.Point(12, 12);
            this.circleOfFifths1.Name = "circleOfFifths1";
            this.circleOfFifths1.PieceCount = 1;
            this.circleOfFifths1.Size = new System.Drawing.Size(525, 487);
            this.circleOfFifths1.TabIndex = 0;
            this.circleOfFifths1.Text = "circleOfFifths1";
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(619, 558);
            this.Controls.Add(this.circleOfFifths1);
            this.Name = "MainForm";
            this.Text = "CircleDemo";
            this.ResumeLayout(false);
        }
    }
}
