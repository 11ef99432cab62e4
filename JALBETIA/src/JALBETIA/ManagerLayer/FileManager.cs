/*
 * Moves configurations, logs and PDF documents between the program and disk through Windows Forms
 * file dialogs. Configurations are dictionaries keyed by CAN ID. BinaryFormatter writes them, and
 * reading passes every type named in the file through ConfigurationBinder. An empty path argument
 * means the user is asked through a dialog, and an empty returned path means the dialog was
 * cancelled or saving failed.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using JALBETIA.HardwareLayer;
using JALBETIA.Resources.Languages;
using PdfSharp.Pdf;

namespace JALBETIA.ManagerLayer
{
    public class FileManager
    {
        /// <summary>
        /// texts[0] and texts[1] name the control unit in the file name and the first line and are
        /// then removed. The remaining entries are written back to back with Write, so they must
        /// bring their own line breaks. Fewer than two entries throw ArgumentOutOfRangeException.
        /// </summary>
        public static void createAndSaveLogFile(List<string> texts)
        {
            var date = DateTime.Now.ToString();
            // The period shown runs from the current time to this fixed date.
            var diffDate = (new DateTime(2009, 1, 1)).ToString();

            var saveFileDialog = new SaveFileDialog {Title = strings._LOG_NAME};

            saveFileDialog.Filter = @"Text File (*.txt)|*.TXT";
            saveFileDialog.Filter += "|All Files (*.*)|*.*";

            saveFileDialog.InitialDirectory = ProductRegistration.SerialCode.GetMyDocumentsAppFolder();
            saveFileDialog.DefaultExt = "TXT";

            // ':' and '/' are replaced because they are not allowed in Windows file names.
            saveFileDialog.FileName = string.Concat("LOG ", texts[0], " ", texts[1], " ",
                date.Replace(':', '_').Replace('/', '_'), " - ", diffDate.Replace(':', '_').Replace('/', '_'));

            TextWriter writer = null;


            if (saveFileDialog.ShowDialog() == DialogResult.OK)
            {
                writer = new StreamWriter(saveFileDialog.FileName);
                if (writer != null)
                {
                    writer.WriteLine(string.Concat(strings._LOG_OF_CONTROL_UNIT, ": ", texts[0], " ", texts[1]));

                    texts.RemoveRange(0, 2);

                    writer.WriteLine();
                    writer.WriteLine(string.Concat(strings._PERIOD_OF_TIME, ": ", date));
                    writer.WriteLine("        " + strings._UNTIL + ": " + diffDate);

                    writer.WriteLine();

                    foreach (var line in texts)
                        writer.Write(line);

                    // Close after Dispose has no further effect. If the dialog is cancelled, no
                    // file is written.
                    writer.Dispose();
                    writer.Close();
                }
            }
        }

        /// <summary>
        /// With no path, the user picks a file, and cancelling gives an empty dictionary. Read and
        /// deserialization errors go to the caller.
        /// </summary>
        public static Dictionary<byte, Configuration> loadConfiguration(string filePath = "")
        {
            var configuration = new Dictionary<byte, Configuration>();
            if (filePath.Equals(""))
            {
                filePath = openFile();

                if (filePath != "")
                {
                    return readFromBinaryFile<Dictionary<byte, Configuration>>(filePath);
                }


                return configuration;
            }
            return readFromBinaryFile<Dictionary<byte, Configuration>>(filePath);
        }

        /// <summary>
        /// Starts in the personal documents folder with an em6 filter. Cancelling returns an empty
        /// string.
        /// </summary>
        public static string openFile()
        {
            var openFileDialog = (OpenFileDialog)getFileDialog(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "em6", false);

            var dialogResult = openFileDialog.ShowDialog();

            if (dialogResult != DialogResult.OK)
                return "";

            return openFileDialog.FileName;
        }

        /// <summary>
        /// Cancelling returns false. Write errors throw instead of returning false.
        /// </summary>
        public static bool saveConfigurations(Dictionary<byte, Configuration> configurations, string filePath = "")
        {
            if (filePath.Equals(""))
            {
                var saveFileDialog =
                    (SaveFileDialog)
                    getFileDialog(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "em6");

                var dialogResult = saveFileDialog.ShowDialog();

                if (dialogResult == DialogResult.OK)
                    return saveConfigurationToFile(configurations, saveFileDialog.FileName);

                return false;
            }
            return saveConfigurationToFile(configurations, filePath);
        }

        /// <summary>
        /// Returns the saved path, or an empty string after a cancel or a failed save. The document
        /// is disposed only after a successful save.
        /// </summary>
        public static string savePdfFileDialog(PdfDocument document, string filePath = "")
        {
            if (filePath.Equals(""))
            {
                var saveFileDialog =
                    (SaveFileDialog)
                    getFileDialog(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "pdf");

                var dialogResult = saveFileDialog.ShowDialog();

                if (dialogResult == DialogResult.OK)
                    filePath = savePdfFile(document, saveFileDialog.FileName);
            }
            else
            {
                filePath = savePdfFile(document, filePath);
            }
            return filePath;
        }

        private static FileDialog getFileDialog(string initialDirectory, string filter = "em6",
            bool isSaveFileDialog = true)
        {
            FileDialog fileDialog;

            if (!isSaveFileDialog)
                fileDialog = new OpenFileDialog();
            else
                fileDialog = new SaveFileDialog();

            fileDialog.InitialDirectory = initialDirectory;
            // Builds a filter such as "pdf Dateien (*.pdf)|*.pdf" from the extension.
            fileDialog.Filter = filter + " Dateien (*." + filter + ")|*." + filter;
            fileDialog.FilterIndex = 2;
            fileDialog.DefaultExt = filter;
            // RestoreDirectory puts the process's working directory back after the dialog closes.
            fileDialog.RestoreDirectory = true;
            return fileDialog;
        }

        private static T readFromBinaryFile<T>(string filePath)
        {
            using (Stream stream = File.Open(filePath, FileMode.Open))
            {
                // The binder is asked about every type named in the stream before the object is
                // built.
                var binaryFormatter = new BinaryFormatter {Binder = new ConfigurationBinder()};

                return (T) binaryFormatter.Deserialize(stream);
            }
        }

        /// <summary>
        /// Lets a configuration file name only the program's own types and the primitives, strings,
        /// arrays, lists, dictionaries and equality comparers they are made of; any other type stops
        /// the read with a SerializationException before it is created.
        /// </summary>
        private class ConfigurationBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Passing true makes an unknown type name throw instead of returning null.
                var type = Type.GetType(typeName + ", " + assemblyName, true);
                if (!isConfigurationType(type))
                {
                    throw new SerializationException(typeName);
                }
                return type;
            }

            private static bool isConfigurationType(Type type)
            {
                // An array is judged by its element type. A generic type needs every type argument
                // allowed, and then it must pass the checks below itself. Example: List<int>
                // passes because int is a primitive in the core library and List` lies in
                // System.Collections.Generic there.
                if (type.IsArray)
                {
                    return isConfigurationType(type.GetElementType());
                }
                if (type.IsGenericType && !type.GetGenericArguments().All(isConfigurationType))
                {
                    return false;
                }
                if (type.Assembly == typeof(FileManager).Assembly)
                {
                    return true;
                }
                return type.Assembly == typeof(object).Assembly &&
                       (type.IsPrimitive || type.IsEnum || type == typeof(object) || type == typeof(string) || type == typeof(decimal) ||
                        type.Namespace == "System.Collections.Generic" && (type.Name.StartsWith("List`") ||
                        type.Name.StartsWith("Dictionary`") || type.Name.StartsWith("KeyValuePair`") ||
                        type.Name.Contains("EqualityComparer")));
            }
        }

        private static bool saveConfigurationToFile(Dictionary<byte, Configuration> configurations, string filePath)
        {
            // Always returns true, and any write exception reaches the caller.
            writeToBinaryFile(filePath, configurations);

            return true;
        }

        private static string savePdfFile(PdfDocument document, string filePath)
        {
            try
            {
                document.Save(filePath);
            }
            catch (Exception e)
            {
                Console.WriteLine(e.ToString());
                MessageBox.Show(strings._NOT_SAVED + "  ------- " + e.ToString());
                return "";
            }
            document.Dispose();

            return filePath;
        }

        private static void writeToBinaryFile<T>(string filePath, T objectToWrite, bool append = false)
        {
            // Create overwrites an existing file, while append adds a further serialized object
            // after the existing contents.
            using (Stream stream = File.Open(filePath, append ? FileMode.Append : FileMode.Create))
            {
                var binaryFormatter = new BinaryFormatter();

                binaryFormatter.Serialize(stream, objectToWrite);
            }
        }
    }
}
