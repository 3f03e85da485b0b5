// Stands in for Autodesk Revit: the part of the Revit API (namespaces Autodesk.Revit.UI and
// Autodesk.Revit.Attributes) that the RFA Generator and the stand-in host call, and no more.
// The ribbon only records the panels and push buttons, so that the host can press them.

using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode { Manual }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        /// <summary>
        /// The mode is dropped in this stub, unlike Revit, whose attribute keeps it in its Mode
        /// property.
        /// </summary>
        public TransactionAttribute(TransactionMode mode)
        {
        }
    }
}

namespace Autodesk.Revit.UI
{
    public enum Result { Succeeded, Failed }

    public interface IExternalApplication
    {
        Result OnStartup(UIControlledApplication application);
        Result OnShutdown(UIControlledApplication application);
    }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public interface IExternalCommandAvailability
    {
        bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories);
    }

    public class UIControlledApplication
    {
        private readonly Dictionary<string, List<RibbonPanel>> tabs = new Dictionary<string, List<RibbonPanel>>();

        public void CreateRibbonTab(string tabName)
        {
            tabs.Add(tabName, new List<RibbonPanel>());
        }

        public RibbonPanel CreateRibbonPanel(string tabName, string panelName)
        {
            var panel = new RibbonPanel();
            tabs[tabName].Add(panel);
            return panel;
        }

        // The panels of all tabs, for the host
        public IEnumerable<RibbonPanel> RibbonPanels => tabs.Values.SelectMany(panels => panels);
    }

    public class RibbonPanel
    {
        public List<PushButton> Items { get; } = new List<PushButton>();

        /// <summary>
        /// This stub returns the PushButton itself, whereas Revit's AddItem returns a RibbonItem
        /// that callers cast.
        /// </summary>
        public PushButton AddItem(PushButtonData itemData)
        {
            var button = new PushButton(itemData);
            Items.Add(button);
            return button;
        }
    }

    public class PushButtonData
    {
        /// <summary>
        /// This stub ignores the name and text, unlike Revit, which keeps them as the button's Name
        /// and Text.
        /// </summary>
        public PushButtonData(string name, string text, string assemblyName, string className)
        {
            AssemblyName = assemblyName;
            ClassName = className;
        }

        public string AssemblyName { get; }
        public string ClassName { get; }
    }

    public class PushButton
    {
        public PushButton(PushButtonData data)
        {
            AssemblyName = data.AssemblyName;
            ClassName = data.ClassName;
        }

        public string AssemblyName { get; }
        public string ClassName { get; }
        public string AvailabilityClassName { get; set; }
        public string LongDescription { get; set; }
    }

    public class UIApplication
    {
        public UIApplication(UIDocument activeUIDocument)
        {
            ActiveUIDocument = activeUIDocument;
        }

        public UIDocument ActiveUIDocument { get; }
    }

    public class UIDocument
    {
        public UIDocument(Document document)
        {
            Document = document;
        }

        public Document Document { get; }
    }

    public class ExternalCommandData
    {
        public ExternalCommandData(UIApplication application)
        {
            Application = application;
        }

        public UIApplication Application { get; }
    }
}
