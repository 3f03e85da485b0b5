/*
 * Checks, without Revit, how the dialog and its parameter rows bind to their view models: a change
 * on either side shows on the other, a row keeps its selected range inside its limits and its step
 * count at least 1, and Cancel writes no file. Each test builds its own dialog or row on the
 * sample family through the helpers in PluginTests.
 */
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static ValdaTro.Tests.PluginTests;

namespace ValdaTro.Tests
{
    public class DialogTests
    {
        [Fact]
        public void ChangedOutputPathShowsInItsBox()
        {
            // Only the model is changed here, so the box's text can come only through the binding
            // from the view model to the control.
            using (RfaGenerator dialog = new RfaGenerator { Model = Table() })
            {
                dialog.Model.OutputPath = "Ausgabe.rfa";

                Assert.Equal("Ausgabe.rfa", Find<TextBox>(dialog, "targetSelectionDisplay").Text);
            }
        }

        [Fact]
        public void RowHoldsItsRangeWithinTheLimits()
        {
            using (var row = new DoubleParameterRangeSelector { Model = Table().Parameters[0] })
            {
                DoubleParameterRangeSelectorViewModel breite = row.Model;
                var minimum = Find<NumericUpDown>(row, "minimumControl");
                var maximum = Find<NumericUpDown>(row, "maximumControl");

                // The sample's Breite row starts at 600 to 2400: a minimum of 3000 stops at the
                // selected maximum 2400, a maximum of 100 then stops at that minimum 2400, and -5
                // stops at the lower limit 0.
                breite.SelMinValue = 3000;
                Assert.Equal(2400m, minimum.Value);
                breite.SelMaxValue = 100;
                Assert.Equal(2400m, maximum.Value);
                breite.SelMinValue = -5;
                Assert.Equal(0m, minimum.Value);

                // Raising the lower limit to 2500 drags the control's Minimum and both selected
                // values up with it; lowering the upper limit to 2000, below that, then pulls all
                // four down to 2000.
                breite.AbsMinValue = 2500;
                Assert.Equal(new[] { 2500m, 2500m, 2500m }, new[] { minimum.Minimum, minimum.Value, maximum.Value });
                breite.AbsMaxValue = 2000;
                Assert.Equal(new[] { 2000m, 2000m, 2000m, 2000m }, new[] { minimum.Minimum, minimum.Value, maximum.Value, maximum.Maximum });

                breite.NumSteps = 0;
                Assert.Equal(1m, Find<NumericUpDown>(row, "stepControl").Value);
            }
        }

        [Fact]
        public void BindingKeepsTheRangeWhenTheLimitsMoveAboveTheControls()
        {
            // The limit moves before the row is bound, so binding meets a limit of 150 below the
            // selection, and the selection must stay 600 to 2400 in both model and controls.
            DoubleParameterRangeSelectorViewModel breite = Table().Parameters[0];
            breite.AbsMinValue = 150;

            using (var row = new DoubleParameterRangeSelector { Model = breite })
            {
                Assert.Equal(new[] { 600.0, 2400.0 }, new[] { breite.SelMinValue, breite.SelMaxValue });
                Assert.Equal(new[] { 600m, 2400m }, new[] { Find<NumericUpDown>(row, "minimumControl").Value, Find<NumericUpDown>(row, "maximumControl").Value });
            }
        }

        [Fact]
        public void RowControlsChangeTheRow()
        {
            using (var row = new DoubleParameterRangeSelector { Model = Table().Parameters[0] })
            {
                // Edits made in the controls must reach the model, and unchecking the row must
                // make its minimum box read-only.
                Find<NumericUpDown>(row, "maximumControl").Value = 1000;
                Find<NumericUpDown>(row, "stepControl").Value = 3;
                Find<CheckBox>(row, "activateCheckBox").Checked = false;

                Assert.Equal(1000, row.Model.SelMaxValue);
                Assert.Equal(3, row.Model.NumSteps);
                Assert.False(row.Model.Activated);
                Assert.True(Find<NumericUpDown>(row, "minimumControl").ReadOnly);
            }
        }

        [Fact]
        public void CancelClosesTheDialogAndWritesNothing()
        {
            RfaGenerator dialog = ShownDialog(out string folder);

            Find<Button>(dialog, "cancelButton").PerformClick();

            Assert.True(dialog.IsDisposed);
            Assert.Empty(Directory.GetFiles(folder));
        }
    }
}
