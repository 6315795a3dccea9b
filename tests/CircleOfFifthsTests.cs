/*
 * xUnit tests that build a MainForm, take its single CircleOfFifths control and check its default
 * counts and captions, its painting, hit-testing, mouse handling and repainting. The helpers paint
 * the control into a bitmap for pixel checks. They also use reflection to clear the SectorClick
 * handlers and to call the protected mouse methods directly, so no real input is needed. Each test
 * creates and disposes its own form.
 */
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
			// Setting the event's backing field to null drops every handler already subscribed, so
			// only the test's handler runs.
			typeof(CircleOfFifths).GetField("SectorClick", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(wheel, null);
			wheel.SectorClick += (s, e) => handler(e);
			// Paints once and discards the bitmap so the wheel has been drawn before any mouse
			// call.
			Paint(wheel).Dispose();
			return wheel;
		}

		/// <summary>
		/// Builds a single left-button click at the point, truncated to whole pixels, and passes it
		/// to the named protected method.
		/// </summary>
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
				// The default captions are "0" through "47", one for each of the 12 × 4 sectors.
				Assert.Equal(Enumerable.Range(0, 48).Select(i => i.ToString()), wheel.Caption);
				using (var bmp = Paint(wheel))
				{
					PointF caption0 = wheel.GetPieceCenter(new Point(0, 0));
					// Between caption 0 and the disc's edge.
					Assert.Equal(Color.CadetBlue.ToArgb(), bmp.GetPixel((int)caption0.X, (int)caption0.Y - 20).ToArgb());
					// Any pixel in the 7 × 11 box around caption 0's centre that differs from the
					// background counts as caption text.
					int textPixels = 0;
					for (int x = -3; x <= 3; x++)
						for (int y = -5; y <= 5; y++)
							if (bmp.GetPixel((int)caption0.X + x, (int)caption0.Y + y).ToArgb() != Color.CadetBlue.ToArgb()) textPixels++;
					Assert.True(textPixels > 0, "caption 0 is not drawn");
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
				// The handler reads SelectedPiecePosition while the event is being raised. This
				// proves the sector is highlighted before SectorClick fires.
				wheel = ClickableWheel(form, e => { clicked = e; selectedInHandler = wheel.SelectedPiecePosition; });
				PointF centre = wheel.GetPieceCenter(new Point(3, 2));

				Mouse(wheel, "OnMouseDown", centre);
				// Ring 2 times 12 pieces plus piece 3 gives caption 27.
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
				// The first point lies in the centre disc, and (2, 2) lies in the corner outside
				// the circle.
				foreach (PointF p in new[] { wheel.GetPieceCenter(new Point(0, 0)), new PointF(2, 2) })
				{
					Mouse(wheel, "OnMouseDown", p);
					Assert.Null(clicked);
					Assert.Equal(CircleOfFifths.EmptySelectedPosition, wheel.SelectedPiecePosition);
				}
			}
		}

		[Fact]
		public void EverySectorMapsBackToItsPositionAndCountsIgnoreNonPositive()
		{
			using (var form = new MainForm())
			{
				var wheel = ClickableWheel(form, e => { });
				// Half the shorter side is the radius. The tests take the wheel's centre to be (r,
				// r).
				float r = Math.Min(wheel.Width, wheel.Height) * 0.5f;
				foreach (int count in new[] { 5, 12 })
				{
					wheel.PieceCount = count;
					for (int ring = 1; ring < 4; ring++)
						for (int piece = 0; piece < count; piece++)
						{
							PointF p = wheel.GetPieceCenter(new Point(piece, ring));
							Assert.Equal(new Point(piece, ring), wheel.GetPosByMousePosition(Point.Round(p)));
						}
					// A press straight above the centre lies in piece 0.
					Assert.Equal(new Point(0, 2), wheel.GetPosByMousePosition(new Point((int)r, (int)(r * 0.4))));
				}

				// The loop ended with 12 pieces, so the asserts show that these assignments leave
				// both counts unchanged.
				wheel.PieceCount = 0;
				wheel.PieceCount = -3;
				wheel.CircleCount = 0;
				wheel.CircleCount = -3;
				Assert.Equal(12, wheel.PieceCount);
				Assert.Equal(4, wheel.CircleCount);
			}
		}

		[Fact]
		public void SpokesOfSixPiecesLieOnSectorBoundaries()
		{
			using (var form = new MainForm())
			{
				var wheel = Wheel(form);
				wheel.PieceCount = 6;
				using (var bmp = Paint(wheel))
				{
					float r = Math.Min(wheel.Width, wheel.Height) * 0.5f;
					// Boundaries of 6 pieces start at -120 degrees; sector middles lie 30 degrees on.
					for (int k = 0; k < 6; k++)
					{
						// For k = 0 the spoke is expected at -120 degrees and the empty sector
						// middle at -90.
						Assert.True(DarkNear(bmp, r, -120 + 60 * k), $"no spoke at {-120 + 60 * k} degrees");
						Assert.False(DarkNear(bmp, r, -90 + 60 * k), $"spoke at {-90 + 60 * k} degrees");
					}
				}
			}
		}

		// Looks around the point at 0.7 of the radius on the ray at the given angle, between ring 2's
		// captions and its outer circle.
		static bool DarkNear(Bitmap bmp, float r, double degrees)
		{
			double a = degrees * Math.PI / 180.0;
			// Screen y grows downward, so negative angles point above the centre.
			int cx = (int)Math.Round(r + Math.Cos(a) * r * 0.7), cy = (int)Math.Round(r + Math.Sin(a) * r * 0.7);
			for (int x = -1; x <= 1; x++)
				for (int y = -1; y <= 1; y++)
				{
					Color c = bmp.GetPixel(cx + x, cy + y);
					// A pixel whose channels sum to less than 300 counts as dark.
					if (c.R + c.G + c.B < 300) return true;
				}
			return false;
		}

		[Fact]
		public void CaptionChangeOnShownFormRepaintsWheel()
		{
			using (var form = new MainForm())
			{
				// Showing the form and pumping its messages creates the wheel's handle, which
				// invalidation needs.
				form.Show();
				Application.DoEvents();
				var wheel = Wheel(form);
				bool invalidated = false;
				wheel.Invalidated += (s, e) => invalidated = true;
				// Changing one caption element must itself invalidate the wheel.
				wheel.Caption[5] = "five";
				Assert.True(invalidated);
			}
		}
	}
}
