using JALBETIA.PresentationLayer.Gui;
using System;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Xunit;

namespace JALBETIA.Tests
{
    [Collection("ui")]
    public class StartTests
    {
        [Fact]
        public void MainOpensTheMainWindowWithNoLicence()
        {
            Exception failure = null;
            bool opened = false;
            // The 64 MB stack size is passed to the thread constructor. Program.Main runs on this
            // thread rather than on the test runner's thread, so its message loop never touches
            // the runner's thread.
            var thread = new Thread(() =>
            {
                try
                {
                    // The timer is created on this thread before Main starts, so its ticks fire
                    // inside Main's message loop. Every 500 ms it looks for the main window.
                    var timer = new System.Windows.Forms.Timer { Interval = 500 };
                    timer.Tick += (s, e) =>
                    {
                        Form main = Application.OpenForms.OfType<ConfigurationView>().FirstOrDefault();
                        if (main != null && main.Visible)
                        {
                            timer.Stop();
                            opened = true;
                            Assert.Equal(ProductRegistration.LicenseLevel.View, ProductRegistration.SerialCode.getLicenseLevel());
                            Application.Exit();
                        }
                    };
                    timer.Start();
                    Program.Main(new string[0]);
                }
                catch (Exception e) { failure = e; }
            }, 64 * 1024 * 1024);
            // WinForms needs a single-threaded apartment, and the state must be set before Start.
            thread.SetApartmentState(ApartmentState.STA);
            thread.Start();
            // If the window never opens or never closes, Join returns false after 60 s and the
            // test fails.
            Assert.True(thread.Join(60000), "main window did not close");
            Assert.Null(failure);
            Assert.True(opened);
        }
    }
}
