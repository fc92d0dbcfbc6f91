/*
 * Checks the static position arithmetic of Results, and checks that a full sample export config
 * deserialises into the ExportConfig classes with each optional part read as expected.
 */
using System;
using System.IO;
using System.Linq;
using MantaNet.MantaAccess;
using MantaNet.Utility;
using Xunit;

namespace Tests
{
    /// <summary>
    /// Positions are zero-based and run row by row. The row letter comes from zPos / width and the
    /// column from zPos % width + 1, so 95 on a 12-wide plate is row 7, H, column 12.
    /// </summary>
    public class PositionTests
    {
        [Theory]
        [InlineData(0, 12, "A1")]
        [InlineData(11, 12, "A12")]
        [InlineData(12, 12, "B1")]
        [InlineData(13, 12, "B2")]
        [InlineData(95, 12, "H12")]
        [InlineData(5, 4, "B2")]
        public void PositionIdsNameRowLetterThenColumn(int zPos, int width, string id)
        {
            Assert.Equal(id, Results.GetPositionId(zPos, width));
        }

        [Fact]
        public void ColumnsAndRowsAreOneBased()
        {
            // Row and column come back one-based; a width of zero divides by zero.
            Assert.Equal(1, Results.GetColFromPos(12, 12));
            Assert.Equal(2, Results.GetRowFromPos(12, 12));
            Assert.Equal(12, Results.GetColFromPos(11, 12));
            Assert.Equal(1, Results.GetRowFromPos(11, 12));
            Assert.Throws<DivideByZeroException>(() => Results.GetColFromPos(1, 0));
        }

        [Fact]
        public void RowsPastZHaveNoLetter()
        {
            // Row 25 is Z; row 26 has no letter and throws NotImplementedException.
            Assert.Equal("Z1", Results.GetPositionId(25, 1));
            Assert.Throws<NotImplementedException>(() => Results.GetPositionId(26, 1));
        }
    }

    public class ExportConfigTests
    {
        /// <summary>
        /// Samples sit in a samples folder beside the test binaries; a rooted name comes back
        /// unchanged from Path.Combine.
        /// </summary>
        internal static string Sample(string name)
        {
            return Path.Combine(AppContext.BaseDirectory, "samples", name);
        }

        [Fact]
        public void FullExportConfigDeserialises()
        {
            var config = FileHelpers.Deserialize<ExportConfig>(Sample("Replicates.exportconfig"));

            Assert.Equal(":", config.Fields.Separator);
            Assert.Equal(new[] { "Dilution", "Operator", "Report", "Mean", "Batch" }, config.Fields.Field.Select(f => f.Title));
            Assert.Equal(2, config.Fields.Field[0].Matrix);
            // A field without a matrix reads as 0.
            Assert.Equal(0, config.Fields.Field[1].Matrix);
            Assert.Equal("Exported from the sample results.", config.Text);

            var transform = config.TransformOutputs.Single();
            Assert.True(transform.All);
            Assert.Equal(ExportConfigTransformType.Expression, transform.Type);
            // ItemsElementName runs parallel to Items and names what each entry is, so Items[0] is
            // the expression text.
            Assert.Equal(new[] { ItemsChoiceType2.Expression, ItemsChoiceType2.AppliesTo, ItemsChoiceType2.Item }, transform.ItemsElementName);
            Assert.Equal("Unknown / 2", transform.Items[0]);

            var table = config.Table.Single();
            Assert.Equal("Standard,Unknown", table.SampleTypes);
            Assert.Equal(ExportConfigTableFormat.ReplicatesThenAverage, table.Format);
            Assert.True(table.OrderSpecified);
            Assert.Equal(ExportConfigTableOrder.Group, table.Order);
            Assert.True(table.IncludeHeadings);
            // Each *Specified flag tells whether the optional attribute was present, so an absent
            // ColumnSeparator is told apart from a default value.
            Assert.False(table.ColumnSeparatorSpecified);
            Assert.True(table.IncludeFlaggedGroupsSpecified && table.IncludeFlaggedGroups);
            Assert.False(table.IncludeSampleIDsColumnSpecified);
            Assert.True(table.IncludePositionIDsColumnSpecified && table.IncludePositionIDsColumn);
            Assert.Equal("Standard 1", table.TextSubstitute.Single(t => t.Original == "STD-1").ReplaceWith);
            Assert.True(table.Columns[1].MatrixSpecified);
            Assert.Equal(2, table.Columns[1].Matrix);
            Assert.False(table.Columns[2].MatrixSpecified || table.Columns[2].TransformTableDataSpecified);
            Assert.StartsWith("{SampleID}", table.Columns[2].Text);
        }
    }
}
