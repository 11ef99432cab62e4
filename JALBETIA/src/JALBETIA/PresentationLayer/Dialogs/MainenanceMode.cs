/*
 * Shows a connected device's CAN id, its live hardware clock and its stored maintenance date, and
 * lets a licensed user write a new maintenance date or synchronize the clock. The constructor
 * checks the license level first; without a license, both action buttons are disabled and a notice
 * is shown. With a license, it gets a bulk device connection, turns the stored maintenance value
 * into a picker date and starts a background thread that polls the clock every 500 ms. Closing the
 * form stops that loop, and the check icon hides the confirmation shown after each write.
 */
using JALBETIA.HardwareLayer;
using JALBETIA.HardwareLayer.Bulk;
using JALBETIA.PresentationLayer.Gui;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace JALBETIA.PresentationLayer.Dialogs
{
    public partial class MainenanceMode : Form
    {
        private IAuDevice mDevice;
        private Form mform;
        /// <summary>
        /// Read by the polling thread and set false in OnClosing, so the loop ends after its
        /// current pass.
        /// </summary>
        private bool mIsRefresh = true;

        public MainenanceMode()
        {
            InitializeComponent();
            ProductRegistration.LicenseLevel licLevel = ProductRegistration.Registration.CheckLic().getLicLevel();

            if (licLevel > 0)
            {
                mform = this;
                mDevice = BulkDeviceListener.getBulkConnection(null);
                mCanId.Text = "" + (int)mDevice.getCanId();

                long lClockNumber = mDevice.readMaintenanceDate(mDevice.getCanId());
                // The device value is in seconds, and there are 10,000,000 ticks per second, so
                // 86400 becomes one day after the 2009 reference.
                lClockNumber = lClockNumber * 10000000;

                DateTime lRefDateTime = new DateTime(2009, 1, 1, 0, 0, 0);
                DateTime lDateTime = new DateTime(lRefDateTime.Ticks + lClockNumber);
                dateTimePicker1.Value = lDateTime;
                // Years past 2120 are treated as no date set: the picker gets a date one year
                // ahead and a blank custom format.
                if (lDateTime.Year > 2120)
                {
                    dateTimePicker1.Value = DateTime.Now.AddYears(1);
                    dateTimePicker1.CustomFormat = "    ";
                }

                new System.Threading.Thread(delegate ()
                {
                    while (mIsRefresh)
                    {
                        // This clock value is added to the 2009 reference as raw ticks, with no
                        // scaling by seconds.
                        long lClockNumber1 = mDevice.readHardwareClock(mDevice.getCanId());
                        DateTime lRefDateTime1 = new DateTime(2009, 1, 1, 0, 0, 0);
                        DateTime lDateTime1 = new DateTime(lRefDateTime1.Ticks + lClockNumber1);

                        // Adds one hour when the local time zone is in daylight saving time at
                        // that instant.
                        if (TimeZone.CurrentTimeZone.IsDaylightSavingTime(lDateTime1))
                        {
                            lDateTime1 = lDateTime1.AddHours(1);
                        }

                        try
                        {
                            // Invoke runs the label updates on the UI thread. Exceptions, such as
                            // those thrown once the form is disposed, are swallowed so the loop
                            // keeps going.
                            mform.Invoke((MethodInvoker)delegate
                            {
                                // Running on the UI thread
                                _DATETIME_DATE.Text = lDateTime1.ToLongDateString();
                                _DATETIME_TIME.Text = lDateTime1.ToLongTimeString();
                            });

                        }
                        catch (Exception)
                        {

                        }

                        System.Threading.Thread.Sleep(500);
                    }
                }).Start();
            }
            else

            {
                // mDevice stays null here, and disabling both buttons keeps the save and
                // synchronize handlers, which use it, from being clicked.
                button1.Enabled = false;
                button2.Enabled = false;
                _INFORMATION.Visible = true;
                _INFORMATION.Text = "#NO_LICENSE";
            }
        }

        protected override void OnClosing(
            CancelEventArgs
            e)
        {
            mIsRefresh = false;
            base.OnClosing(e);
        }

        private void onCheckButtonClicked(object sender, EventArgs e)
        {
            _INFORMATION.Visible = false;
            mCheckButton.Visible = false;
        }

        private void onSaveClicked(object sender, EventArgs e)
        {
            DateTime lZeroTime = new DateTime(2009, 1, 1, 0, 0, 0);
            DateTime lOutTime = dateTimePicker1.Value;
            lOutTime.Subtract(new TimeSpan(0, dateTimePicker1.Value.Hour, dateTimePicker1.Value.Minute, dateTimePicker1.Value.Second, dateTimePicker1.Value.Millisecond));
            lOutTime = dateTimePicker1.Value;
            // This reverses the constructor's conversion: the picker value minus the 2009
            // reference, in ticks, divided down to whole seconds. Integer division drops any
            // fraction.
            DateTime lDateTime = new DateTime(lOutTime.Ticks - lZeroTime.Ticks);
            long lSeconds = lDateTime.Ticks;
            lSeconds = lSeconds / 10000000;
            mDevice.writeMaintenanceDate(mDevice.getCanId(), lSeconds);
            mCheckButton.Visible = true;
            _INFORMATION.Visible = true;
            _INFORMATION.Text = "#MAINTENANCE_SET";
        }

        private void onSynchronizedClick(object sender, EventArgs e)
        {
            // Sends the configurator's current date-time to the device, then shows the
            // confirmation that the check icon dismisses.
            mDevice.writeHardwareClock(Configurator.getCurrentDateTime(true));
            mCheckButton.Visible = true;
            _INFORMATION.Visible = true;
            _INFORMATION.Text = "#CLOCK_SYNCHRONZIED";
        }
    }
}
