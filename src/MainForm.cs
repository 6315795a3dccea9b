/*
 * Builds the demo window. It fills the control with 48 numbered captions, one for each cell of 12
 * pieces by 4 rings, and shows a clicked cell's caption in a message box.
 */
using System.Windows.Forms;

namespace CircleDemo
{
    public partial class MainForm : Form
    {
        public MainForm()
        {
            InitializeComponent();
            circleOfFifths1.SuspendLayout();
            for (int i = 0; i < 48; i++)
            {
            	this.circleOfFifths1.Caption.Add(i.ToString());
            }
            circleOfFifths1.PieceCount = 12;
            circleOfFifths1.CircleCount = 4;
            circleOfFifths1.ResumeLayout();
            this.circleOfFifths1.SectorClick += new CircleDemo.CircleOfFifths.StringEventHandler(this.circleOfFifths1_SectorClick);

        }

        private void circleOfFifths1_SectorClick(object sender, CircleDemo.StringEventArgs e)
        {
        	MessageBox.Show(e.Message);
        }
    }
}
