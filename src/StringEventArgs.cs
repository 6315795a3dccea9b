/*
 * Carries a caption string and a Point for SectorClick, and CircleOfFifths fills Position with the
 * (piece, ring) cell. Constructors without a position leave it at (0, 0), and the parameterless
 * one leaves Message null.
 */
using System;
using System.Drawing;

namespace CircleDemo
{
	public class StringEventArgs : EventArgs
	{
		private string m_msg;
		private Point m_position;

		#region Properties
		public string Message
		{
			get => m_msg;
			set => m_msg = value;
		}

		public Point Position
		{
			get => m_position;
			set => m_position = value;
		}
		#endregion Properties

		#region Constructors
		public StringEventArgs(string message, Point position)
		{
			Message = message;
			Position = position;
		}

		public StringEventArgs(string message)
		{
			Message = message;
		}

		public StringEventArgs()
		{
		}
		#endregion Constructors
	}
}
