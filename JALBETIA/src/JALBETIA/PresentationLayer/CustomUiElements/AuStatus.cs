/*
 * A progress dialog whose bar range is derived from a dictionary of configurations. One shared
 * instance is created lazily by getInstance, advanced by stepCompleted and released by dispose.
 * Every FormClosing is cancelled, so the window cannot be closed by the user and dispose is the
 * way to remove it.
 */
using JALBETIA.HardwareLayer;
using System.Collections.Generic;
using System.Windows.Forms;

namespace JALBETIA.PresentationLayer.CustomUiElements
{
	public partial class AuStatus : Form
	{
		private static AuStatus mInstance;

		public AuStatus()
		{
			InitializeComponent();
		}

		public AuStatus(Dictionary<byte, Configuration> configurations, int step = 1)
		{
			InitializeComponent();

			mProgressBar.Minimum = 0;
			mProgressBar.Maximum = getProgressBarMaxValue(configurations);
			mProgressBar.Step = step;
		}

		/// <summary>
		/// Use this to correctly dispose this form
		/// </summary>
		public void dispose()
		{
			// Clearing the shared reference lets the next getInstance call with configurations
			// build a fresh form.
			mInstance = null;
			Dispose();
		}

		/// <summary>
		/// Call this method when a step has been completed
		/// </summary>
		/// <param name="step"></param>
		public void stepCompleted(string step)
		{
			mStatusLabel.Text = step + ".";
			// Each call adds Step to Value, and ProgressBar rejects a Value above Maximum, so
			// callers must not report more steps than getProgressBarMaxValue counted.
			mProgressBar.Value = mProgressBar.Value + mProgressBar.Step; //Progess + Step
		}

		/// <summary>
		/// Returns null only when nothing exists yet and no configurations are given; an existing
		/// instance is returned as is, ignoring new configurations.
		/// </summary>
		internal static AuStatus getInstance(Dictionary<byte, Configuration> configurations = null)
		{
			if (configurations == null && mInstance == null)
				return null;
			else
				return mInstance ?? (mInstance = new AuStatus(configurations));
		}

		private int getProgressBarMaxValue(Dictionary<byte, Configuration> configurations)
		{
			// Example: two configurations, each with 3 modules and 1 event group, give 1 + 4 + 4 =
			// 9.
			int retval = configurations.Count - 1; //Number of configurations - action command
			foreach (KeyValuePair<byte, Configuration> kvp in configurations)
			{
				retval += kvp.Value.modules.Count;
				retval += kvp.Value.eventGroups.Count;
			}
			return retval;
		}

		private void onCloseButtonClicked(object sender, FormClosingEventArgs e)
		{
			e.Cancel = true;
		}
	}
}
