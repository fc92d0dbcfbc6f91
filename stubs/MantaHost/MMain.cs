// Stand-in for the host analysis application's main program. It does the host's part for the
// export plug-in and no more: loads an assay results file into the stand-in's data objects and
// hands them to MantaNet.ResultsExport, or opens an export config for editing.
using System;
using MantaNet;

namespace MantaHost
{
    public static class MMain
    {
        private const string Usage = "Usage: MMain export <results file> <export config path or name> <output file>\n       MMain edit <export config path or name>";

        public static int Main(string[] args)
        {
            if (args.Length == 4 && args[0] == "export")
            {
                var assayResults = new AssayResults();
                assayResults.FileLoad(args[1]);
                if (!assayResults.LoadedOK)
                {
                    Console.Error.WriteLine("Could not load the results file " + args[1]);
                    return 1;
                }
                var export = new ResultsExport();
                var message = export.Export(assayResults, args[2], args[3]);
                Console.WriteLine(message == "" ? "Exported to " + export.LastOutputFilePath : message);
                return message == "" ? 0 : 1;
            }
            if (args.Length == 2 && args[0] == "edit")
            {
                new ResultsExport().LaunchEditor(args[1]);
                return 0;
            }
            Console.Error.WriteLine(Usage);
            return 2;
        }
    }
}
