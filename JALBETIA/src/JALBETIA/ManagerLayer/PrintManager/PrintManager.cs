/*
 * Builds a PDF report of the module configurations and event groups with PdfSharp and returns it
 * to the caller. getConfigurationReport adds the pages in a fixed order: a cover sheet filled from
 * a report input window, a construction page listing the modules, one page per module with its
 * values, then one section per event group type. It then stamps a footer with page numbers on
 * every page, once the final page count is known. While a section is written, a vertical position
 * and its XGraphics are passed by ref through the helpers. increaseY moves that position down and,
 * past 800, appends a new page and swaps the graphics, so callers must keep using the updated gfx.
 * getValue turns stored configuration values into display text with units or translated labels.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using JALBETIA.HardwareLayer;
using JALBETIA.ManagerLayer.Controllers.EventGroups;
using JALBETIA.ManagerLayer.Models.EventGroups;
using JALBETIA.ManagerLayer.Models.Modules;
using JALBETIA.PresentationLayer.CustomUiElements;
using JALBETIA.PresentationLayer.Views.Report;
using JALBETIA.Resources.Languages;
using MySql.Data.MySqlClient;
using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;
using PdfSharp.Pdf;

namespace JALBETIA.ManagerLayer.PrintManager
{
    public class PrintManager
    {
        /// <summary>
        /// Static flag that progressChanged sets to true when progress reporting ends. Nothing in
        /// this class resets it to false, and it is shared by every caller.
        /// </summary>
        public static bool isFinished = false;
        /// <summary>
        /// The call order fixes the page order, so the cover sheet is page 1. Configurations are
        /// written in the dictionary's enumeration order. showViews is passed to fillCoverSheet and
        /// decides whether the input dialog is shown.
        /// </summary>
        public static PdfDocument getConfigurationReport(Dictionary<byte, Configuration> configurations, bool showViews = true)
        {
            PdfDocument document = new PdfDocument();
            document.Info.Title = "Drateria EMB-Report";

            fillCoverSheet(document, showViews);
            writeModuleConstruction(configurations,document);

            foreach (var config in configurations)
            {
               string header = config.Value.name + " - " + strings._MODULES;
                writeModules(config.Value.modules, document, header);
            }

            // Event groups come from the EventGroupManager singleton, not from the configurations
            // argument. Only these four types are written, each as its own section;
            // writeEventGroups adds nothing for a type with no groups.
            List<EventGroupModel> eventGroups = EventGroupManager.getInstance().eventGroupModels;
            writeEventGroups(eventGroups.Where(element => element.type == EventGroupController.Type.SHEV), document, strings._SHEV);
            writeEventGroups(eventGroups.Where(element => element.type == EventGroupController.Type.VENT), document, strings._VENT);
            writeEventGroups(eventGroups.Where(element => element.type == EventGroupController.Type.WEATHER), document, strings._WEATHER);
            writeEventGroups(eventGroups.Where(element => element.type == EventGroupController.Type.TIME), document, strings._TIME);

            // The footer is drawn in a second pass because the total page count is only known
            // after all content exists. Each page gets its own XGraphics, which is disposed before
            // the next page is opened. In a 7-page report the third page shows 3 and 7.
            for (int i = 0; i < document.PageCount; i++)
            {
                var gfx = XGraphics.FromPdfPage(document.Pages[i]);
                drawFooter(gfx, document.Pages[i], i + 1, document.PageCount);
                gfx.Dispose();
            }
            return document;
        }

        /// <summary>
        /// Everything is drawn at y 820 with a rule at 817, below the 800 limit that increaseY
        /// keeps content above, so the footer does not overlap rows. The timestamp is taken when
        /// the footer is drawn and formatted with the current culture.
        /// </summary>
        private static void drawFooter(XGraphics gfx, PdfPage page, int currentPage, int pageCount)
        {
          
            drawString(strings._CREATED_ON + " " + DateTime.Now.ToString(), gfx, getFont(FontType.SMALL), 10, 820, XBrushes.Black, XStringFormats.TopLeft);

            String footer = strings._SOFTWARE_VERSION + " " + version.Substring(0, version.Length - 2);
            // The x position is only approximately centred: half the page width minus the
            // character count, not the text's measured width. On a page 595 points wide, a
            // 20-character footer starts at 297 - 20 = 277.
            drawString(footer, gfx, getFont(FontType.SMALL), (int)((page.Width * 0.5) - footer.Length), 820, XBrushes.Black, XStringFormats.TopLeft);
            drawString(strings._PAGE + " " + currentPage + " " + strings._FROM + " " + pageCount, gfx, getFont(FontType.SMALL), 540, 820, XBrushes.Black, XStringFormats.TopLeft);
            gfx.DrawLine(XPens.Black, 10, 817, 850, 817);
        }



        /// <summary>
        /// Draws the logo scaled into a 136 by 50 box at the top right and the title at (10, 15),
        /// underlined at y 40. Content on each new page starts below that line.
        /// </summary>
        private static void drawHeader(XGraphics gfx, XFont font, PdfPage page, string headerName)
        {
            drawImageScaled(gfx, Properties.Resources.ResourceManager.GetObject("ico_company_logo") as System.Drawing.Image, 459, 0, 136, 50);
            drawString(headerName, gfx, font, 10, 15, XBrushes.Black, XStringFormats.TopLeft);
            gfx.DrawLine(XPens.Black, 10, 40, 360, 40);
        }

        /// <summary>
        /// The image is stretched to exactly the given width and height, whatever its own aspect
        /// ratio.
        /// </summary>
        private static void drawImageScaled(XGraphics gfx, Image image, int x, int y, int width, int height)
        {
            // XImage reads the image from a stream; it is passed on as a 32-bit PNG, which XImage
            // reads whatever the source pixel format.
            System.IO.MemoryStream stream = new System.IO.MemoryStream();
            new Bitmap(image).Save(stream, System.Drawing.Imaging.ImageFormat.Png);
            // The stream is rewound after Save; otherwise XImage would start reading at the end of
            // the written data.
            stream.Position = 0;
            gfx.DrawImage(XImage.FromStream(stream), new XRect(x, y, width, height));
        }

        /// <summary>
        /// Draws the text on a single line at the given point, with no wrapping. The width
        /// parameter plays no part here.
        /// </summary>
        private static void drawString(String name, XGraphics gfx, XFont font, int x, int y, XSolidBrush color, XStringFormat strintFormats, int availabeWith = 300)
        {
            gfx.DrawString(name, font, color, x, y, strintFormats);
        }

        /// <summary>
        /// Wrapping overload that moves the caller's y past the extra lines it uses. The character
        /// budget per line is 30% of the width: 165 characters for 550, 105 for 350. A
        /// 400-character text at width 550 needs ceil(400 / 165) = 3 lines, so it is laid out in a
        /// 45-point-high box and y advances by 2 rows. The caller's next increaseY then lands below
        /// the block. Text within the budget is drawn on one line with the given format.
        /// </summary>
        private static void drawString(String name, XGraphics gfx, XFont font, int x, ref int y, XSolidBrush color, XStringFormat stringFormats, int availabeWith = 550)
        {
            int textCharSum = (int)(availabeWith * 0.3);
            int lineHeight = 15;
            XStringFormat myStringFormat = new XStringFormat();
            myStringFormat.LineAlignment = XLineAlignment.Near;
            myStringFormat.Alignment = XStringAlignment.Near;
            if (name.Length > textCharSum)
            {
                int counter = (int)Math.Ceiling((float)name.Length / textCharSum);
                XTextFormatter tf = new XTextFormatter(gfx);
                XRect rechteck1 = new XRect(x, y, availabeWith, lineHeight * counter);
                // In the wrapped branch the top-left format built above is always used; the
                // stringFormats argument only applies to single-line text.
                tf.DrawString(name, font, color, rechteck1, myStringFormat);

                for (int i = 1; i < counter; i++)
                {
                    // No document is passed, so a y beyond 800 wraps back to 50 without a new
                    // page. Callers run keepBlockOnPage first so a block is not split across that
                    // limit.
                    increaseY(ref gfx, ref y, null);
                 
                }
            }
            else
            {
                gfx.DrawString(name, font, color, x, y, stringFormats);
            }
       }

        /// <summary>
        /// Adds the cover page and fills it with label and text pairs taken from the
        /// ReportInputView text boxes. When showInputView is false the view is still created but
        /// not shown, so its boxes keep whatever text the view starts with.
        /// </summary>
        private static void fillCoverSheet(PdfDocument document, bool showInputView = true)
        {
            var gfx = XGraphics.FromPdfPage(document.AddPage());

            // The input window is made and shown on the UI thread, which owns the open forms, not
            // on the thread that builds the report.
            ReportInputView reportInputView = null;
            // Invoke requires at least one open form and runs the delegate synchronously.
            // reportInputView is therefore assigned, and any dialog closed, before the code below
            // reads it.
            Application.OpenForms[0].Invoke((MethodInvoker)delegate
            {
                reportInputView = new ReportInputView();
                if (showInputView)
                {
                    reportInputView.ShowDialog();
                }
            });
            XFont font = getFont(FontType.BIG_HEADER);
            drawString(strings._CONFIGURATION, gfx, font, 10, 15, XBrushes.Black, XStringFormats.TopLeft);
            gfx.DrawLine(XPens.Black, 10, 40, 360, 40);
            drawImageScaled(gfx, Properties.Resources.ResourceManager.GetObject("ico_company_logo") as System.Drawing.Image, 459, 0, 136, 50);

            font = new XFont("Times New Roman", 14, XFontStyleEx.Regular);
   
            int x = 10;
            int y = 200;
            int counter = 0;
            // Walks the enum in declared order and prints only the types that the view's
            // dictionary contains. The counter adds a band offset by name: CUSTOMER 0, CREATOR 25,
            // OBJECT 50, LAST 75, with LAST checked first. A type matching none keeps the previous
            // offset. The offset stacks on the running y, which grows by 25 per printed entry: if
            // the third printed entry contains CREATOR, y is 250 and it is drawn at 275.
            foreach (AuReportInputTextBox.Type type in Enum.GetValues(typeof(AuReportInputTextBox.Type)))
            {
                if (reportInputView.reportInputTextBoxs.ContainsKey(type))
                {
                    if (type.ToString().Contains("LAST"))
                    {
                        counter = 75;
                    }
                    else if (type.ToString().Contains("CUSTOMER"))
                    {
                        counter = 0;
                    }
                    else if (type.ToString().Contains("CREATOR"))
                    {
                        counter = 25;
                    }
                    else if (type.ToString().Contains("OBJECT"))
                    {
                        counter = 50;
                    }
                    // The label is looked up under "_" plus the enum name; the entered text goes
                    // 300 points to the right.
                    drawString(Languages.getString("_" + type.ToString()), gfx, font, x, y + counter, XBrushes.Black, XStringFormats.TopLeft); ;
                    drawString(reportInputView.reportInputTextBoxs[type].Text, gfx, font, x + 300, y + counter, XBrushes.Black, XStringFormats.TopLeft);
                    y += 25;
                }
            }
           
            gfx.Dispose();


        }

        /// <summary>
        /// A new XFont is created on every call. The default branch matches STANDARD.
        /// </summary>
        private static XFont getFont(FontType font)
        {
            switch (font)
            {
                case FontType.BIG_HEADER:
                    return new XFont("Times New Roman", 19, XFontStyleEx.BoldItalic);
                case FontType.HEADER:
                    return new XFont("Times New Roman", 16, XFontStyleEx.BoldItalic);
                case FontType.SMALL_HEADER:
                    return new XFont("Times New Roman", 12, XFontStyleEx.Regular);
                case FontType.STANDARD:
                    return new XFont("Times New Roman", 9, XFontStyleEx.Regular);
                case FontType.SMALL:
                    return new XFont("times New Roman", 8, XFontStyleEx.Regular);
                default:
                    return new XFont("Times New Roman", 9, XFontStyleEx.Regular);
            }
        }

        /// <summary>
        /// Appends a page at the end of the document, draws its header and logo, and disposes that
        /// graphics object. Callers open their own XGraphics on the returned page. Continuation
        /// pages from increaseY pass an empty header but still get the logo and the rule.
        /// </summary>
        private static PdfPage getNewPdfPage(PdfDocument document, String header)
        {
            XFont font = getFont(FontType.BIG_HEADER);
            PdfPage page = document.AddPage();
            XGraphics gfx = XGraphics.FromPdfPage(page);
            drawHeader(gfx, font, page, header);
            gfx.Dispose();
            return page;
        }

        /// <summary>
        /// Returns display text for a module configuration value. The first switch handles specific
        /// items: cases that return give units or translated labels, while cases that break fall
        /// through to the generic formatting below. For example, WM_HIGH_THRESHOLD with 12 gives
        /// "12 m/s", and DM_ON_DELAY with 5 gives "5 s".
        /// </summary>
        private static String getValue(object value, ConfigItems.MODULE item)
        {
            switch (item)
            {
                case ConfigItems.MODULE.WM_HIGH_THRESHOLD:
                case ConfigItems.MODULE.WM_MIDDLE_THRESHOLD:
                case ConfigItems.MODULE.WM_LOWER_THRESHOLD:
                    // These unit cases call ToString on the value directly, so they expect a
                    // non-null value; the null check further down is only reached by items that
                    // break out of the switch.
                    return value.ToString() + " m/s";
                case ConfigItems.MODULE.IDM_DRIVES_CLOSE_AFTER:
                    return value.ToString() + " min";
                case ConfigItems.MODULE.IDM_STROKE_EVALUATION_PERCENT_1:
                case ConfigItems.MODULE.IDM_STROKE_EVALUATION_PERCENT_2:
                case ConfigItems.MODULE.IDM_DRIVES_CLOSE_TO_POSITION:
                case ConfigItems.MODULE.IDM_DRIVES_CLOSE_WITH_SPEED:
                    return value.ToString() + " %";
                case ConfigItems.MODULE.IDM_LOWER:
                case ConfigItems.MODULE.IDM_HIGHER:
                case ConfigItems.MODULE.IDM_HYSTERESE:
                    return value.ToString() + " V";
                case ConfigItems.MODULE.DM_ALLOWED_WIND_DIRECTION:
                case ConfigItems.MODULE.IDM_ALLOWED_WIND_DIRECTION:
                    // The value is unboxed as int, so a boxed value of any other type throws
                    // InvalidCastException here.
                    return AuWindDirectionSelector.getValueAsString((int)value);
                case ConfigItems.MODULE.PM_POWER_FAIL_DELAY_TIME:
                case ConfigItems.MODULE.PM_POWER_FAILURE_DELAY:
                case ConfigItems.MODULE.CM_NOTIFICATION_RELAIS_DURATION:
                case ConfigItems.MODULE.DM_VENT_RUNTIME:
                case ConfigItems.MODULE.DM_VENT_DURATION:
                case ConfigItems.MODULE.DM_ON_DELAY:
                case ConfigItems.MODULE.DM_TURN_DELAY:
                case ConfigItems.MODULE.DM_OFF_DELAY:
                case ConfigItems.MODULE.DM_DGB_DURATION:
                case ConfigItems.MODULE.DM_IGNORE_LOCK_INPUT_AFTER:
                case ConfigItems.MODULE.RM_R1_TIMER:
                case ConfigItems.MODULE.RM_R2_TIMER:
                case ConfigItems.MODULE.RM_R3_TIMER:
                case ConfigItems.MODULE.RM_R4_TIMER:
                case ConfigItems.MODULE.RM_R5_TIMER:
                case ConfigItems.MODULE.RM_R6_TIMER:
                case ConfigItems.MODULE.WM_SWITCH_ON_DELAY:
                case ConfigItems.MODULE.WM_SWITCH_OFF_DELAY:
                    return value.ToString() + " s";
                case ConfigItems.MODULE.WM_THRESHOLD_SELECTED:
                    // A non-int value, or an int other than 0 to 2, falls through to the generic
                    // formatting, so 3 prints as "3".
                    if (value is int)
                    {
                        switch ((int)value)
                        {
                            case 0:
                                return Languages.getString("_HIGH_THRESHOLD");
                            case 1:
                                return Languages.getString("_MEAN_THRESHOLD");
                            case 2:
                                return Languages.getString("_LOW_THRESHOLD");
                            default:
                                break;
                        }
                    }
                    break;
                case ConfigItems.MODULE.DM_OPERATION_MODE:
                    if (value is int)
                    {
                        // The int is converted to the operation mode enum so that the Enum branch
                        // below translates it via "_" plus the enum name.
                        value = (AuOperationModeRadioButton.Type)(int)value;
                    }
                    break;
                case ConfigItems.MODULE.WM_WIND_SENSOR_MODE:
                    if (value is int)
                    {
                        switch ((int)value)
                        {
                            case 0:
                                return Languages.getString("_SWITCH_CONTACT_CLOSER");
                            case 1:
                                return Languages.getString("_PULSE_MEASUREMENT");
                            default:
                                break;
                        }

                    }
                    break;
                case ConfigItems.MODULE.WM_RAIN_SENSOR_MODE:
                    if (value is int)
                    {
                        switch ((int)value)
                        {
                            case 0:
                                return Languages.getString("_SUPPLIED_ON_BATTERY");
                            case 1:
                                return Languages.getString("_NOT_SUPPLIED_ON_BATTERY");
                            default:
                                break;
                        }

                    }
                    break;
                case ConfigItems.MODULE.MM_MAINTENANCE_DATE_TIME:
                    // The stored value counts seconds after midnight on 2009-01-01, as the module
                    // view writes it. A value that is not a whole number prints "/".
                    if (value is int || value is long)
                    {
                        DateTime jan01 = new DateTime(2009, 1, 1, 0, 0, 0);
                        // Convert.ToInt64 accepts both the int and the long case. A value of 86400
                        // gives the day after the base date, printed in the current culture's long
                        // date format.
                        DateTime dateTime = jan01.AddSeconds(Convert.ToInt64(value));
                        return dateTime.ToLongDateString();
                    }
                    return ("/");
                // The value is treated as a list of boxed bytes, each naming a module unit. Null
                // entries are skipped, names are joined with ", ", and an empty or all-null list
                // prints "/". With [3, null, 5] the result is the names of units 3 and 5,
                // separated by a comma.
                case ConfigItems.MODULE.RM_R1_FAULT_TARGETS:
                case ConfigItems.MODULE.RM_R2_FAULT_TARGETS:
                case ConfigItems.MODULE.RM_R3_FAULT_TARGETS:
                case ConfigItems.MODULE.RM_R4_FAULT_TARGETS:
                case ConfigItems.MODULE.RM_R5_FAULT_TARGETS:
                case ConfigItems.MODULE.RM_R6_FAULT_TARGETS:
                {
                    String moduleNames = "";
                    foreach (object moduleValue in (System.Collections.IList) value)
                    {
                        if (moduleValue != null)
                        {
                            // The unbox needs exactly a boxed byte; an int element would throw
                            // here.
                            var moduleId = (byte) moduleValue;

                            if (moduleNames.Length != 0)
                            {
                                moduleNames += ", ";
                            }

                            moduleNames += ModuleManager.getInstance().getNameFromUnit(moduleId);
                        }
                    }

                    return moduleNames == "" ? "/" : moduleNames;
                }
            }

            // Generic formatting, checked in this order: null gives "/", a bool gives TICK or
            // CROSS, a list is comma-joined, an enum is translated, and anything else uses
            // ToString, with empty text printing "/".
            if (value == null)
            {
                return "/";
            }
            if (value is bool)
            {
                if (!(bool) value)
                {
                    return CROSS;
                }
                else
                {
                    return TICK;
                }
            }
           
            if (value is System.Collections.IList)
            {
                String values = "";
                // The separator is added before the null check, so null items leave empty slots:
                // [1, null, 2] gives "1, , 2". An empty list returns an empty string, not "/".
                foreach (var listItem in ((System.Collections.IList)value))
                {
                    if (values.Length != 0)
                    {
                        values += ", ";
                    }
                    if (listItem != null)
                    {
                        values += listItem.ToString();
                    }
                }
                return values;
            }

            if (value is Enum)
            {
                // The translation key is "_" plus the enum member name, the same scheme used for
                // item labels.
                return Languages.getString("_" + value);
            }

            String stringValue = value + "";
            return stringValue == "" ? "/" : stringValue;
        }

        /// <summary>
        /// Moves y down by rowHeight. Once y passes 800 it resets to 50 and, when a document is
        /// given, a new header page is appended and gfx is replaced, after disposing the old
        /// graphics. From 790, a 15-point step reaches 805, so the next row is drawn at 50 on a
        /// fresh page. The new page is always added at the end of the document, which fits because
        /// writing only ever happens on the last page.
        /// </summary>
        private static void increaseY(ref XGraphics gfx, ref int currentY, PdfDocument document, int rowHeight = 15)
        {
            currentY += rowHeight;
            if (currentY > 800)
            {
                currentY = 50;
                if (document != null)
                {
                    var page = getNewPdfPage(document, "");
                    gfx.Dispose();
                    gfx = XGraphics.FromPdfPage(page);
                }
            }
        }

        private static void keepBlockOnPage(String text, ref XGraphics gfx, ref int currentY, PdfDocument document, int availabeWith)
        {
            // The line count uses the same 30% character budget as the wrapping drawString; the
            // budget is truncated to an int.
            int lines = (int)Math.Ceiling((float)text.Length / (int)(availabeWith * 0.3));
            // Only blocks of more than one line are moved. If the block would run past 800, the
            // step is sized to land y exactly on 801 and force a page break. At width 550 a
            // 400-character text needs 3 lines (45 points); at y 770 the end would be 815, so the
            // step is 31 and the block starts at 50 on a new page.
            if (lines > 1 && currentY + lines * 15 > 800)
            {
                increaseY(ref gfx, ref currentY, document, 801 - currentY);
            }
        }

        /// <summary>
        /// Handler for progress reports. A string UserState, while an AuStatus instance exists, is
        /// passed on as a completed step. Any other report disposes the status and sets isFinished.
        /// </summary>
        private static void progressChanged(object sender, ProgressChangedEventArgs e)
        {
            var arg = e.UserState as string;
            if (arg != null && AuStatus.getInstance(null) != null)
            {
                AuStatus.getInstance(null).stepCompleted(arg);
            }
            else
            {
                AuStatus.getInstance(null).dispose();
                isFinished = true;
            }
        }

        /// <summary>
        /// For each CAN-id group, prints the module name with an actor label at x 10. The actor
        /// names follow in three columns at x 150, 300 and 450. The first row of names shares the
        /// label's line, because index 0 does not advance y. With 7 actors the rows hold 3, 3 and 1
        /// names.
        /// </summary>
        private static void writeActors(EventGroupModel model, ref XGraphics gfx, ref int currentY, PdfDocument document)
        {
            XFont font = getFont(FontType.STANDARD);
            foreach (var actors in model.getCanIdSortedActors())
            {
                //write header
                increaseY(ref gfx, ref currentY, document);
                drawString(ModuleManager.getInstance().getNameFromUnit(actors.Key) + " - " + strings._ACTORS, gfx, font, 10, currentY, XBrushes.Black, XStringFormats.TopLeft);

                for (int i = 0; i < actors.Value.Count; i++)
                {
                    int mod = i % 3;
                    if (i != 0 && mod == 0)
                    {
                        increaseY(ref gfx, ref currentY, document);
                    }
                    drawString(actors.Value[i].getName(true), gfx, font, VALUE_OFFSET + mod * VALUE_OFFSET, currentY, XBrushes.Black, XStringFormats.TopLeft);
                }
            }
        }

        /// <summary>
        /// Writes an underlined section title, then the pairs two per row. The left pair has its
        /// label at x 10 and its value at 160; the right pair uses 320 and 470. y only advances
        /// before an even-indexed pair. The font argument is replaced before use.
        /// </summary>
        private static void writeCommonValues(ref XGraphics gfx, XFont font, ref int currentY, PdfDocument document, StandardModuleModel module)
        {
            font = getFont(FontType.SMALL_HEADER);
            increaseY(ref gfx, ref currentY, document);
            drawString(Languages.getString("_COMMON_VALUES"), gfx, font, 10, currentY, XBrushes.Black, XStringFormats.TopLeft);
            gfx.DrawLine(XPens.Black, 10, currentY + 13, 260, currentY + 13);
            font = getFont(FontType.STANDARD);
            int rowCounter = 0;
            foreach (KeyValuePair<ConfigItems.MODULE, object> pair in module.commonValues)
            {
                int mod = rowCounter % 2;
                if (mod == 0)
                {
                    increaseY(ref gfx, ref currentY, document);
                }
                drawString(Languages.getString("_" + pair.Key), gfx, font, 10 + mod * COLUMN_DISTANCE, currentY, XBrushes.Black, XStringFormats.TopLeft);
                drawString(getValue(pair.Value, pair.Key), gfx, font, 160 + mod * COLUMN_DISTANCE, currentY, XBrushes.Black, XStringFormats.TopLeft);
                rowCounter++;
            }
        }

        /// <summary>
        /// Writes the group name underlined, then sensors and actors (skipped for TIME groups),
        /// then the options. A trailing blank row separates the groups.
        /// </summary>
        private static void writeEventGroup(EventGroupModel model, PdfDocument document, String header, ref XGraphics gfx, ref int currentY)
        {
            XFont font = getFont(FontType.SMALL_HEADER);
            increaseY(ref gfx, ref currentY, document);
            drawString(model.name, gfx, font, 10, currentY, XBrushes.Black, XStringFormats.TopLeft);
            gfx.DrawLine(XPens.Black, 10, currentY + 13, 260, currentY + 13);

            if (model.type != EventGroupController.Type.TIME)
            {
                writeSensors(model, ref gfx, ref currentY, document);
                writeActors(model, ref gfx, ref currentY, document);
            }
            writeOptions(model, ref gfx, ref currentY, document);
            increaseY(ref gfx, ref currentY, document);
        }

        /// <summary>
        /// A type with no groups adds no page. Otherwise one header page is opened and the groups
        /// are stacked on it, with increaseY adding further pages as needed.
        /// </summary>
        private static void writeEventGroups(IEnumerable<EventGroupModel> eventGroups, PdfDocument document, String header)
        {
            if (eventGroups.Count() == 0)
            {
                return;
            }

            XGraphics gfx = XGraphics.FromPdfPage(getNewPdfPage(document,header));

            // Starting at 40, the first increaseY puts the group title at 55, below the header
            // rule.
            int currentY = 40;
            foreach (var model in eventGroups)
            {
                writeEventGroup(model, document, header, ref gfx, ref currentY);
            }

            gfx.Dispose();
        }

        /// <summary>
        /// Writes one underlined section per live-value group, in the same two-column layout as the
        /// common values. Group titles are translated by their key as stored, without the "_"
        /// prefix used for items. For MM modules the method returns on the first group, so nothing
        /// is printed for them.
        /// </summary>
        private static void writeLiveValues(ref XGraphics gfx, XFont font, ref int currentY, PdfDocument document, StandardModuleModel module)
        {
            foreach (KeyValuePair<String, Dictionary<ConfigItems.MODULE, object>> liveValues in module.liveValues)
            {
                if (module.type == StandardModuleModel.ModuleType.MM)
                {
                    return;
                }
                font = getFont(FontType.SMALL_HEADER);
                increaseY(ref gfx, ref currentY, document);
                drawString(Languages.getString(liveValues.Key), gfx, font, 10, currentY, XBrushes.Black, XStringFormats.TopLeft);
                gfx.DrawLine(XPens.Black, 10, currentY + 13, 260, currentY + 13);
                font = getFont(FontType.STANDARD);
                int rowCounter = 0;
                foreach (KeyValuePair<ConfigItems.MODULE, object> pair in liveValues.Value)
                {
                    int mod = rowCounter % 2;
                    if (mod == 0)
                    {
                        increaseY(ref gfx, ref currentY, document);
                    }
                    drawString(Languages.getString("_" + pair.Key), gfx, font, 10 + mod * COLUMN_DISTANCE, currentY, XBrushes.Black, XStringFormats.TopLeft);
                    drawString(getValue(pair.Value, pair.Key), gfx, font, 160 + mod * COLUMN_DISTANCE, currentY, XBrushes.Black, XStringFormats.TopLeft);
                    rowCounter++;
                }
            }
        }

        /// <summary>
        /// Lists each configuration's name, then one row per non-MM module. The columns are id at x
        /// 30, type at 50, name at 110 and firmware at 390. y starts at TAB, so the first
        /// configuration lands at 50 after its 30-point step, and each later configuration gets a
        /// 30-point gap.
        /// </summary>
        private static void writeModuleConstruction(Dictionary<byte, Configuration> configurations, PdfDocument document)
        {
            XGraphics gfx = XGraphics.FromPdfPage(getNewPdfPage(document, strings._CONSTRUCTION));
            XFont font = getFont(FontType.STANDARD);
            int currentY = TAB;
            foreach (var configuration in configurations)
            {
                int currentX = STANDARD_X;
                increaseY(ref gfx, ref currentY, document, 30);
                drawString(configuration.Value.name, gfx, font, currentX, currentY, XBrushes.Black, XStringFormats.TopLeft);

                foreach (StandardModuleModel module in configuration.Value.modules)
                {
                    currentX = 30;
                    if (module.type != StandardModuleModel.ModuleType.MM)
                    {
                        increaseY(ref gfx, ref currentY, document);
                        drawString(module.id.ToString(), gfx, font, currentX, currentY, XBrushes.Black, XStringFormats.TopLeft);
                        currentX += TAB;
                        drawString(module.type.ToString(), gfx, font, currentX, currentY, XBrushes.Black, XStringFormats.TopLeft);
                        currentX += 60;
                        drawString(module.name, gfx, font, currentX, currentY, XBrushes.Black, XStringFormats.TopLeft);
                        currentX += 280;
                        // The firmware value is appended to the label by string concatenation.
                        drawString(strings._FW + " " + module.get(ConfigItems.MODULE.FIRMWARE_VERSION), gfx, font, currentX, currentY, XBrushes.Black, XStringFormats.TopLeft);
                    }
                }
            }
            gfx.Dispose();
        }

        /// <summary>
        /// Every module starts on its own page. The header uses the module name for MM modules and
        /// the type plus id for the others. MM modules skip the common values, and writeLiveValues
        /// prints nothing for them, so their pages hold only the specific values.
        /// </summary>
        private static void writeModules(List<StandardModuleModel> modules, PdfDocument document, String header)
        {
            foreach (var module in modules)
            {
                string moduleHeader = "";
                if (module.type == StandardModuleModel.ModuleType.MM)
                {
                    moduleHeader = header + " - " + module.name;
                }
                else
                {
                    moduleHeader = header + " - " + module.type + " " + module.id;
                }



                XGraphics gfx = XGraphics.FromPdfPage(getNewPdfPage(document, moduleHeader));
                XFont font = getFont(FontType.HEADER);
                // Starting at 35, the first section title lands at 50 after increaseY.
                int currentY = 35;
                if (module.type != StandardModuleModel.ModuleType.MM)
                {
                    writeCommonValues(ref gfx, font, ref currentY, document, module);
                }
                writeLiveValues(ref gfx, font, ref currentY, document, module);
                writeSpecificValues(ref gfx, font, ref currentY, document, module);
                gfx.Dispose();
            }
        }

        /// <summary>
        /// Writes one option row, with the label at x 10 and the value at COLUMN_DISTANCE.
        /// </summary>
        private static void writeOption(String name, String value, ref XGraphics gfx, XFont font, ref int currentY, PdfDocument document)
        {
            increaseY(ref gfx, ref currentY, document);
            drawString(name, gfx, font, 10, currentY, XBrushes.Black, XStringFormats.TopLeft);
            drawString(value, gfx, font, COLUMN_DISTANCE, currentY, XBrushes.Black, XStringFormats.TopLeft);
        }

        /// <summary>
        /// Writes the priority for every group except TIME groups, then the type-specific fields.
        /// If the model is not the matching subclass, the as cast yields null and no extra rows are
        /// written. A non-empty description follows as a wrapped block 550 points wide.
        /// </summary>
        private static void writeOptions(EventGroupModel model, ref XGraphics gfx, ref int currentY, PdfDocument document)
        {
            XFont font = getFont(FontType.STANDARD);

            if (model.type != EventGroupController.Type.TIME)
            {
                writeOption(strings._PRIORITY, model.priority.ToString(), ref gfx, font, ref currentY, document);
            }

            switch (model.type)
            {
                case EventGroupController.Type.SHEV:
                    var shev = model as EventGroupModel.SHEV;
                    if (shev != null)
                    {
                        writeOption(strings._DELAY, shev.startDelay.ToString(), ref gfx, font, ref currentY, document);
                        writeOption(strings._SHEVGROUP_CAN_ACTIVATE_SHEV, (shev.isCanSetAlarm ? TICK : CROSS), ref gfx, font, ref currentY, document);
                        writeOption(strings._DIRECTION_EMG_OPEN_INVERTED, (shev.isDirectionInverted ? TICK : CROSS), ref gfx, font, ref currentY, document);
                        writeOption(strings._SHEVGROUP_CAN_RESET_SHEV, (shev.isCanResetAlarm ? TICK : CROSS), ref gfx, font, ref currentY, document);
                        writeOption(strings._CLOSE_WINDOWS_WHEN_RESET, (shev.isClosedWhenReset ? TICK : CROSS), ref gfx, font, ref currentY, document);
                    }
                    break;
                case EventGroupController.Type.VENT:
                    var vent = model as EventGroupModel.Vent;
                    if (vent != null)
                    {
                        writeOption(strings._DELAY, vent.startDelay.ToString(), ref gfx, font, ref currentY, document);
                        writeOption(strings._OPEN, (vent.canOpen ? TICK : CROSS), ref gfx, font, ref currentY, document);
                        writeOption(strings._CLOSE, (vent.canClose ? TICK : CROSS), ref gfx, font, ref currentY, document);

                        // Opening and closing streak and speed rows only appear when the group
                        // involves IDM or IMK modules as actors or sensors.
                        if (vent.getActorsIdsByModuleType(0, StandardModuleModel.ModuleType.IDM, StandardModuleModel.ModuleType.IMK).Count > 0 ||
                            vent.getSensorsIdsByModuleType(StandardModuleModel.ModuleType.IDM, StandardModuleModel.ModuleType.IMK).Count > 0)
                        {
                            writeOption(strings._OPEN_STREAK, vent.openingStreak.ToString(), ref gfx, font, ref currentY, document);
                            writeOption(strings._OPEN_SPEED, vent.openingSpeed.ToString(), ref gfx, font, ref currentY, document);
                            writeOption(strings._CLOSE_STREAK, vent.closeingStreak.ToString(), ref gfx, font, ref currentY, document);
                            writeOption(strings._CLOSE_SPEED, vent.closeingSpeed.ToString(), ref gfx, font, ref currentY, document);
                        }
                    }
                    break;
                case EventGroupController.Type.TIME:
                    var time = model as EventGroupModel.Time;
                    if (time != null)
                    {
                        writeOption(strings._HOUR, time.hour.ToString(), ref gfx, font, ref currentY, document);
                        writeOption(strings._DELAY, time.minute.ToString(), ref gfx, font, ref currentY, document);
                        writeOption(strings._WEEKDAYS, time.getAffectedDaysToString(), ref gfx, font, ref currentY, document);
                        writeOption(strings._GROUP, time.timedGroup.name, ref gfx, font, ref currentY, document);
                        writeOption(strings._ACTION, Languages.getString("_" + time.action), ref gfx, font, ref currentY, document);
                    }
                    break;
                default:
                    break;
            }
            // Count() counts the characters of the description, so an empty string writes no
            // description block.
            if (model.description.Count() > 0)
            {
                increaseY(ref gfx, ref currentY, document);
                drawString(strings._DESCRIPTION + ":", gfx, font, 10, currentY, XBrushes.Black, XStringFormats.TopLeft);
                increaseY(ref gfx, ref currentY, document);
                // The label and the first text row are placed first; the page-break check then
                // covers the whole wrapped block.
                keepBlockOnPage(model.description, ref gfx, ref currentY, document, 550);
                drawString(model.description, gfx, font, 10, ref currentY, XBrushes.Black, XStringFormats.TopLeft, 550);
            }
        }

        /// <summary>
        /// Same layout as writeActors: a label row per CAN-id group, then sensor names three to a
        /// row, starting on the label's line.
        /// </summary>
        private static void writeSensors(EventGroupModel model, ref XGraphics gfx, ref int currentY, PdfDocument document)
        {
            XFont font = getFont(FontType.STANDARD);
            foreach (var sensors in model.getCanIdSortedSensors())
            {
                //write header
                increaseY(ref gfx, ref currentY, document);
                drawString(ModuleManager.getInstance().getNameFromUnit(sensors.Key) + " - " + strings._SENSORS, gfx, font, 10, currentY, XBrushes.Black, XStringFormats.TopLeft);

                for (int i = 0; i < sensors.Value.Count; i++)
                {
                    int mod = i % 3;
                    if (i != 0 && mod == 0)
                    {
                        increaseY(ref gfx, ref currentY, document);
                    }
                    drawString(sensors.Value[i].getName(true), gfx, font, VALUE_OFFSET + mod * VALUE_OFFSET, currentY, XBrushes.Black, XStringFormats.TopLeft);
                }
            }
        }

        /// <summary>
        /// Writes the specific values in the two-column grid and skips four items entirely. Values
        /// whose text is longer than 35 characters are held back and printed after the grid, one
        /// per row, wrapped to 350 points at x 160.
        /// </summary>
        private static void writeSpecificValues(ref XGraphics gfx, XFont font, ref int currentY, PdfDocument document, StandardModuleModel module)
        {
            font = getFont(FontType.SMALL_HEADER);
            increaseY(ref gfx, ref currentY, document);
            drawString(Languages.getString("_SPECIFIC_VALUES"), gfx, font, 10, currentY, XBrushes.Black, XStringFormats.TopLeft);
            gfx.DrawLine(XPens.Black, 10, currentY + 13, 260, currentY + 13);
            font = getFont(FontType.STANDARD);
            int rowCounter = 0;
            Dictionary<ConfigItems.MODULE, String> longStringItems = new Dictionary<ConfigItems.MODULE, string>();

            foreach (KeyValuePair<ConfigItems.MODULE, object> pair in module.specificValues)
            {
                switch (pair.Key)
                {
                    case ConfigItems.MODULE.MM_LOGGING_TEXT:
                    case ConfigItems.MODULE.PM_CHARGER_CONSTANTSTROM_1:
                    case ConfigItems.MODULE.PM_CHARGER_CONSTANTSTROM_2:
                    case ConfigItems.MODULE.PM_DURATION_CHARGE_PHASE:
                        continue;
                    default:
                        var value = getValue(pair.Value, pair.Key);
                        // A long value is collected and the loop continues without using a grid
                        // slot, so the following short values keep the two-column pattern.
                        if (value.Length > 35)
                        {
                            longStringItems.Add(pair.Key, value);
                            continue;
                        }
                        int mod = rowCounter % 2;
                        if (mod == 0)
                        {
                            increaseY(ref gfx, ref currentY, document);
                        }

                        drawString(Languages.getString("_" + pair.Key), gfx, font, 10 + mod * COLUMN_DISTANCE, currentY, XBrushes.Black, XStringFormats.TopLeft);
                        drawString(value, gfx, font, 160 + mod * COLUMN_DISTANCE, currentY, XBrushes.Black, XStringFormats.TopLeft);
                        rowCounter++;
                        break;
                }
            }

            //every long String item should start in a new line
            foreach (KeyValuePair<ConfigItems.MODULE, String> item in longStringItems)
            {
                increaseY(ref gfx, ref currentY, document);
                // At width 350 the budget is 105 characters, so a 120-character value takes 2
                // lines. The block is moved to a new page if y + 30 would pass 800.
                keepBlockOnPage(item.Value, ref gfx, ref currentY, document, 350);
                drawString(Languages.getString("_" + item.Key), gfx, font, 10, currentY, XBrushes.Black, XStringFormats.TopLeft);
                drawString(item.Value, gfx, font, 160, ref currentY, XBrushes.Black, XStringFormats.TopLeft, 350);
                rowCounter = 0;
            }
        }

        /// <summary>
        /// Size and style choices used by getFont.
        /// </summary>
        private enum FontType
        {
            BIG_HEADER,
            HEADER,
            SMALL_HEADER,
            STANDARD,
            SMALL,
        }

        /// <summary>
        /// Read once, when the class is first initialised, and trimmed in each footer.
        /// </summary>
        private static String version = Application.ProductVersion.ToString();
        /// <summary>
        /// Used both as the starting y of the construction page and as the x step from id to type.
        /// </summary>
        private const int TAB = 20;
        private const int STANDARD_X = 10;
        /// <summary>
        /// x offset of the second column in the value grids, and the x position of option values.
        /// </summary>
        private const int COLUMN_DISTANCE = 310;
        /// <summary>
        /// Spacing of the three sensor and actor name columns, which start at 150.
        /// </summary>
        private const int VALUE_OFFSET = 150;
        /// <summary>
        /// TICK and CROSS are the texts printed for true and false.
        /// </summary>
        private const String TICK = "[x]";
        private const String CROSS = "[  ]";
    }
}
