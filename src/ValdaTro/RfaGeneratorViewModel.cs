/*
 * Produces a series of family files from the active Revit family document by stepping through
 * value ranges of its numeric parameters. Setting Revit builds one range view model for each
 * writable, formula-free Double parameter, sorted by name, and takes the base file name from the
 * document path. Run visits every combination of step indices of the activated parameters in
 * odometer order. For each combination it sets the values in a transaction and, if the commit
 * succeeds, saves the document under a name built from the base name and the values. The class
 * also serves as the transaction's failure preprocessor.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;

namespace ValdaTro
{
  public class RfaGeneratorViewModel : INotifyPropertyChanged, IFailuresPreprocessor
  {
    private UIApplication m_revit;
    private List<DoubleParameterRangeSelectorViewModel> m_parametersVM;
    private string m_baseName;
    private string m_outputPath;

    public RfaGeneratorViewModel()
    {
      this.m_parametersVM = new List<DoubleParameterRangeSelectorViewModel>();
    }

    public UIApplication Revit
    {
      get
      {
        return m_revit;
      }
      // The value is stored before the family-document check, so a non-family document still
      // leaves it assigned when the exception is thrown; the parameters found are appended to the
      // existing list, which is not cleared here.
      set
      {
        this.m_revit = value;
        Document document = value.ActiveUIDocument.Document;
        if (!document.IsFamilyDocument)
        {
          throw new Exception("Current Document Is No Family Document");
        }
        FamilyParameterSet allParams = document.FamilyManager.Parameters;
        var list = new List<FamilyParameter>(allParams.Size);
        var listNames = new List<string>(allParams.Size);
        foreach (FamilyParameter param in allParams)
        {
          list.Add(param);
          listNames.Add(param.Definition.Name);
        }
        var sortedParameters = list.ToArray();
        var sortParam = listNames.ToArray();
        // Sorts the names and reorders the parameters in the same way, e.g. names Width, Height
        // give the order Height, Width.
        Array.Sort(sortParam, sortedParameters);
        for (int i = 0; i < sortedParameters.Length; i++)
        {
          var param = sortedParameters[i];
          if (!param.IsDeterminedByFormula && string.IsNullOrEmpty(param.Formula)
            && !param.IsReadOnly
            && param.StorageType == StorageType.Double)
          {
            var parameterVm = new DoubleParameterRangeSelectorViewModel(document, param);
            this.m_parametersVM.Add(parameterVm);
          }
        }
        this.m_baseName = Path.GetFileNameWithoutExtension(document.PathName);
        RaisePropertyChanged("Revit");
        RaisePropertyChanged("ActiveDocument");
        RaisePropertyChanged("BaseName");
        RaisePropertyChanged("Parameters");
      }
    }

    public UIDocument ActiveDocument
    {
      get
      {
        return m_revit.ActiveUIDocument;
      }
    }

    public string OutputPath
    {
      get
      {
        return m_outputPath;
      }
      set
      {
        if (value != m_outputPath)
        {
          m_outputPath = value;
          RaisePropertyChanged("OutputPath");
        }
      }
    }

    public List<DoubleParameterRangeSelectorViewModel> Parameters
    {
      get
      {
        return m_parametersVM;
      }
    }

    public virtual event PropertyChangedEventHandler PropertyChanged;

    protected virtual void RaisePropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      PropertyChangedEventHandler handler = this.PropertyChanged;
      if (handler != null)
        handler(sender, e);
    }

    public void Run()
    {
      int[] steps = new int[this.m_parametersVM.Count];
      int[] maxSteps = new int[this.m_parametersVM.Count];
      for (int i = 0; i < steps.Length; i++)
      {
        // Inactive parameters get -1, which AlterVariables, CreateModelName and CalculateNextStep
        // all skip; active ones start at index 0 and run up to NumSteps - 1.
        steps[i] = this.m_parametersVM[i].Activated ? 0 : -1;
        maxSteps[i] = this.m_parametersVM[i].NumSteps - 1;
      }
      Document document = this.ActiveDocument.Document;
      // Only the directory part is used, taken from OutputPath when set and from the document's
      // own path otherwise.
      string folder = Path.GetDirectoryName(this.m_outputPath ?? document.PathName);
      // do-while runs at least once, so with no activated parameter one file is saved under the
      // base name alone; with NumSteps 3 and 2 it saves 6 files.
      do
      {
        using (Transaction transaction = new Transaction(document, "RFA Generator"))
        {
          transaction.Start();
          FailureHandlingOptions options = transaction.GetFailureHandlingOptions();
          // Registers this object so PreprocessFailures runs during Commit; a rollback there makes
          // Commit return something other than Committed, so that combination is not saved.
          options.SetFailuresPreprocessor(this);
          transaction.SetFailureHandlingOptions(options);
          AlterVariables(steps);
          if (transaction.Commit() == TransactionStatus.Committed)
          {
            SaveAsOptions saveOptions = new SaveAsOptions();
            saveOptions.OverwriteExistingFile = true;
            document.SaveAs(Path.Combine(folder, CreateModelName(steps) + ".rfa"), saveOptions);
          }
        }
      }
      while (CalculateNextStep(steps, maxSteps));
    }

    private void AlterVariables(int[] currSteps)
    {
      for (int i = 0; i < currSteps.Length; i++)
      {

        var step = currSteps[i];

        var paramVM = m_parametersVM[i];
        // Values entered in display units are converted to Revit's internal units unless the
        // parameter has no defined unit type or a custom one, in which case they are set
        // unchanged.
        if (paramVM.Activated && step >= 0 && step < paramVM.NumSteps)
        {
          var newValue = paramVM.CalculateStepValue(step);
          var familyManager = paramVM.RevitDocument.FamilyManager;
          var param = paramVM.RevitParameter;
          double value;
          if (param.Definition.UnitType != UnitType.UT_Undefined
           && param.Definition.UnitType != UnitType.UT_Custom)
          {
            value = UnitUtils.ConvertToInternalUnits(newValue, param.DisplayUnitType);
          }
          else
          {
            value = newValue;
          }
          familyManager.Set(param, value);
        }
      }
    }

    /// <summary>
    /// Appends "-" and each active parameter's step value to the base name, formatted by
    /// double.ToString with the current culture, e.g. base Door with 0.9 and 2.1 gives
    /// Door-0.9-2.1.
    /// </summary>
    private string CreateModelName(int[] stepValues)
    {
      string sUniqueness = m_baseName;
      for (int i = 0; i < stepValues.Length; i++)
      {
        int iStep = stepValues[i];
        if (iStep != -1)
        {

          double dStepValue = this.m_parametersVM[i].CalculateStepValue(iStep);
          sUniqueness = sUniqueness + "-" + dStepValue.ToString();
        }
      }
      return sUniqueness;
    }

    /// <summary>
    /// Advances the rightmost active index that is below its maximum and returns true; full indices
    /// reset to 0 and carry left. With maxima 2 and 1: 0,0 → 0,1 → 1,0 → 1,1 → 2,0 → 2,1 → false.
    /// </summary>
    private bool CalculateNextStep(int[] stepValues, int[] maxStep)
    {
      for (int i = stepValues.Length - 1; i >= 0; i--)
      {
        int iStep = stepValues[i];
        if (iStep != -1)
        {
          if (iStep < maxStep[i])
          {
            stepValues[i]++;
            return true;
          }
          else
          {
            stepValues[i] = 0;
          }
        }
      }
      return false;
    }

    private void RaisePropertyChanged(string propertyName)
    {
      RaisePropertyChanged(this, new PropertyChangedEventArgs(propertyName));
    }

    public virtual FailureProcessingResult PreprocessFailures(FailuresAccessor accessor)
    {
      //supress and cancel all warnings
      accessor.DeleteAllWarnings();
      // Warnings are deleted first, so any message still present is an error, and the transaction
      // is rolled back.
      return accessor.GetFailureMessages().Count > 0 ?
                FailureProcessingResult.ProceedWithRollBack :
                FailureProcessingResult.Continue;
    }
  }
}
