/*
 * Stands in for the hardware listener: constructing it opens the emulator window, and
 * startEmulation installs a device and reports CONTROL_UNIT_FOUND to the inherited event receiver,
 * just as a detected control unit would be reported.
 */
using JALBETIA.HardwareLayer.Bulk;
using JALBETIA.PresentationLayer.Views;
using System.Windows.Forms;

namespace JALBETIA.HardwareLayer
{
    public class EmulatorListener : TorteDexListener
    {
	    private Form mView;

	    public EmulatorListener(IAuEventsReceiver configurator) : base(configurator)
	    {
		    this.showEmulator();
	    }

	    public Form view
	    {
		    get
		    {
			    return this.mView;
		    }
	    }

	    public void showEmulator()
	    {
		    // A closed form is disposed and cannot be shown again, so a new view is created in
		    // that case.
		    if (this.mView == null || this.mView.IsDisposed)
		    {
			    this.mView = new EmulatorDeviceView(this);
		    }
		    this.mView.Show();
		    this.mView.Activate();
	    }

	    public void startEmulation(IAuDevice device)
	    {
		    // The device is set before the event is raised, so it is in place when the receiver
		    // handles the event.
		    this.mDevice = device;
		    this.mHardwareEventReceiver.hardwareListenerEventHappened(AuEvents.HardwareEvents.CONTROL_UNIT_FOUND, this);
	    }
    }
}
