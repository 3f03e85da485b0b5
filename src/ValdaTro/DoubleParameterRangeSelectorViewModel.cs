/*
 * Holds the editable state for one numeric family parameter: an outer allowed range, a selected
 * sub-range inside it, a step count and an on/off flag. Each is exposed as a property that raises
 * PropertyChanged, so a bound view can follow it. The constructor seeds these from the parameter's
 * value in the family's current type, converted to display units. The outer-bound setters push the
 * other bounds along so that absMin ≤ selMin ≤ selMax ≤ absMax holds after the change, while the
 * selection setters clamp the incoming value instead. CalculateStepValue spreads numSteps evenly
 * spaced values across the selected range.
 */
using Autodesk.Revit.DB;
using System.ComponentModel;
using System;

namespace ValdaTro
{
    public class DoubleParameterRangeSelectorViewModel : INotifyPropertyChanged 
    {
        private Document revitDocument;
        private Autodesk.Revit.DB.FamilyParameter revitParameter;
        /// <summary>
        /// Outer bounds of the range; the setters below keep selMinValue and selMaxValue between
        /// them.
        /// </summary>
        private double absMinValue;
        private double absMaxValue;
        private double selMinValue;
        private double selMaxValue;
        private int numSteps;
        private bool activated;

        public DoubleParameterRangeSelectorViewModel(Document _revitDocument, FamilyParameter _revitParameter)
        {
            revitDocument = _revitDocument;
            revitParameter = _revitParameter;

            // A null result means the current type holds no value for this parameter, which
            // selects the inactive defaults below.
            double? curValue = revitDocument.FamilyManager.CurrentType.AsDouble(revitParameter);
            if (curValue == null)
            {
                //There is no value yet, so the defaults are chosen to be undefined
                absMinValue = 0;
                selMinValue = 0;
                // The upper bound is a quarter of the largest decimal, converted to double; the
                // selection collapses to 0..0 with a single step.
                absMaxValue = Decimal.ToDouble(Decimal.MaxValue) * 0.25;
                selMaxValue = selMinValue;
                numSteps = 1;
                activated = false;
            }
            else
            {
                //Some values seem reasonable
                absMinValue = 0;
                absMaxValue = Decimal.ToDouble(Decimal.MaxValue) * 0.25;
                // The selection starts at half to twice the current value, converted from Revit
                // internal units to the parameter's display units and clipped to the outer bounds,
                // e.g. a converted current value of 4 gives a selection of 2 to 8.
                selMinValue = Math.Max(UnitUtils.ConvertFromInternalUnits(curValue.Value * 0.5, revitParameter.DisplayUnitType), absMinValue);
                selMaxValue = Math.Min(UnitUtils.ConvertFromInternalUnits(curValue.Value * 2, revitParameter.DisplayUnitType), absMaxValue);
                numSteps = 10;
                activated = true;
            }
        }

        public Document RevitDocument
        {
            get { return revitDocument; }
        }

        public Autodesk.Revit.DB.FamilyParameter RevitParameter
        {
            get { return revitParameter; }
        }

        public string ParameterName
        {
            get
            {
                return revitParameter.Definition.Name;
            }
        }

        public bool Activated
        {
            get
            {
                return activated;
            }
            set
            {
                if (value != activated)
                {
                    activated = value;
                    RaisePropertyChanged("Activated");
                }
            }
        }

        public Double AbsMinValue
        {
            get
            {
                return absMinValue;
            }
            set
            {
                if (value != absMinValue)
                {
                    //Perform the change
                    absMinValue = value;

                    //See if we need to modify others
                    bool selMustChange = selMinValue < value;
                    // All three flags are computed before any field changes. Raising the lower
                    // bound drags every value below it up to it, e.g. with abs 0..100 and
                    // selection 10..20, setting 15 gives selection 15..20, while setting 150 moves
                    // selMin, selMax and absMax all to 150.
                    bool absMaxMustChange = absMaxValue < value;
                    bool selMaxMustChange = selMaxValue < value;

                    //Apply the changes
                    if (selMustChange)
                        selMinValue = value;
                    if (absMaxMustChange)
                        absMaxValue = value;
                    if (selMaxMustChange)
                        selMaxValue = value;

                    //Notify the changes
                    RaisePropertyChanged("AbsMinValue");
                    // The dependent notifications are sent only after every field is updated, so a
                    // handler that reads other properties sees final values.
                    if (selMustChange) RaisePropertyChanged("SelMinValue");
                    if (absMaxMustChange) RaisePropertyChanged("AbsMaxValue");
                    if (selMaxMustChange) RaisePropertyChanged("SelMaxValue");
                }
            }
        }

        public Double AbsMaxValue
        {
            get
            {
                return absMaxValue;
            }
            set
            {
                if (value != absMaxValue)
                {
                    //Perform the change
                    absMaxValue = value;

                    //See if we need to modify others
                    bool selMustChange = selMaxValue > value;
                    // This mirrors AbsMinValue: lowering the upper bound pulls selMax, absMin and
                    // selMin down to it wherever they exceed it.
                    bool absMinMustChange = absMinValue > value;
                    bool selMinMustChange = selMinValue > value;

                    //Apply the changes
                    if (selMustChange)
                        selMaxValue = value;
                    if (absMinMustChange)
                        absMinValue = value;
                    if (selMinMustChange)
                        selMinValue = value;

                    //Notify the changes
                    RaisePropertyChanged("AbsMaxValue");
                    if (selMustChange) RaisePropertyChanged("SelMaxValue");
                    if (absMinMustChange) RaisePropertyChanged("AbsMinValue");
                    if (selMinMustChange) RaisePropertyChanged("SelMinValue");
                }
            }
        }

        public Double SelMinValue
        {
            get
            {
                return selMinValue;
            }
            set
            {
                if (value != selMinValue)
                {
                    //Correct the value w.r.t. the abs-values       
                    if (value < absMinValue)
                        value = absMinValue;
                    // Clamps to [absMinValue, selMaxValue]. The change test above uses the
                    // unclamped value, so setting 5 while absMin and selMin are both 10 stores 10
                    // again and still raises SelMinValue.
                    if (value > selMaxValue)
                        value = selMaxValue;

                    //Set it
                    selMinValue = value;
                    RaisePropertyChanged("SelMinValue");
                }
            }
        }

        public Double SelMaxValue
        {
            get
            {
                return selMaxValue;
            }
            set
            {
                if (value != selMaxValue)
                {
                    //Correct the value w.r.t. the abs-values       
                    if (value > absMaxValue)
                        value = absMaxValue;
                    // Clamps to [selMinValue, absMaxValue], so this setter can never make the
                    // selection invert.
                    if (value < selMinValue)
                        value = selMinValue;

                    //Set it
                    selMaxValue = value;
                    RaisePropertyChanged("SelMaxValue");
                }
            }
        }

        public int NumSteps
        {
            get
            {
                return numSteps;
            }
            set
            {
                if (numSteps != value)
                {
                    //Double check this is possible, then commit
                    value = Math.Max(value, 1);
                    numSteps = value;
                    RaisePropertyChanged("NumSteps");
                }
            }
        }        

        public Double CalculateStepValue(int index)
        {
            // Linear interpolation: index 0 gives selMinValue and index numSteps-1 gives
            // selMaxValue, e.g. 2..8 with 4 steps yields 2, 4, 6, 8. The divisor is at least 1, so
            // with one step index 0 returns selMinValue. Index is not range-checked, so values
            // outside 0..numSteps-1 extrapolate past the selection.
            return (selMaxValue - selMinValue) / Math.Max(numSteps - 1, 1) * index + selMinValue;
        }
        
        public virtual event PropertyChangedEventHandler PropertyChanged;
        private void RaisePropertyChanged(String propertyName)
        {
            // Copying the delegate to a local means a handler removed on another thread between
            // the null check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
