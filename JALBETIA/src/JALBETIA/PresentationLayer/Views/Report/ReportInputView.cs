/*
 * Builds the designer layout, then walks the control tree recursively and indexes each
 * AuReportInputTextBox by its type in the dictionary that reportInputTextBoxs exposes; the ready
 * button closes the form.
 */
using JALBETIA.PresentationLayer.CustomUiElements;
using System;
using System.Windows.Forms;

namespace JALBETIA.PresentationLayer.Views.Report
{
    public partial class ReportInputView : Form
    {
        public ReportInputView()
        {
            InitializeComponent();
            // Must follow InitializeComponent, because the walk only finds boxes already added to
            // a Controls collection.
            initializeControls(this.Controls);
        }






        private void initializeControls(Control.ControlCollection controls)
        {
            foreach (Control control in controls)
            {
                if (control.Controls.Count > 0)
                {
                    initializeControls(control.Controls);
                }

                AuReportInputTextBox auReportInputTextBox = control as AuReportInputTextBox;

                // Only the first box seen for a type is stored; later duplicates are skipped so
                // Add never throws.
                if (auReportInputTextBox != null && !mReportInputTextBoxs.ContainsKey(auReportInputTextBox.type))
                {
                    mReportInputTextBoxs.Add(auReportInputTextBox.type, auReportInputTextBox);
                }
            }
        }






        private void mReadyButton_Click(object sender, EventArgs e)
        {
            Close();
        }
    }
}
