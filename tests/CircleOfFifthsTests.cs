using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace CircleDemo.Tests
{
	public class CircleOfFifthsTests
	{
		static CircleOfFifths Wheel(MainForm form) => form.Controls.OfType<CircleOfFifths>().Single();

		static Bitmap Paint(Control c)
		{
			var bmp = new Bitmap(c.Width, c.Height);
			c.DrawToBitmap(bmp, new Rectangle(Point.Empty, c.Size));
			return bmp;
		}

		// MainForm's wheel with the test's handler in place of MainForm's modal message box.
		static CircleOfFifths ClickableWheel(MainForm form, Action<StringEventArgs> handler)
		{
			var wheel = Wheel(form);
			typeof(CircleOfFifths).GetField("SectorClick", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(wheel, null);
			wheel.SectorClick += (s, e) => handler(e);
			Paint(wheel).Dispose();
			return wheel;
		}

		static void Mouse(CircleOfFifths wheel, string method, PointF p) =>
			typeof(CircleOfFifths).GetMethod(method, BindingFlags.NonPublic | BindingFlags.Instance)
				.Invoke(wheel, new object[] { new MouseEventArgs(MouseButtons.Left, 1, (int)p.X, (int)p.Y, 0) });

		[Fact]
		public void StartShowsTwelvePiecesByFourRingsWithCaptionsAndCentreDisc()
		{
			using (var form = new MainForm())
			{
				var wheel = Wheel(form);
				Assert.Equal(12, wheel.PieceCount);
				Assert.Equal(4, wheel.CircleCount);
				Assert.Equal(Enumerable.Range(0, 48).Select(i => i.ToString()), wheel.Caption);
				using (var bmp = Paint(wheel))
				{
					PointF caption0 = wheel.GetPieceCenter(new Point(0, 0));
					// Between caption 0 and the disc's edge.
					Assert.Equal(Color.CadetBlue.ToArgb(), bmp.GetPixel((int)caption0.X, (int)caption0.Y - 20).ToArgb());
				}
			}
		}

		[Fact]
		public void LeftPressOnSectorRaisesSectorClickWhileHighlightedAndReleaseClearsIt()
		{
			using (var form = new MainForm())
			{
				StringEventArgs clicked = null;
				Point selectedInHandler = Point.Empty;
				CircleOfFifths wheel = null;
				wheel = ClickableWheel(form, e => { clicked = e; selectedInHandler = wheel.SelectedPiecePosition; });
				PointF centre = wheel.GetPieceCenter(new Point(3, 2));

				Mouse(wheel, "OnMouseDown", centre);
				Assert.Equal("27", clicked.Message);
				Assert.Equal(new Point(3, 2), clicked.Position);
				Assert.Equal(new Point(3, 2), selectedInHandler);

				Mouse(wheel, "OnMouseUp", centre);
				Assert.Equal(CircleOfFifths.EmptySelectedPosition, wheel.SelectedPiecePosition);
			}
		}

		[Fact]
		public void PressInCentreDiscOrOutsideWheelSelectsNothing()
		{
			using (var form = new MainForm())
			{
				StringEventArgs clicked = null;
				var wheel = ClickableWheel(form, e => clicked = e);
				foreach (PointF p in new[] { wheel.GetPieceCenter(new Point(0, 0)), new PointF(2, 2) })
				{
					clicked = null;
					Mouse(wheel, "OnMouseDown", p);
					Assert.Equal("", clicked.Message);
					Assert.Equal(CircleOfFifths.EmptySelectedPosition, clicked.Position);
				}
			}
		}

		[Fact]
		public void EverySectorMapsBackToItsPositionAndCountsIgnoreNonPositive()
		{
			using (var form = new MainForm())
			{
				var wheel = ClickableWheel(form, e => { });
				for (int ring = 1; ring < 4; ring++)
					for (int piece = 0; piece < 12; piece++)
					{
						PointF p = wheel.GetPieceCenter(new Point(piece, ring));
						Assert.Equal(new Point(piece, ring), wheel.GetPosByMousePosition(Point.Round(p)));
					}

				wheel.PieceCount = 0;
				wheel.PieceCount = -3;
				wheel.CircleCount = 0;
				wheel.CircleCount = -3;
				Assert.Equal(12, wheel.PieceCount);
				Assert.Equal(4, wheel.CircleCount);
			}
		}
	}
}
