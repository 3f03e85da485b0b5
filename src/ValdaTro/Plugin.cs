using System;
using System.Reflection;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Events;

namespace ValdaTro
{
    /// <summary>
    /// An external application has access to the Revit user interface by way of a UIControlledApplication object, 
    /// supplied to the OnStartup method. This object allows the external application to attach event handlers, 
    /// create custom ribbon panels and controls, and so on.
    /// </summary>
    public class Plugin : IExternalApplication
    {
        /// <summary>
        /// Called when Revit starts up, after the user interface has been loaded.
        /// </summary>
        public virtual Result OnStartup(UIControlledApplication application)
        {
            // The same string names both the ribbon tab and the panel placed on it.
            string fullname = "RFA Generator";

            application.CreateRibbonTab(fullname);
            RibbonPanel panel = application.CreateRibbonPanel(fullname, fullname);
            // Revit finds the command by assembly path and full type name, so renaming or moving
            // StartGuiCommand breaks this button.
            PushButton button = panel.AddItem(new PushButtonData("CNSRFA_0", "RFA Generator", GetType().Assembly.Location, "ValdaTro.StartGuiCommand")) as PushButton;
            // The same class also decides availability, so the button stays disabled outside
            // family documents.
            button.AvailabilityClassName = "ValdaTro.StartGuiCommand";
            button.LongDescription = "Startet den Rentadex RFA Generator auf dem aktuellen Familiendokument";
          
            return Result.Succeeded;
        }

        /// <summary>
        /// Called when Revit is about to exit.
        /// </summary>
        public virtual Result OnShutdown(UIControlledApplication application)
        {
            return Result.Succeeded;
        }
    }

    /// <summary>
    /// With manual mode, Revit opens no transaction here, so any document change must start its
    /// own.
    /// </summary>
    [Autodesk.Revit.Attributes.Transaction(TransactionMode.Manual)]
    public class StartGuiCommand : IExternalCommand, IExternalCommandAvailability
    {
        /// <summary>
        /// Any exception returns Failed without setting message.
        /// </summary>
        public virtual Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            try
            {
                RfaGeneratorViewModel model = new RfaGeneratorViewModel();
                model.Revit = commandData.Application;
                RfaGenerator gui = new RfaGenerator();
                gui.Model = model;
                gui.ShowDialog();
                
                return Result.Succeeded;
            }
            catch (Exception)
            {
                return Result.Failed;
            }
        }
        
        /// <summary>
        /// This returns false with no active document, and otherwise true only for a family
        /// document.
        /// </summary>
        public virtual bool IsCommandAvailable(UIApplication applicationData, CategorySet selectedCategories)
        {
            if (applicationData.ActiveUIDocument == null)
                return false;
            else
                return applicationData.ActiveUIDocument.Document.IsFamilyDocument;                
        }
    }
}
