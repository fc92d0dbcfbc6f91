/*
 * Loads a results file from disk into a Results wrapper through a COM assay-results object created
 * from its class ID at run time. LoadResults checks that the file exists, creates the object, and
 * loads the file inside an impersonation scope opened on the preferences object. It turns any load
 * problem into Manta2FileLoadException.
 */
using System;
using System.Linq;
using System.IO;
using MantaNet.Utility;
using System.Runtime.InteropServices;
using MADMINLib;
using MCOMMONLib;
using System.Windows.Forms;
using MASSDATALib;
using MantaNet.MantaAccess;

namespace MantaNet.Utility
{
    public class Manta2FileHelpers
    {
        [Serializable]
        public class Manta2FileLoadException : ApplicationException
        {
            public Manta2FileLoadException() { }
            public Manta2FileLoadException(string message) : base(message) { }
            public Manta2FileLoadException(string message, Exception inner) : base(message, inner) { }
            protected Manta2FileLoadException(
              System.Runtime.Serialization.SerializationInfo info,
              System.Runtime.Serialization.StreamingContext context)
                : base(info, context) { }
        }

        /// <summary>
        /// The impersonation is ended on each way out of the load, success or failure, before
        /// returning or throwing. The load exception itself is not kept; only the path goes into
        /// the message. Results is built with false as its second argument, where ResultsExport
        /// passes its UseNextUncalculatedVersion setting.
        /// </summary>
        public static Results LoadResults(string filePath)
        {
            var mp = new MantaPreferences();
            if (!File.Exists(filePath))
            {
                throw new FileNotFoundException(filePath);
            }
            // load the MASS file
            var ar = CreateAssayResults();

            var persist = (IDazFilePersist)ar;
            mp.ImpersonationForAssayData(filePath);
            try
            {
                persist.FileLoad(filePath);
            }
            catch (Exception)
            {
                mp.ImpersonationForAssayDataEnd();
                throw new Manta2FileLoadException("Manta FileLoad error: " + filePath);
            }
            // A load that returns without throwing is still rejected when LoadedOK is false.
            if (!persist.LoadedOK)
            {
                mp.ImpersonationForAssayDataEnd();
                throw new Manta2FileLoadException("Manta2 LoadedOK is false: " + filePath);
            }
            mp.ImpersonationForAssayDataEnd();

            return new Results(ar, false);
        }

        private static AssayResults CreateAssayResults()
        {
            // Manta uses early binding, and IF Manta2 is referenced there is an error loading Manta2
            // hence using late binding
            AssayResults ar = null;
            try
            {
                // The type is looked up by class ID at run time, so a failure shows up here as a
                // COMException rather than at build time.
                ar = (AssayResults)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("C3E48512-243C-11D5-8499-0050DAE00239")));
            }
            catch (System.Runtime.InteropServices.COMException cex)
            {
                // 0x80040154 means the COM class is not registered, which is reported as a
                // platform-target hint. Any other COM error is passed on as it is.
                if (cex.Message.Contains("0x80040154"))
                {
                    throw new System.InvalidProgramException("Ensure that the project's platform target is set to x86 (and not Any)");
                }
                throw;
            }
            return ar;
        }

    }
}
