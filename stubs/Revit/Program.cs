// Stands in for Autodesk Revit: a short host program that does Revit's part for an add-in and no
// more. It reads the .addin manifests beside it, loads the assembly each names, creates its
// application class and calls OnStartup; opens the stand-in file given as its argument as the
// active document; presses each push button that OnStartup created (the availability class first,
// then the command) and prints the answer; then calls OnShutdown.

using System;
using System.IO;
using System.Reflection;
using System.Xml;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace Revit
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            foreach (string manifestPath in Directory.GetFiles(AppDomain.CurrentDomain.BaseDirectory, "*.addin"))
            {
                var manifest = new XmlDocument();
                manifest.Load(manifestPath);
                foreach (XmlElement addIn in manifest.SelectNodes("/RevitAddIns/AddIn[@Type='Application']"))
                {
                    Assembly assembly = Assembly.LoadFrom(Path.Combine(Path.GetDirectoryName(manifestPath), addIn["Assembly"].InnerText));
                    var application = (IExternalApplication)assembly.CreateInstance(addIn["FullClassName"].InnerText);
                    var controlledApplication = new UIControlledApplication();
                    Console.WriteLine("OnStartup: " + application.OnStartup(controlledApplication));

                    var uiApplication = new UIApplication(args.Length > 0 ? new UIDocument(new Document(Path.GetFullPath(args[0]))) : null);
                    foreach (RibbonPanel panel in controlledApplication.RibbonPanels)
                    {
                        foreach (PushButton button in panel.Items)
                            Press(button, uiApplication);
                    }
                    Console.WriteLine("OnShutdown: " + application.OnShutdown(controlledApplication));
                }
            }
        }

        private static void Press(PushButton button, UIApplication uiApplication)
        {
            Assembly assembly = Assembly.LoadFrom(button.AssemblyName);
            var availability = (IExternalCommandAvailability)assembly.CreateInstance(button.AvailabilityClassName);
            if (!availability.IsCommandAvailable(uiApplication, new CategorySet()))
            {
                Console.WriteLine(button.ClassName + ": command unavailable");
                return;
            }
            var command = (IExternalCommand)assembly.CreateInstance(button.ClassName);
            string message = "";
            Console.WriteLine(button.ClassName + ": " + command.Execute(new ExternalCommandData(uiApplication), ref message, new ElementSet()));
        }
    }
}
