/*
 * Runs generation end to end on the sample family and checks the families it writes. There is one
 * file per combination of the active rows' step values, named after the family and those values.
 * The files go beside the output path, or beside the family when there is none. The failures
 * handling must drop warnings and roll back on errors. Each run writes into a fresh temporary
 * folder, so a listing shows only what that run wrote.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Xunit;
using static ValdaTro.Tests.PluginTests;

namespace ValdaTro.Tests
{
    public class GenerateTests
    {
        /// <summary>
        /// Sets a row through its controls, as a user would, so the values reach the model only
        /// through the binding.
        /// </summary>
        private static void SetRow(Control row, decimal minimum, decimal maximum, decimal steps)
        {
            Find<NumericUpDown>(row, "minimumControl").Value = minimum;
            Find<NumericUpDown>(row, "maximumControl").Value = maximum;
            Find<NumericUpDown>(row, "stepControl").Value = steps;
        }

        [Fact]
        public void OkWritesOneFamilyForEveryCombinationOfSteps()
        {
            RfaGenerator dialog = ShownDialog(out string folder);
            Control[] rows = Find<FlowLayoutPanel>(dialog, "parametersPanel").Controls.Cast<Control>().ToArray();
            // Breite 1000 to 1200 in 2 steps gives 1000 and 1200, and Tiefe 600 to 800 in 3 steps
            // gives 600, 700 and 800. The unchecked Plattenstaerke row adds no value, so 2 × 3 = 6
            // files are named Tisch-Breite-Tiefe.rfa.
            SetRow(rows[0], 1000, 1200, 2);
            SetRow(rows[2], 600, 800, 3);

            Find<Button>(dialog, "okButton").PerformClick();

            Assert.True(dialog.IsDisposed);
            Assert.Equal(new[] { "Tisch-1000-600.rfa", "Tisch-1000-700.rfa", "Tisch-1000-800.rfa", "Tisch-1200-600.rfa", "Tisch-1200-700.rfa", "Tisch-1200-800.rfa" },
                Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(name => name));
            FamilyManager family = new Document(Path.Combine(folder, "Tisch-1200-700.rfa")).FamilyManager;
            double?[] values = family.Parameters.Cast<FamilyParameter>().Select(family.CurrentType.AsDouble).ToArray();
            Assert.Equal(1200 / 304.8, values[0].Value, 12);
            Assert.Equal(700 / 304.8, values[1].Value, 12);
            Assert.Equal(new double?[] { null, 3.6089238845144354, 2.4606299212598426, 4 }, values.Skip(2));
        }

        [Fact]
        public void WithoutOutputFileTheFamiliesGoBesideTheFamily()
        {
            string folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            // The family is copied into an empty folder so that the file written beside it is the
            // only other one listed.
            File.Copy(Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory, "Tisch.rfa"), Path.Combine(folder, "Tisch.rfa"));
            var table = new RfaGeneratorViewModel { Revit = Open(Path.Combine(folder, "Tisch.rfa")) };
            // With one step each, a row gives only its minimum, 600 and 400, hence the single name
            // Tisch-600-400.rfa.
            table.Parameters[0].NumSteps = 1;
            table.Parameters[2].NumSteps = 1;

            table.Run();

            Assert.Equal(new[] { "Tisch.rfa", "Tisch-600-400.rfa" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(name => name));
        }

        [Fact]
        public void RowWithOneStepGivesItsMinimum()
        {
            DoubleParameterRangeSelectorViewModel breite = Table().Parameters[0];
            breite.NumSteps = 1;

            // Step 0 of a one-step row is the minimum, 600 mm, checked to 9 decimal places.
            Assert.Equal(600, breite.CalculateStepValue(0), 9);
        }

        [Theory]
        [InlineData(FailureSeverity.Warning, TransactionStatus.Committed, 1000)]
        [InlineData(FailureSeverity.Error, TransactionStatus.RolledBack, 1200)]
        public void WarningsAreDroppedAndErrorsRollBack(FailureSeverity severity, TransactionStatus status, double breiteAfter)
        {
            RfaGeneratorViewModel table = Table();
            Document document = table.ActiveDocument.Document;
            FamilyParameter breite = table.Parameters[0].RevitParameter;
            // Start must come before Set because Start records each parameter's current value for
            // a rollback and clears earlier failures. The view model itself is the preprocessor to
            // which Commit hands the posted failures.
            using (var transaction = new Transaction(document, "Test"))
            {
                transaction.Start();
                transaction.GetFailureHandlingOptions().SetFailuresPreprocessor(table);
                document.FamilyManager.Set(breite, 1000 / 304.8);
                document.PostFailure(new FailureMessage(FailureSeverity.Warning));
                document.PostFailure(new FailureMessage(severity));

                // Two warnings are deleted and the transaction commits, keeping 1000 mm. An error
                // makes Commit roll back to the value recorded at Start, 1200 mm in the sample.
                // Dispose then does nothing, since the status is no longer Started.
                Assert.Equal(status, transaction.Commit());
            }
            Assert.Equal(breiteAfter, UnitUtils.ConvertFromInternalUnits(document.FamilyManager.CurrentType.AsDouble(breite).Value, DisplayUnitType.DUT_MILLIMETERS), 9);
        }
    }
}
