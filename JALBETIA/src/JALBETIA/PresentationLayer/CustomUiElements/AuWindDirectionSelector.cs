/*
 * Maps eight check boxes over a wind rose to the bits of one byte, from north-west at 0x80 down to
 * north at 0x01. The selected property packs the boxes into that number and unpacks a number back
 * into them. getValueAsString turns such a number into a localized, comma-separated list. Every
 * box change is forwarded as valueChanged.
 */
using JALBETIA.Properties;
using JALBETIA.Resources.Languages;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace JALBETIA.PresentationLayer.CustomUiElements
{
	/// <summary>
	/// Provides a 8 bit parameter for a wind direction options.
	/// </summary>
	public partial class AuWindDirectionSelector : UserControl
	{
		public event EventHandler valueChanged;

		/// <summary>
		/// Value of the selected wind direction
		/// </summary>
		public int selected
		{
			get
			{
				// Example: north and east checked gives 0x01 + 0x04 = 5.
				int value = 0;
				if (mNorthWest.Checked)
					value += 0x80;
				if (mWest.Checked)
					value += 0x40;
				if (mSouthWest.Checked)
					value += 0x20;
				if (mSouth.Checked)
					value += 0x10;
				if (mSouthEast.Checked)
					value += 0x08;
				if (mEast.Checked)
					value += 0x04;
				if (mNorthEast.Checked)
					value += 0x02;
				if (mNorth.Checked)
					value += 0x01;
				return value;
			}
			set
			{
				// Only the low eight bits are read. Each box whose state changes raises
				// CheckedChanged, so one assignment can raise valueChanged up to eight times.
				mNorthWest.Checked = (value & 0x80) == 0x80;
				mWest.Checked = (value & 0x40) == 0x40;
				mSouthWest.Checked = (value & 0x20) == 0x20;
				mSouth.Checked = (value & 0x10) == 0x10;
				mSouthEast.Checked = (value & 0x08) == 0x08;
				mEast.Checked = (value & 0x04) == 0x04;
				mNorthEast.Checked = (value & 0x02) == 0x02;
				mNorth.Checked = (value & 0x01) == 0x01;
			}
		}

		/// <summary>
		/// Makes the value readable to the user by the application language.
		/// </summary>
		/// <param name="value"></param>
		/// <returns></returns>
		public static string getValueAsString(int value)
		{
			// Names follow bit order from north-west down to north. For example, 0x11 gives the
			// south name, then the north name. A value of 0 gives an empty string.
			List<string> directions = new List<string>();
			string retVal = "";

			if ((value & 0x80) == 0x80)
				directions.Add(strings._NORTH_WEST);
			if ((value & 0x40) == 0x40)
				directions.Add(strings._WEST);
			if ((value & 0x20) == 0x20)
				directions.Add(strings._SOUTH_WEST);
			if ((value & 0x10) == 0x10)
				directions.Add(strings._SOUTH);
			if ((value & 0x08) == 0x08)
				directions.Add(strings._SOUTH_EAST);
			if ((value & 0x04) == 0x04)
				directions.Add(strings._EAST);
			if ((value & 0x02) == 0x02)
				directions.Add(strings._NORTH_EAST);
			if ((value & 0x01) == 0x01)
				directions.Add(strings._NORTH);

			foreach (string direction in directions)
			{
				if (retVal != "")
					retVal += ", ";
				retVal += direction;
			}
			return retVal;
		}

		/// <summary>
		/// All eight boxes share one handler, so any single toggle is reported once through
		/// valueChanged.
		/// </summary>
		public AuWindDirectionSelector()
		{
			InitializeComponent();
			mNorthWest.CheckedChanged += this.eventHandler;
			mWest.CheckedChanged += this.eventHandler;
			mSouthWest.CheckedChanged += this.eventHandler;
			mSouth.CheckedChanged += this.eventHandler;
			mSouthEast.CheckedChanged += this.eventHandler;
			mEast.CheckedChanged += this.eventHandler;
			mNorthEast.CheckedChanged += this.eventHandler;
			mNorth.CheckedChanged += this.eventHandler;
		}

		/// <summary>
		/// Has the same effect as subscribing to valueChanged directly.
		/// </summary>
		public void addMonitoringHandler(EventHandler handler)
		{
			valueChanged += handler;
		}

		public void eventHandler(object sender, EventArgs e)
		{
			// The selector, not the toggled box, is passed as sender, so subscribers read the
			// selected property for the new value.
			valueChanged?.Invoke(this, new EventArgs());
		}
	}
}
