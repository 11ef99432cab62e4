// Stand-in for the updater, the maker's own separate program that the update check downloads and starts
// (built by the build, served as www/EMB8000_6/files/Updater.dat). It updates nothing: it writes the
// argument it was started with (the program's folder) to Updater.started beside itself and ends.
using System.IO;
using System.Reflection;

static class Updater
{
    static void Main(string[] args)
    {
        File.WriteAllText(Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "Updater.started"), string.Join(" ", args));
    }
}
