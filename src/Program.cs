/*
 * Starts the application on a single-threaded apartment thread with visual styles and runs
 * MainForm until it closes.
 */
using System;
using System.Windows.Forms;

namespace CircleDemo
{
	static class Program
	{
		/// <summary>
		/// Entry point
		/// </summary>
		[STAThread]
		static void Main(string[] args)
		{
			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(false);
			Application.Run(new MainForm());
		}
	}
}
