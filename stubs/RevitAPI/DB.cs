// Stands in for Autodesk Revit: the part of the Revit API (namespace Autodesk.Revit.DB) that the
// RFA Generator and the stand-in host call, and no more. Revit's geometry and regeneration are not
// rebuilt: a family is only its parameters, and failures are only those that a caller posts.
//
// A stand-in family (.rfa) is a text file, one family parameter a line, its fields separated by ';':
//   name;storage type;unit type;display unit type;current value;formula;read-only
// for example "Breite;Double;UT_Length;DUT_MILLIMETERS;3.937007874015748;;false" (1200 mm).
// The current value is in Revit's internal units (feet for lengths), empty where the family's
// current type has no value; the formula is empty where there is none; read-only is true or false.
// Empty lines and lines starting with '#' are skipped. A .rvt file is a project document: it is
// not read and has no FamilyManager.

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace Autodesk.Revit.DB
{
    public enum StorageType { Integer, Double }

    public enum UnitType { UT_Undefined, UT_Custom, UT_Length, UT_Number }

    public enum DisplayUnitType { DUT_GENERAL, DUT_MILLIMETERS }

    public static class UnitUtils
    {
        // Internal units are feet for lengths (and radians for angles)
        private static double UnitsPerInternalUnit(DisplayUnitType displayUnit)
        {
            switch (displayUnit)
            {
                case DisplayUnitType.DUT_MILLIMETERS:
                    return 304.8;
                default:
                    throw new ArgumentException("Not a unit of the stand-in: " + displayUnit);
            }
        }

        public static double ConvertFromInternalUnits(double value, DisplayUnitType displayUnit)
        {
            return value * UnitsPerInternalUnit(displayUnit);
        }

        public static double ConvertToInternalUnits(double value, DisplayUnitType displayUnit)
        {
            return value / UnitsPerInternalUnit(displayUnit);
        }
    }

    public class Document
    {
        internal readonly List<FailureMessage> Failures = new List<FailureMessage>();

        public Document(string pathName)
        {
            PathName = pathName;
            IsFamilyDocument = Path.GetExtension(pathName).Equals(".rfa", StringComparison.OrdinalIgnoreCase);
            if (IsFamilyDocument)
                FamilyManager = new FamilyManager(File.ReadAllLines(pathName));
        }

        public string PathName { get; }
        public bool IsFamilyDocument { get; }
        public FamilyManager FamilyManager { get; }

        // In Revit, regeneration posts failures too
        public void PostFailure(FailureMessage message)
        {
            Failures.Add(message);
        }

        public void SaveAs(string filepath, SaveAsOptions options)
        {
            if (File.Exists(filepath) && !options.OverwriteExistingFile)
                throw new IOException("The file exists already: " + filepath);
            var lines = new List<string> { "# name;storage type;unit type;display unit type;current value;formula;read-only" };
            foreach (FamilyParameter parameter in FamilyManager.Parameters)
                lines.Add(string.Join(";", parameter.Fields));
            File.WriteAllLines(filepath, lines);
        }
    }

    public class SaveAsOptions
    {
        public bool OverwriteExistingFile { get; set; }
    }

    public class FamilyManager
    {
        internal FamilyManager(IEnumerable<string> lines)
        {
            foreach (string line in lines)
            {
                if (line.Trim().Length > 0 && !line.StartsWith("#"))
                    Parameters.Items.Add(new FamilyParameter(line.Split(';')));
            }
        }

        public FamilyParameterSet Parameters { get; } = new FamilyParameterSet();
        public FamilyType CurrentType { get; } = new FamilyType();

        public void Set(FamilyParameter familyParameter, double value)
        {
            familyParameter.Fields[4] = value.ToString("R", CultureInfo.InvariantCulture);
        }
    }

    public class FamilyParameterSet : IEnumerable
    {
        internal readonly List<FamilyParameter> Items = new List<FamilyParameter>();

        public int Size => Items.Count;

        public IEnumerator GetEnumerator()
        {
            return Items.GetEnumerator();
        }
    }

    public class FamilyParameter
    {
        // The fields of its line in the stand-in family file
        internal readonly string[] Fields;

        internal FamilyParameter(string[] fields)
        {
            Fields = fields;
            Definition = new Definition(fields[0], Parse<UnitType>(fields[2]));
        }

        public Definition Definition { get; }
        public StorageType StorageType => Parse<StorageType>(Fields[1]);
        public DisplayUnitType DisplayUnitType => Parse<DisplayUnitType>(Fields[3]);
        public string Formula => Fields[5];
        public bool IsDeterminedByFormula => Formula.Length > 0;
        public bool IsReadOnly => bool.Parse(Fields[6]);

        private static T Parse<T>(string name)
        {
            return (T)Enum.Parse(typeof(T), name);
        }
    }

    public class Definition
    {
        public Definition(string name, UnitType unitType)
        {
            Name = name;
            UnitType = unitType;
        }

        public string Name { get; }
        public UnitType UnitType { get; }
    }

    // The family's current type: the stand-in family has only the one
    public class FamilyType
    {
        public double? AsDouble(FamilyParameter familyParameter)
        {
            string value = familyParameter.Fields[4];
            return value.Length == 0 ? (double?)null : double.Parse(value, CultureInfo.InvariantCulture);
        }
    }

    public enum TransactionStatus { Started, Committed, RolledBack }

    public class Transaction : IDisposable
    {
        private readonly Document document;
        private FailureHandlingOptions failureHandlingOptions = new FailureHandlingOptions();
        private readonly List<string> valuesBeforeStart = new List<string>();
        private TransactionStatus status;

        public Transaction(Document document, string name)
        {
            this.document = document;
        }

        public TransactionStatus Start()
        {
            foreach (FamilyParameter parameter in document.FamilyManager.Parameters)
                valuesBeforeStart.Add(parameter.Fields[4]);
            document.Failures.Clear();
            return status = TransactionStatus.Started;
        }

        public FailureHandlingOptions GetFailureHandlingOptions()
        {
            return failureHandlingOptions;
        }

        public void SetFailureHandlingOptions(FailureHandlingOptions options)
        {
            failureHandlingOptions = options;
        }

        // Hands the failures posted since Start to the failures preprocessor
        public TransactionStatus Commit()
        {
            IFailuresPreprocessor preprocessor = failureHandlingOptions.FailuresPreprocessor;
            if (document.Failures.Count > 0 && preprocessor != null
                && preprocessor.PreprocessFailures(new FailuresAccessor(document.Failures)) == FailureProcessingResult.ProceedWithRollBack)
                return RollBack();
            return status = TransactionStatus.Committed;
        }

        private TransactionStatus RollBack()
        {
            int i = 0;
            foreach (FamilyParameter parameter in document.FamilyManager.Parameters)
                parameter.Fields[4] = valuesBeforeStart[i++];
            return status = TransactionStatus.RolledBack;
        }

        public void Dispose()
        {
            if (status == TransactionStatus.Started)
                RollBack();
        }
    }

    public class FailureHandlingOptions
    {
        internal IFailuresPreprocessor FailuresPreprocessor { get; private set; }

        public FailureHandlingOptions SetFailuresPreprocessor(IFailuresPreprocessor preprocessor)
        {
            FailuresPreprocessor = preprocessor;
            return this;
        }
    }

    public interface IFailuresPreprocessor
    {
        FailureProcessingResult PreprocessFailures(FailuresAccessor failuresAccessor);
    }

    public enum FailureProcessingResult { Continue, ProceedWithRollBack }

    public enum FailureSeverity { Warning, Error }

    public class FailureMessage
    {
        public FailureMessage(FailureSeverity severity)
        {
            Severity = severity;
        }

        public FailureSeverity Severity { get; }
    }

    public class FailuresAccessor
    {
        private readonly List<FailureMessage> failures;

        internal FailuresAccessor(List<FailureMessage> failures)
        {
            this.failures = failures;
        }

        public void DeleteAllWarnings()
        {
            failures.RemoveAll(failure => failure.Severity == FailureSeverity.Warning);
        }

        public IList<FailureMessage> GetFailureMessages()
        {
            return failures;
        }
    }

    public class ElementSet
    {
    }

    public class CategorySet
    {
    }
}

namespace Autodesk.Revit.DB.Events
{
    // Declared so that the namespace exists for the add-in's using directive
    public class RevitAPIEventArgs : EventArgs
    {
    }
}
