/*
 * Draws concentric rings cut into equal pie sectors, labels each cell with a caption from a flat
 * list, and turns left clicks into cell selections. OnPaint stores the radius that
 * GetPosByMousePosition and GetPieceCenter then read, so hit tests and caption centres follow the
 * size at the last paint. A left press maps the cursor to a (piece, ring) point, highlights that
 * cell and raises SectorClick with its caption. Releasing the button clears the highlight. Changes
 * to the counts, the selection or the captions all repaint.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Diagnostics;
using System.Collections.ObjectModel;

namespace CircleDemo
{
	public class CircleOfFifths : Control
	{
		public delegate void StringEventHandler(object sender, StringEventArgs e);

		/// <summary>
		/// Means no cell is selected; elsewhere X holds the piece index and Y the ring index.
		/// </summary>
		public static readonly Point EmptySelectedPosition = new Point(-1, -1);
		protected int m_pieceCount;
		protected int m_circleCount;
		protected Point m_mouseDownPos;
		const double HalfPI = 90.0 * Math.PI / 180.0;
		const double DoublePI = 360.0 * Math.PI / 180.0;
		private float radius;
		private ObservableCollection<string> m_caption;

		public int PieceCount
		{
			get { return m_pieceCount; }
			set
			{
				// Zero, negative or unchanged values are ignored, so the count stays at least 1
				// for the divisions in painting and hit testing.
				if (value > 0 && m_pieceCount != value)
				{
					m_pieceCount = value;
					Invalidate();
				}
			}
		}

		public int CircleCount
		{
			get { return m_circleCount; }
			set
			{
				if (value > 0 && m_circleCount != value)
				{
					m_circleCount = value;
					Invalidate();
				}
			}
		}

		public Point SelectedPiecePosition
		{
			get { return m_mouseDownPos; }
			protected set
			{
				// Repaints only when the cell changes, so the highlight follows the press and
				// clears on release.
				if (value != m_mouseDownPos)
				{
					m_mouseDownPos = value;
					Invalidate();
				}
			}
		}

		public ObservableCollection<string> Caption
		{
			get => m_caption;
			private set => m_caption = value;
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			if (e.Button == MouseButtons.Left)
			{
				// A miss stores EmptySelectedPosition, which clears any highlight and raises no
				// event.
				SelectedPiecePosition = GetPosByMousePosition(e.Location);
				if (m_mouseDownPos != EmptySelectedPosition) OnSectorClick(GetString(m_mouseDownPos.X, m_mouseDownPos.Y));
			}

		}

		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			if (e.Button == MouseButtons.Left)
			{
				SelectedPiecePosition = EmptySelectedPosition;
			}

		}

		public event StringEventHandler SectorClick;

		protected virtual void OnSectorClick(StringEventArgs e)
		{
			if (SectorClick != null) SectorClick(this, e);
		}

		private void OnSectorClick(string msg)
		{
			OnSectorClick(new StringEventArgs(msg, m_mouseDownPos));
		}

		public CircleOfFifths()
		{
			m_mouseDownPos = EmptySelectedPosition;
			m_circleCount = 1;
			m_pieceCount = 1;
			Caption = new ObservableCollection<string>();
			Caption.CollectionChanged += new System.Collections.Specialized.NotifyCollectionChangedEventHandler(CircleOfFifths_CollectionChanged);
		}

		void CircleOfFifths_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
		{
			Invalidate();
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Graphics g = e.Graphics;
			g.Clear(BackColor);

			// minL sizes rings and spokes with a two-pixel margin, and radius, half the full
			// shorter side, is the centre that spokes and hit tests use.
			int minL = Math.Min(Width, Height) - 2;
			radius = Math.Min(Width, Height) * 0.5f;
			if (minL >= 1)
			{
				// for fill
				float circleWidthMax = (float)minL / m_circleCount;
				float pieceAngle = 360.0f / m_pieceCount;
				float from = -90.0f;
				// GDI+ angles run clockwise from the x axis, so -90 is the top. An even count
				// shifts back half a piece to centre piece 0 on the top: with 12 pieces, piece 0
				// spans -105 to -75.
				if (m_pieceCount % 2 == 0)
				{
					from -= pieceAngle / 2.0f;

				}

				Pen p = new Pen(ForeColor, 1);
				Pen p2 = new Pen(ForeColor, 2);
				Brush b = new SolidBrush(ForeColor);
				Brush backColorB = new SolidBrush(BackColor);
				// Fill
				for (int i = m_circleCount - 1; i > -1; --i)
				{
					// Rings are filled outermost first so each inner pie covers the middle of the
					// larger one. The offset centres every ring on minL/2: with 4 rings and
					// circleWidthMax 100, ring 1 has diameter 200 at offset 100.
					float subW = circleWidthMax * (m_circleCount - i - 1) / 2.0f;
					float x = subW;
					float y = subW;
					float diameter = circleWidthMax * (i + 1);
					for (int j = 0; j < m_pieceCount; ++j)
					{
						Brush fillBrush;
						if (i == m_mouseDownPos.Y && j == m_mouseDownPos.X) fillBrush = b; else fillBrush = backColorB;
						g.FillPie(fillBrush, x, y, diameter, diameter, from + j * pieceAngle, pieceAngle);
					}

				}

				// Draw
				for (int i = 0; i < m_circleCount; ++i)
				{
					float subW = circleWidthMax * (m_circleCount - i - 1) / 2.0f;
					float x = subW;
					float y = subW;
					float diameter = circleWidthMax * (i + 1);

					// Ring 0 becomes a solid disc, and the hit test never selects it because
					// clicks within radius/CircleCount are rejected.
					if (i == 0)
					{
						g.FillEllipse(Brushes.CadetBlue, x, y, diameter, diameter);
						continue;
					}


					if (i % 2 == 0)
						g.DrawEllipse(p2, x, y, diameter, diameter);
					else
						g.DrawEllipse(p, x, y, diameter, diameter);
				}
				for (int i = 0; i < m_circleCount; ++i)
				{
					for (int j = 0; j < m_pieceCount; ++j)
					{
						Brush brush;
						// The selected cell's caption uses BackColor so it stays readable on its
						// ForeColor fill.
						if (i == m_mouseDownPos.Y && j == m_mouseDownPos.X) brush = backColorB; else brush = b;
						DrawCaption(g, j, i, brush);
					}
				}



				{
					float x = radius, y = radius;
					Debug.WriteLine("-*-*-*-*-*-");
					// Runs pieceCount+1 times, so the last spoke repeats the first. The spokes are
					// drawn after the captions and lie on top.
					for (int i = 0; i <= m_pieceCount; i++)
					{
						double angle = ((from + i * pieceAngle) / 180.0 * Math.PI);
						float dx = (float)Math.Cos(angle) * minL / 2;
						float dy = (float)Math.Sin(angle) * minL / 2;
						g.DrawLine(p, x, y, x + dx, y + dy);
					}
					p.Dispose(); p2.Dispose(); b.Dispose(); backColorB.Dispose();

				}
				
			}


		}

		private string GetString(int x, int y)
		{
			// Captions are stored ring by ring: with 12 pieces, piece 3 of ring 2 is index 27. An
			// out-of-range index gives an empty string.
			int n = x + y * m_pieceCount;
			string cap = string.Empty;
			if (!(n >= Caption.Count || n < 0)) {
				cap = Caption[n];
			}
			return cap;
		}

		private void DrawCaption(Graphics g, int x, int y, Brush b)
		{
			String text = GetString(x, y);
			
			SizeF size = g.MeasureString(text, Font);
			PointF p = GetPieceCenter(new Point(x, y));
			p.X -= size.Width * 0.5f;
			p.Y -= size.Height * 0.5f;
			RectangleF rect = new RectangleF(p, size);
			g.DrawString(text, Font, b, rect);
		}


		// p : the Point of mouse pointer
		public Point GetPosByMousePosition(Point p)
		{
			Point localMousePoint = new Point(p.X - (int)radius, p.Y - (int)radius);
			Debug.WriteLine(localMousePoint);
			double mouseR = Math.Sqrt(localMousePoint.X * localMousePoint.X + localMousePoint.Y * localMousePoint.Y);
			// Points outside the outer circle or inside the inner disc hit nothing.
			if (mouseR > radius || mouseR < radius / m_circleCount)
			{
				return EmptySelectedPosition;
			}
			// The ring is the distance in ring widths, truncated: with radius 240, 4 rings and
			// distance 130, 130*4/240 = 2.17 gives ring 2.
			Point pp = new Point(0, (int)(mouseR * m_circleCount / radius));

			// These steps give a clockwise angle from the top in [0, 2π): the lower half gives π -
			// asin and the upper half 2π + asin, wrapped below. So right is π/2, down is π and
			// left is 3π/2.
			double asinAngle = Math.Asin(localMousePoint.X / mouseR);

			double radAngle;
			if (localMousePoint.Y >= 0.0)
				radAngle = 3 * HalfPI + asinAngle;
			else
				radAngle = HalfPI - asinAngle;
			radAngle = 5 * HalfPI - radAngle;
			double pieceR = DoublePI / m_pieceCount;
			if (m_pieceCount % 2 == 0)
			{
				radAngle += 0.5 * pieceR;
			}
			if (radAngle >= DoublePI) radAngle -= DoublePI;



			Debug.WriteLine("{0:g}\t{1:g}", (radAngle / Math.PI * 180.0), p);

			// With 12 pieces, a point straight right gives (π/2 + π/12) / (π/6) = 3.5, which is
			// piece 3, spanning -15° to 15° in OnPaint.
			pp.X = (int)(radAngle / pieceR);
			Debug.WriteLine(pp);
			return pp;
		}

		public PointF GetPieceCenter(Point p)
		{

			// With an even count piece 0 is centred at the top (-pi/2); with an odd count it starts
			// there, as in OnPaint. Pieces advance clockwise in screen coordinates. The centre lies
			// mid-ring at (ring + 0.5) ring widths.
			double radAngle = (p.X + m_pieceCount % 2 * 0.5) * DoublePI / m_pieceCount - HalfPI;
			// This is the mid-ring radius: ring 2 of 4 with radius 240 gives 2.5*60 = 150.
			float subW = (p.Y + 0.5f) * radius / m_circleCount;
			float dx = (float)Math.Cos(radAngle) * subW;
			float dy = (float)Math.Sin(radAngle) * subW;
			return new PointF(dx + radius, dy + radius);
		}


	}
}
