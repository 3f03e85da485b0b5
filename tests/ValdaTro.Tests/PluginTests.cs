using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ValdaTro.Tests
{
    public class PluginTests
    {
        // The sample family as the active document, as the host opens it
        internal static UIApplication Open(string fileName)
        {
            // Files resolve against the test's base directory; a .rfa path is read into a
            // FamilyManager, while a .rvt path is not read at all.
            return new UIApplication(new UIDocument(new Document(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, fileName))));
        }

        internal static RfaGeneratorViewModel Table()
        {
            return new RfaGeneratorViewModel { Revit = Open("Tisch.rfa") };
        }

        // The dialog on the sample family, shown, with its output file in a new empty folder
        internal static RfaGenerator ShownDialog(out string folder)
        {
            // A random name under the temp path gives each call a new empty folder.
            folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            var dialog = new RfaGenerator { Model = Table() };
            dialog.Model.OutputPath = Path.Combine(folder, "Ausgabe.rfa");
            // Show is not modal, so it returns and the test can press the buttons itself.
            dialog.Show();
            return dialog;
        }

        internal static T Find<T>(Control parent, string name) where T : Control
        {
            // Searches all descendants, and Single throws unless exactly one control has that
            // name.
            return (T)parent.Controls.Find(name, true).Single();
        }

        [Fact]
        public void OnStartupRegistersOneButtonThatRunsStartGuiCommand()
        {
            var application = new UIControlledApplication();
            var plugin = new Plugin();

            Assert.Equal(Result.Succeeded, plugin.OnStartup(application));

            // Single fails if OnStartup made no button, or more than one, across all panels. The
            // button's assembly is loaded from its AssemblyName, as the host's Press does.
            PushButton button = application.RibbonPanels.SelectMany(panel => panel.Items).Single();
            Assembly assembly = Assembly.LoadFrom(button.AssemblyName);
            Assert.Equal(typeof(StartGuiCommand), assembly.GetType(button.ClassName));
            Assert.Equal(typeof(StartGuiCommand), assembly.GetType(button.AvailabilityClassName));
            Assert.Equal(Result.Succeeded, plugin.OnShutdown(application));
        }

        [Fact]
        public void CommandIsAvailableOnlyInAFamilyDocument()
        {
            var command = new StartGuiCommand();

            Assert.True(command.IsCommandAvailable(Open("Tisch.rfa"), new CategorySet()));
            // A .rvt is not a family document, and a null active document, which the host passes
            // when given no argument, must also give false.
            Assert.False(command.IsCommandAvailable(Open("Projekt.rvt"), new CategorySet()));
            Assert.False(command.IsCommandAvailable(new UIApplication(null), new CategorySet()));
        }

        [Fact]
        public void ExecuteShowsOneRowPerEditableDoubleParameter()
        {
            string[] rows = null;
            bool allShown = false;
            EventHandler inspect = null;
            // The dialog is read from Application.Idle while its message loop runs. The handler
            // removes itself first so it runs only once, and closing the dialog lets Execute
            // return.
            inspect = (sender, e) =>
            {
                Application.Idle -= inspect;
                Form dialog = Application.OpenForms.Cast<Form>().Single();
                var panel = Find<FlowLayoutPanel>(dialog, "parametersPanel");
                // The rows count as shown only when the dialog is at least 800 wide and no row's
                // bottom passes the panel's height.
                allShown = dialog.Width >= 800 && panel.Controls.Cast<Control>().All(row => row.Bottom <= panel.Height);
                rows = panel.Controls.Cast<Control>()
                    .Select(row => string.Join(" ", Find<CheckBox>(row, "activateCheckBox").Text, Find<CheckBox>(row, "activateCheckBox").Checked,
                        Find<NumericUpDown>(row, "minimumControl").Value, Find<NumericUpDown>(row, "maximumControl").Value, Find<NumericUpDown>(row, "stepControl").Value))
                    .ToArray();
                dialog.Close();
            };
            Application.Idle += inspect;
            string message = null;

            Assert.Equal(Result.Succeeded, new StartGuiCommand().Execute(new ExternalCommandData(Open("Tisch.rfa")), ref message, new ElementSet()));

            // Each row reads label, checked, minimum, maximum and steps. Plattenstaerke is listed
            // but unchecked, with 0, 0 and 1.
            Assert.Equal(new[] { "Breite True 600 2400 10", "Plattenstaerke False 0 0 1", "Tiefe True 400 1600 10" }, rows);
            Assert.True(allShown);
        }
    }
}
