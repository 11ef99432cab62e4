/*
 * Compares the installed versions of three components (main application, updater, firmware pack)
 * with a version list fetched from a URL, and can download and launch the updater. The constructor
 * reads the list into a DataSet. It fills CompThatNeddUpdate with the download URL of each
 * component that is older or cannot be checked. The update button walks that list through
 * DownloadFile. DownloadFile blocks until the shared done flag is set by the completion handler or
 * the cancel button, with cancelled deciding whether to go on. After all downloads it installs
 * Updater.dat as Updater.exe, starts it (elevated if needed) and tells the receiver a restart is
 * due.
 */
using JALBETIA.PresentationLayer.CustomUiElements;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Windows.Forms;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Management;
using System.Xml;
using System.IO;
using System.Net;
using System.Threading;
using Microsoft.Win32;
using System.Net.Cache;
using JALBETIA.Updates;
using JALBETIA.Resources.Languages;

namespace JALBETIA.PresentationLayer.Gui
{
    public class CheckDownloadableUpdates : System.Windows.Forms.Form
    {
        #region externals
        /// <summary>
        /// BCM_SETSHIELD works out to 0x1600 + 0x000C = 0x160C, the Win32 button message that
        /// toggles the UAC shield icon.
        /// </summary>
        internal const int BCM_FIRST = 0x1600; //Normal button
        internal const int BCM_SETSHIELD = (BCM_FIRST + 0x000C); //Elevated button

        /// <summary>
        /// Raw user32 SendMessage; here it is called only by AddShieldToButton, with both
        /// parameters passed as unsigned ints.
        /// </summary>
        [DllImport("user32")]
        public static extern uint SendMessage(
                            IntPtr hWnd,        // handle to destination window 
                            uint Msg,        // message 
                            uint wParam,        // first message parameter 
                            uint lParam        // second message parameter
);
        #endregion
        #region PublicVariables

        #endregion

        #region PrivateVariables
        /// <summary>
        /// Static, so every instance shares it, and each constructor run replaces it with a newly
        /// fetched inventory.
        /// </summary>
        private static DataSet dsInventory = null;
        private System.ComponentModel.IContainer components;
        private AuButton b_ok;
        private Label l_instSoft;
        private CustomUIElements.AuGroupBox gb_komponentenstatus;
        private Label l_AktVer;
        private Label label3;
        private Label l_cnc1;
        private Label label5;
        private Label l_cnc2;
        private AuButton b_update;
        private CustomUIElements.AuGroupBox gb_fortschritt;
        private ProgressBar progressBar1;
        private Label l_progGes;
        private ProgressBar progressBar2;
        private Label l_progThis;
        private ProgressBar back;
        /// <summary>
        /// done and cancelled are written by the download event handlers and the cancel button, and
        /// read by the waiting loop in DownloadFile and by button1_Click_1.
        /// </summary>
        private bool done = false;
        private bool cancelled = false;
        /// <summary>
        /// A new downloader is created for each file, so button2_Click cancels only the download
        /// currently running.
        /// </summary>
        private FileDownloader downloader;
        /// <summary>
        /// Download URLs of outdated components, filled only in the constructor; if it stays empty
        /// the update button is disabled.
        /// </summary>
        private List<String> CompThatNeddUpdate = new List<string>();
        private AuButton b_downabrbr;
        private Label l_cnc3;
        private Label label6;
        private string s_TheApp = strings._THIS_APPLICATION;

        private IAuEventsReceiver mReceiver;

        #endregion


        #region PropertiesInternal

        #endregion

        #region PropertiesPrivate
        #endregion

        #region ConstructorPrivate
        #endregion
        #region ConstructorInternal

        internal CheckDownloadableUpdates(string url, IAuEventsReceiver receiver)
        {
            InitializeComponent();
            // Reading b.Handle inside AddShieldToButton needs the button to exist, so this has to
            // follow InitializeComponent.
            AddShieldToButton(b_update);
            mReceiver = receiver;

            string assemblyVersion;
            assemblyVersion = System.Windows.Forms.Application.ProductVersion.ToString();

            label3.Text = s_TheApp + assemblyVersion.Substring(0, assemblyVersion.Length - 2);
            // The updater's version is read from the file's assembly metadata; if the file is
            // missing or unreadable the label shows NA.
            try
            { label5.Text = strings._UPDATER + AssemblyName.GetAssemblyName(ProductRegistration.SerialCode.GetMyAppDataFolder() + @"\RWAKonfig\Updater.exe").Version.ToString(); }
            catch
            { label5.Text = "Updater: NA"; }
            try
            {
                label6.Text = "Firmwarepack " + Assembly.GetAssembly(typeof(JALBETIAFirmware.Resourcen)).GetName().Version.ToString();
            }
            catch { label6.Text = "Firmwarepack: NA"; }
            try
            {
                Stream str;
                // The ticks value makes every request URL unique, and BypassCache skips the local
                // cache, so a stale version list is not served.
                str = new WebClient() { CachePolicy = new RequestCachePolicy(RequestCacheLevel.BypassCache) }.OpenRead(new Uri(url + "?FudgeCache=" + DateTime.Now.Ticks.ToString()));

                dsInventory = new DataSet("Program");

                // The embedded schema is read first so the DataSet already has the Komponente
                // table and its columns before the downloaded XML fills them.
                StringReader stm = new StringReader(Program.GetResourceTextFile("VersionSchema.xml"));
                dsInventory.ReadXml(stm);
                XmlDataDocument xmldoc = new XmlDataDocument(dsInventory);
                xmldoc.XmlResolver = null;
                // Loading through the XmlDataDocument fills dsInventory, because the document is
                // bound to that DataSet.
                xmldoc.Load(str);
                str.Close();
                #region MainApp
                try
                {
                    // If no row has this ID, drs[0] throws and the catch below leaves l_cnc1
                    // showing its could-not-connect text.
                    DataRow[] drs = dsInventory.Tables["Komponente"].Select("ID = 'MainApp'");
                    string recVersion = (string)drs[0]["Version"];
                    this.l_cnc1.Text = recVersion;
                    if (isSmaler(assemblyVersion.Substring(0, assemblyVersion.Length - 2), recVersion))
                    {
                        CompThatNeddUpdate.Add((string)drs[0]["Url"]);
                    }
                }
                catch
                {
                }
                #endregion

                #region Updater
                try
                {
                    DataRow[] drs = dsInventory.Tables["Komponente"].Select("ID = 'Updater'");
                    string recVersion = (string)drs[0]["Version"];
                    this.l_cnc2.Text = recVersion;
                    try
                    {
                        // If the local Updater.exe cannot be read, the catch below still queues
                        // the download, so a missing updater is fetched as well.
                        if (isSmaler(AssemblyName.GetAssemblyName(ProductRegistration.SerialCode.GetMyAppDataFolder() + @"\RWAKonfig\Updater.exe").Version.ToString(), recVersion))
                        {
                            CompThatNeddUpdate.Add((string)drs[0]["Url"]);
                        }
                    }
                    catch
                    {
                        CompThatNeddUpdate.Add((string)drs[0]["Url"]);
                    }
                }
                catch
                {
                }
                #endregion

                #region EMB8000 Firmwares
                try
                {
                    DataRow[] drs = dsInventory.Tables["Komponente"].Select("ID = 'EMB8000 Firmwaren'");
                    string recVersion = (string)drs[0]["Version"];
                    this.l_cnc3.Text = recVersion;
                    try
                    {
                        // Same rule as for the updater: if the firmware assembly's version cannot
                        // be read, its package is queued anyway.
                        if (isSmaler(Assembly.GetAssembly(typeof(JALBETIAFirmware.Resourcen)).GetName().Version.ToString(), recVersion))
                        {
                            CompThatNeddUpdate.Add((string)drs[0]["Url"]);
                        }
                    }
                    catch
                    {
                        CompThatNeddUpdate.Add((string)drs[0]["Url"]);
                    }
                }
                catch
                {
                }
                #endregion


            }
            catch
            {
            }
            // Any failure in fetching or parsing leaves the list empty, which lands here and
            // disables the update button.
            if (CompThatNeddUpdate.Count == 0)
            {
                b_update.Enabled = false;
            }
        }
        #endregion

        #region Internal Methods/Functions and external helpers
   
        /// <summary>
        /// Takes the text between the first pair of quotes in the htmlfile open command. For
        /// example, "\"C:\\b\\x.exe\" -- \"%1\"" gives C:\b\x.exe. A missing key or an unquoted
        /// value makes this throw.
        /// </summary>
        public static string GetDefaultBrowserPath()
        {
            string key = @"htmlfile\shell\open\command";
            return ((string)Registry.ClassesRoot.OpenSubKey(key, false).GetValue(null, null)).Split('"')[1];
        }

      

        /// <summary>
        /// Returns true when one is lower than two, comparing the dot-separated parts as integers
        /// from left to right. "1.4.2" vs "1.4.10" gives true (2 &lt; 10), and equal strings give
        /// false. Different part counts always give true ("1.4" vs "1.4.0"). Non-numeric parts
        /// throw FormatException, which the constructor's catch blocks absorb.
        /// </summary>
        public static bool isSmaler(string one, string two)
        {
            char[] delimiterChars = { '.' };


            string[] elementsOne = one.Split(delimiterChars, System.StringSplitOptions.RemoveEmptyEntries);
            string[] elementsTwo = two.Split(delimiterChars, System.StringSplitOptions.RemoveEmptyEntries);
            if (elementsOne.Length != elementsTwo.Length)
            {
                return true;
            }
            for (int i = 0; i < elementsOne.Length; i++)
            {
                if (Int32.Parse(elementsOne[i]) < Int32.Parse(elementsTwo[i]))
                {
                    return true;
                }
                else if (Int32.Parse(elementsOne[i]) > Int32.Parse(elementsTwo[i]))
                {
                    return false;
                }
            }
            return false;
        }
        /// <summary>
        /// Same comparison as isSmaler, except that fully equal versions return true.
        /// </summary>
        public static bool isSmalerOrEqual(string one, string two)
        {
            char[] delimiterChars = { '.' };


            string[] elementsOne = one.Split(delimiterChars, System.StringSplitOptions.RemoveEmptyEntries);
            string[] elementsTwo = two.Split(delimiterChars, System.StringSplitOptions.RemoveEmptyEntries);
            if (elementsOne.Length != elementsTwo.Length)
            {
                return true;
            }
            for (int i = 0; i < elementsOne.Length; i++)
            {
                if (Int32.Parse(elementsOne[i]) < Int32.Parse(elementsTwo[i]))
                {
                    return true;
                }
                else if (Int32.Parse(elementsOne[i]) > Int32.Parse(elementsTwo[i]))
                {
                    return false;
                }
            }
            return true;
        }

        internal static void AddShieldToButton(Button b)
        {
            // A nonzero lParam turns the shield on; zero would remove it.
            SendMessage(b.Handle, BCM_SETSHIELD, 0, 0xFFFFFFFF);
        }

        /// <summary>
        /// Determine if the current application is running under Vista or newer operating system.
        /// </summary>
        /// <returns></returns>
        internal static bool IsVistaOrHigher()
        {
            OperatingSystem os = Environment.OSVersion;
            return (os.Version.Major > 5); // Vista -> 6, XP -> 5, 2000 -> 5, ...
        }

        /// <summary>
        /// Determine if the current application is elevated from an administrator access.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="Win32Exception">Unable to read security informations from the operating system.</exception>
        internal bool IsProcessElevated()
        {
            Boolean isElevated = false;
            SafeTokenHandle hToken = null;
            Int32 cbTokenIL = 0;
            IntPtr pElevationResult = IntPtr.Zero;

            try
            {
                // Open the access token of the current process with TOKEN_QUERY.
                if (!NativeMethod.OpenProcessToken(Process.GetCurrentProcess().Handle, (UInt32)TOKENRIGHTS.TOKEN_QUERY, out hToken))
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }

                // Allocate a buffer for the elevation information.
                cbTokenIL = Marshal.SizeOf(typeof(TOKEN_ELEVATION));
                pElevationResult = Marshal.AllocHGlobal(cbTokenIL);
                if (pElevationResult == IntPtr.Zero)
                {
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }

                // Retrieve token elevation information.
                if (!NativeMethod.GetTokenInformation(hToken, TOKEN_INFORMATION_CLASS.TokenElevation, pElevationResult, cbTokenIL, out cbTokenIL))
                {
                    // When the process is run on operating systems prior to Windows Vista, GetTokenInformation returns FALSE with the ERROR_INVALID_PARAMETER error code 
                    // because TokenElevation is not supported on those operating systems.
                    throw new Win32Exception(Marshal.GetLastWin32Error());
                }

                // Marshal the TOKEN_ELEVATION struct from native to .NET object.
                TOKEN_ELEVATION elevationResult = (TOKEN_ELEVATION)Marshal.PtrToStructure(pElevationResult, typeof(TOKEN_ELEVATION));

                // TOKEN_ELEVATION.TokenIsElevated is a non-zero value if the token has elevated privileges; otherwise, a zero value.
                isElevated = (elevationResult.TokenIsElevated != 0);
            }
            finally
            {
                // The finally block frees the token handle and the unmanaged buffer even when one
                // of the calls above threw.
                if (hToken != null)
                {
                    hToken.Close();
                    hToken = null;
                }
                if (pElevationResult != IntPtr.Zero)
                {
                    Marshal.FreeHGlobal(pElevationResult);
                    pElevationResult = IntPtr.Zero;
                    cbTokenIL = 0;
                }
            }

            return isElevated;
        }
        #endregion

        #region PrivateMethods
        /// <summary>
        /// OK button: closes the form without updating.
        /// </summary>
        private void button1_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Update button: downloads each queued URL in order, then installs and starts the updater.
        /// </summary>
        private void button1_Click_1(object sender, EventArgs e)
        {
            this.gb_fortschritt.Enabled = true;
            this.b_downabrbr.Visible = true;
            cancelled = false;
            progressBar1.Value = 0;
            // The bar is set to the count of finished files before each download starts; with 3
            // URLs it shows 0, 1, 2.
            progressBar1.Maximum = CompThatNeddUpdate.Count;
            int i = 0;
            #region UpdatePreperaion
            foreach (String Compurl in CompThatNeddUpdate)
            {
                progressBar1.Value = i;
                // Repaints the bar before DownloadFile starts its blocking wait.
                System.Windows.Forms.Application.DoEvents();
                DownloadFile(Compurl, progressBar2);
                // cancelled is set both by the cancel button and by a failed or cancelled
                // download, so one failure stops the remaining files and the launch.
                if (cancelled)
                {
                    break;
                }
                i++;
            }
            if (cancelled)
            {
                this.gb_fortschritt.Enabled = false;
                this.b_downabrbr.Visible = false;
                return;
            }
            ProcessStartInfo startInfo = new ProcessStartInfo();
            startInfo.UseShellExecute = true;
            startInfo.WorkingDirectory = System.IO.Path.Combine(ProductRegistration.SerialCode.GetMyAppDataFolder(), "RWAKonfig") + System.IO.Path.DirectorySeparatorChar;
            startInfo.FileName = startInfo.WorkingDirectory + "\\Updater.exe";
            // The quoted install directory of the assembly that contains Configurator is passed as
            // the argument, so spaces in the path survive.
            startInfo.Arguments = "\"" + System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetAssembly(typeof(JALBETIA.Configurator)).Location) + "\"";

            // DownloadFile saves each file under its URL's file name in this folder. If an
            // Updater.dat arrived, it replaces Updater.exe, which is deleted first because
            // File.Move fails when the target exists.
            if (System.IO.File.Exists(startInfo.WorkingDirectory + "\\Updater.dat"))
            {
                if (System.IO.File.Exists(startInfo.FileName))
                {
                    System.IO.File.Delete(startInfo.FileName);
                }
                System.IO.File.Move(startInfo.WorkingDirectory + "\\Updater.dat", startInfo.FileName);
            }
            // With UseShellExecute, the runas verb asks Windows for elevation. IsProcessElevated
            // is only reached on Vista or later, where the elevation query is supported.
            if (IsVistaOrHigher() && !IsProcessElevated())
            {
                startInfo.Verb = "runas";
            }
            try
            {
                Process.Start(startInfo);
            }
            catch (System.ComponentModel.Win32Exception)
            {
                this.gb_fortschritt.Enabled = false;
                this.b_downabrbr.Visible = false;
                return;
            }
            this.gb_fortschritt.Visible = false;
            this.b_downabrbr.Visible = false;
            // Signalled only after the updater process started.
            mReceiver.uiEventHappened (AuEvents.UiEvents.UPDATE_DEMANDS_RESTART, this);


            #endregion UpdatePreperation
        }



        /// <summary>
        /// Sets done as well as cancelled, so the wait loop in DownloadFile ends even if no
        /// completion event follows.
        /// </summary>
        private void button2_Click(object sender, EventArgs e)
        {
            cancelled = true;
            done = true;
            downloader.DownloadAsyncCancel();
        }

        private void downloader_DownloadCompleted(object sender, FileDownloadCompletedEventArgs e)
        {
            // The OR keeps a cancel already set by button2_Click from being cleared by a later
            // completion event.
            cancelled |= e.Canceled || e.Error != null;
            done = true;
        }

        private void downloader_DownloadProgressChanged(object sender, FileDownloadProgressChangedEventArgs e)
        {
            // back is null until the first DownloadFile call assigns the progress bar.
            if (back != null)
            {
                back.Value = e.ProgressPercentage;
            }
        }

        private void downloader_DownloadStatusChanged(object sender, FileDownloadStatusChangedEventArgs e)
        {
        }

        /// <summary>
        /// Blocks the caller until done is set, while still pumping window messages, so the form
        /// stays usable and the cancel button still works.
        /// </summary>
        private void DownloadFile(string url, ProgressBar progresbar)
        {
            back = progresbar;
            done = false;
            downloader = new FileDownloader();
            downloader.DownloadCompleted += downloader_DownloadCompleted;
            downloader.DownloadProgressChanged += downloader_DownloadProgressChanged;
            downloader.DownloadStatusChanged += downloader_DownloadStatusChanged;
            // The destination file name is the last segment of the URL, e.g. ".../Updater.dat" is
            // saved as Updater.dat in the RWAKonfig folder.
            downloader.DownloadAsync(new Uri(url + "?FudgeCache=" + DateTime.Now.ToString()), ProductRegistration.SerialCode.GetMyAppDataFolder() + "\\RWAKonfig//" + System.IO.Path.GetFileName(url));
            // just to wait here until the download finishes/fails/cancelled
            while (!done)
            {
                // The sleep keeps the wait from spinning the CPU; DoEvents lets the cancel click
                // and progress updates run on the UI thread.
                Thread.Sleep(50);
                System.Windows.Forms.Application.DoEvents();
            }
        }
        #endregion
        #region eventHandler
        #region EventHandler_protected
        #endregion
        #region EventHandler_private

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The progress group starts disabled and the cancel button hidden until an update begins.
        /// The l_cnc labels start with the could-not-connect text, which the constructor replaces
        /// with the fetched versions.
        /// </summary>
        private void InitializeComponent()
        {
            this.gb_fortschritt = new CustomUIElements.AuGroupBox();
            this.b_downabrbr = new AuButton();
            this.progressBar2 = new System.Windows.Forms.ProgressBar();
            this.l_progThis = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.l_progGes = new System.Windows.Forms.Label();
            this.gb_komponentenstatus = new CustomUIElements.AuGroupBox();
            this.b_update = new AuButton();
            this.l_cnc3 = new System.Windows.Forms.Label();
            this.b_ok = new AuButton();
            this.label6 = new System.Windows.Forms.Label();
            this.l_cnc2 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.l_cnc1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.l_AktVer = new System.Windows.Forms.Label();
            this.l_instSoft = new System.Windows.Forms.Label();

            this.gb_fortschritt.SuspendLayout();
            this.gb_komponentenstatus.SuspendLayout();

            this.SuspendLayout();
            // 
            // gb_fortschritt
            // 
            this.gb_fortschritt.BackColor = System.Drawing.Color.Transparent;
            this.gb_fortschritt.Controls.Add(this.b_downabrbr);
            this.gb_fortschritt.Controls.Add(this.progressBar2);
            this.gb_fortschritt.Controls.Add(this.l_progThis);
            this.gb_fortschritt.Controls.Add(this.progressBar1);
            this.gb_fortschritt.Controls.Add(this.l_progGes);
            this.gb_fortschritt.Enabled = false;
            this.gb_fortschritt.Location = new System.Drawing.Point(20, 340);
            this.gb_fortschritt.Name = "_DOWNLOAD_PROGRESS";
            this.gb_fortschritt.Size = new System.Drawing.Size(400, 185);
            this.gb_fortschritt.TabIndex = 30;
            this.gb_fortschritt.TabStop = false;
            this.gb_fortschritt.Text = strings._DOWNLOAD_PROGRESS;
            // 
            // b_downabrbr
            // 
            this.b_downabrbr.BackColor = System.Drawing.Color.FromArgb(7, 105, 179);
            this.b_downabrbr.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.b_downabrbr.ForeColor = System.Drawing.Color.White;
            this.b_downabrbr.Location = new System.Drawing.Point(20, 121);
            this.b_downabrbr.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.b_downabrbr.Name = "_CANCEL_DOWNLOAD";
            this.b_downabrbr.Size = new System.Drawing.Size(360, 48);
            this.b_downabrbr.TabIndex = 4;
            this.b_downabrbr.Text = strings._CANCEL_DOWNLOAD;
            this.b_downabrbr.UseVisualStyleBackColor = false;
            this.b_downabrbr.Visible = false;
            this.b_downabrbr.Click += new System.EventHandler(this.button2_Click);
            // 
            // progressBar2
            // 
            this.progressBar2.BackColor = System.Drawing.Color.FromArgb(157, 196, 225);
            this.progressBar2.ForeColor = System.Drawing.Color.FromArgb(7, 105, 179);
            this.progressBar2.Location = new System.Drawing.Point(125, 79);
            this.progressBar2.Name = "progressBar2";
            this.progressBar2.Size = new System.Drawing.Size(246, 23);
            this.progressBar2.TabIndex = 3;
            // 
            // l_progThis
            // 
            this.l_progThis.AutoSize = true;
            this.l_progThis.Location = new System.Drawing.Point(19, 84);
            this.l_progThis.Name = "_PROGRESS";
            this.l_progThis.Size = new System.Drawing.Size(56, 13);
            this.l_progThis.TabIndex = 2;
            this.l_progThis.Text = strings._PROGRESS;
            // 
            // progressBar1
            // 
            this.progressBar1.BackColor = System.Drawing.Color.FromArgb(157, 196, 225);
            this.progressBar1.ForeColor = System.Drawing.Color.FromArgb(7, 105, 179);
            this.progressBar1.Location = new System.Drawing.Point(125, 50);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(246, 23);
            this.progressBar1.TabIndex = 1;
            // 
            // l_progGes
            // 
            this.l_progGes.AutoSize = true;
            this.l_progGes.Location = new System.Drawing.Point(18, 55);
            this.l_progGes.Name = "_TOTAL_PROGRESS";
            this.l_progGes.Size = new System.Drawing.Size(93, 13);
            this.l_progGes.TabIndex = 0;
            this.l_progGes.Text = strings._TOTAL_PROGRESS;
            // 
            // gb_komponentenstatus
            // 
            this.gb_komponentenstatus.BackColor = System.Drawing.Color.Transparent;
            this.gb_komponentenstatus.Controls.Add(this.b_update);
            this.gb_komponentenstatus.Controls.Add(this.l_cnc3);
            this.gb_komponentenstatus.Controls.Add(this.b_ok);
            this.gb_komponentenstatus.Controls.Add(this.label6);
            this.gb_komponentenstatus.Controls.Add(this.l_cnc2);
            this.gb_komponentenstatus.Controls.Add(this.label5);
            this.gb_komponentenstatus.Controls.Add(this.l_cnc1);
            this.gb_komponentenstatus.Controls.Add(this.label3);
            this.gb_komponentenstatus.Controls.Add(this.l_AktVer);
            this.gb_komponentenstatus.Controls.Add(this.l_instSoft);
            this.gb_komponentenstatus.Location = new System.Drawing.Point(20, 20);
            this.gb_komponentenstatus.Name = "auGroupBox1";
            this.gb_komponentenstatus.Size = new System.Drawing.Size(400, 300);
            this.gb_komponentenstatus.TabIndex = 33;
            this.gb_komponentenstatus.TabStop = false;
            // 
            // b_update
            // 
            this.b_update.BackColor = System.Drawing.Color.FromArgb(7, 105, 179);
            this.b_update.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.b_update.ForeColor = System.Drawing.Color.White;
            this.b_update.Location = new System.Drawing.Point(20, 224);
            this.b_update.Margin = new System.Windows.Forms.Padding(3, 2, 3, 2);
            this.b_update.Name = "_UPDATE";
            this.b_update.Size = new System.Drawing.Size(170, 48);
            this.b_update.TabIndex = 0;
            this.b_update.Text = strings._UPDATE;
            this.b_update.UseVisualStyleBackColor = false;
            this.b_update.Click += new System.EventHandler(this.button1_Click_1);
            // 
            // l_cnc3
            // 
            this.l_cnc3.AutoSize = true;
            this.l_cnc3.Location = new System.Drawing.Point(214, 170);
            this.l_cnc3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.l_cnc3.Name = "_COULD_NOT_CONNNECT_TO_SERVER";
            this.l_cnc3.Size = new System.Drawing.Size(137, 13);
            this.l_cnc3.TabIndex = 32;
            this.l_cnc3.Text = strings._COULD_NOT_CONNNECT_TO_SERVER;
            // 
            // b_ok
            // 
            this.b_ok.BackColor = System.Drawing.Color.FromArgb(7, 105, 179);
            this.b_ok.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.b_ok.ForeColor = System.Drawing.Color.White;
            this.b_ok.Location = new System.Drawing.Point(210, 224);
            this.b_ok.Margin = new System.Windows.Forms.Padding(2);
            this.b_ok.Name = "_OK";
            this.b_ok.Size = new System.Drawing.Size(170, 48);
            this.b_ok.TabIndex = 29;
            this.b_ok.Text = strings._OK;
            this.b_ok.UseVisualStyleBackColor = false;
            this.b_ok.Click += new System.EventHandler(this.button1_Click);
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(26, 170);
            this.label6.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(35, 13);
            this.label6.TabIndex = 31;
            this.label6.Text = "label6";
            // 
            // l_cnc2
            // 
            this.l_cnc2.AutoSize = true;
            this.l_cnc2.Location = new System.Drawing.Point(214, 137);
            this.l_cnc2.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.l_cnc2.Name = "_COULD_NOT_CONNNECT_TO_SERVER";
            this.l_cnc2.Size = new System.Drawing.Size(137, 13);
            this.l_cnc2.TabIndex = 6;
            this.l_cnc2.Text = strings._COULD_NOT_CONNNECT_TO_SERVER;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(26, 137);
            this.label5.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(35, 13);
            this.label5.TabIndex = 5;
            this.label5.Text = "label5";
            // 
            // l_cnc1
            // 
            this.l_cnc1.AutoSize = true;
            this.l_cnc1.Location = new System.Drawing.Point(214, 104);
            this.l_cnc1.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.l_cnc1.Name = "_COULD_NOT_CONNNECT_TO_SERVER";
            this.l_cnc1.Size = new System.Drawing.Size(137, 13);
            this.l_cnc1.TabIndex = 4;
            this.l_cnc1.Text = strings._COULD_NOT_CONNNECT_TO_SERVER;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(26, 104);
            this.label3.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(35, 13);
            this.label3.TabIndex = 3;
            this.label3.Text = "label3";
            // 
            // l_AktVer
            // 
            this.l_AktVer.AutoSize = true;
            this.l_AktVer.Location = new System.Drawing.Point(214, 59);
            this.l_AktVer.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.l_AktVer.Name = "_CURRENT_VERISON";
            this.l_AktVer.Size = new System.Drawing.Size(83, 13);
            this.l_AktVer.TabIndex = 2;
            this.l_AktVer.Text = strings._CURRENT_VERISON;
            // 
            // l_instSoft
            // 
            this.l_instSoft.AutoSize = true;
            this.l_instSoft.Location = new System.Drawing.Point(26, 59);
            this.l_instSoft.Margin = new System.Windows.Forms.Padding(2, 0, 2, 0);
            this.l_instSoft.Name = "_INSTALLED_SOFTWARE";
            this.l_instSoft.Size = new System.Drawing.Size(99, 13);
            this.l_instSoft.TabIndex = 1;
            this.l_instSoft.Text = strings._INSTALLED_SOFTWARE;
            // 
            // CheckDownloadableUpdates
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.FromArgb(157, 196, 225);
            this.ClientSize = new System.Drawing.Size(444, 551);
            this.Controls.Add(this.gb_fortschritt);
            this.Controls.Add(this.gb_komponentenstatus);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Margin = new System.Windows.Forms.Padding(2);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "_CHECK_FOR_UPDATES";
            this.Text = strings._CHECK_FOR_UPDATES;
            this.gb_fortschritt.ResumeLayout(false);
            this.gb_fortschritt.PerformLayout();
            this.gb_komponentenstatus.ResumeLayout(false);
            this.gb_komponentenstatus.PerformLayout();

            this.ResumeLayout(false);
        }

        #endregion
        #endregion
    }
}
