// Stand-in for the host analysis application's expression parser (MPARSELib). The host's parser
// is not rebuilt: this one keeps the properties that the plug-in sets and evaluates arithmetic
// alone (numbers, + - * / and parentheses, through System.Data's DataTable.Compute). Anything else
// fails with ErrorMessage set.
using System;
using System.Data;
using System.Globalization;
using System.Text.RegularExpressions;

namespace MPARSELib
{
    public class Parser
    {
        private static readonly Regex Arithmetic = new Regex(@"^[0-9.\s+\-*/()]+$");

        public object RawData { get; set; }
        public object CalcData { get; set; }
        public object Template { get; set; }
        public object Transforms { get; set; }
        public int NumAvailableTransforms { get; set; }
        public int DefaultMatrix { get; set; }
        public int DefaultPlate { get; set; }
        public int PlateNum { get; set; }
        public bool WellAssociated { get; set; }

        /// <summary>The reason the last Parse failed; empty after a success.</summary>
        public string ErrorMessage { get; private set; }

        public bool Parse(string expression, out double result)
        {
            result = double.NaN;
            ErrorMessage = "";
            if (expression == null || !Arithmetic.IsMatch(expression))
            {
                ErrorMessage = string.Format("Cannot evaluate '{0}': only arithmetic is supported", expression);
                return false;
            }
            try
            {
                result = Convert.ToDouble(new DataTable().Compute(expression, null), CultureInfo.InvariantCulture);
                return true;
            }
            catch (Exception ex)
            {
                ErrorMessage = ex.Message;
                return false;
            }
        }
    }
}
