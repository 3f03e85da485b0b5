/*
 * Shows one numeric family parameter as a checkbox plus minimum, maximum and step-count spinners,
 * and keeps them in step with a DoubleParameterRangeSelectorViewModel in both directions.
 * Assigning Model raises DataSourceChanged, whose handler copies the view model's values into the
 * controls. After that, the view model's PropertyChanged events update single controls, and the
 * controls' change events write user edits back to the view model. The binding flag stops that
 * write-back while the minimum and maximum spinners are being filled.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace ValdaTro
{
  public partial class DoubleParameterRangeSelector : UserControl
  {
    /// <summary>
    /// Hooks its own handler to DataSourceChanged so that every new Model refreshes the controls;
    /// if setup throws, the half-built control is disposed before the exception is rethrown.
    /// </summary>
    public DoubleParameterRangeSelector()
    {
      try
      {
        this.InitializeComponent();
        this.DataSourceChanged += this.OnDataSourceChanged;
      }
      catch
      {
        base.Dispose(true);
        throw;
      }
    }

    private DoubleParameterRangeSelectorViewModel viewModel;
    private bool binding;

    public DoubleParameterRangeSelectorViewModel Model
    {
      get
      {
        return viewModel;
      }
      // Unsubscribes first and subscribes last, so the model holds exactly one handler even when
      // the same instance is assigned again; DataSourceChanged fires only when the reference
      // changes.
      set
      {
        if (this.viewModel != null)
        {
          this.viewModel.PropertyChanged -= OnViewModelPropertyChanged;
        }
        if (value != this.viewModel)
        {
          this.viewModel = value;
          this.RaiseDataSourceChanged(this, EventArgs.Empty);
        }
        if (this.viewModel != null)
        {
          this.viewModel.PropertyChanged += OnViewModelPropertyChanged;
        }
      }
    }

    public event EventHandler DataSourceChanged;

    protected void RaiseDataSourceChanged(object sender, EventArgs e)
    {
      EventHandler handler = this.DataSourceChanged;
      if (handler != null)
        handler(sender, e);
    }

    private void OnDataSourceChanged(object sender, EventArgs e)
    {
      // The step spinner is always limited to 1 through 100, whatever the view model holds.
      int minStep = 1;
      int maxStep = 100;
      if (viewModel != null)
      {
        // Setting Checked raises CheckedChanged when the state differs, which writes Activated
        // back to the view model.
        this.activateCheckBox.Text = viewModel.ParameterName;
        this.activateCheckBox.Checked = viewModel.Activated;

        // Assigning Minimum or Maximum can clamp a spinner's Value and raise ValueChanged, so the
        // flag keeps those intermediate values out of SelMinValue and SelMaxValue; bounds are set
        // before Value so the selected value fits the new range.
        this.binding = true;
        this.minimumControl.ReadOnly = !viewModel.Activated;
        this.minimumControl.Minimum = (decimal)viewModel.AbsMinValue;
        this.minimumControl.Maximum = (decimal)viewModel.AbsMaxValue;
        this.minimumControl.Value = (decimal)viewModel.SelMinValue;
        this.minimumControl.TabStop = viewModel.Activated;

        this.maximumControl.ReadOnly = !viewModel.Activated;
        this.maximumControl.Minimum = (decimal)viewModel.AbsMinValue;
        this.maximumControl.Maximum = (decimal)viewModel.AbsMaxValue;
        this.maximumControl.Value = (decimal)viewModel.SelMaxValue;
        this.maximumControl.TabStop = viewModel.Activated;
        this.binding = false;

        // This spinner is filled after the flag is cleared, so its ValueChanged handler runs and
        // writes NumSteps back.
        this.stepControl.ReadOnly = !viewModel.Activated;
        this.stepControl.Minimum = minStep;
        this.stepControl.Maximum = maxStep;
        this.stepControl.Value = viewModel.NumSteps;
        this.stepControl.TabStop = viewModel.Activated;
      }
    }

    /// <summary>
    /// Each branch matches one property name as a literal string and updates only the controls tied
    /// to it; other names are ignored.
    /// </summary>
    private void OnViewModelPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "Activated")
      {
        this.activateCheckBox.Checked = viewModel.Activated;
        this.minimumControl.ReadOnly = !viewModel.Activated;
        this.minimumControl.TabStop = viewModel.Activated;

        this.maximumControl.ReadOnly = !viewModel.Activated;
        this.maximumControl.TabStop = viewModel.Activated;

        this.stepControl.ReadOnly = !viewModel.Activated;
        this.stepControl.TabStop = viewModel.Activated;
      }
      if (e.PropertyName == "AbsMinValue")
      {
        this.minimumControl.Minimum = (decimal)viewModel.AbsMinValue;
        this.maximumControl.Minimum = (decimal)viewModel.AbsMinValue;
      }
      if (e.PropertyName == "AbsMaxValue")
      {
        this.minimumControl.Maximum = (decimal)viewModel.AbsMaxValue;
        this.maximumControl.Maximum = (decimal)viewModel.AbsMaxValue;
      }
      if (e.PropertyName == "SelMinValue")
      {
        this.minimumControl.Value = (decimal)viewModel.SelMinValue;
      }
      if (e.PropertyName == "SelMaxValue")
      {
        this.maximumControl.Value = (decimal)viewModel.SelMaxValue;
      }
      if (e.PropertyName == "NumSteps")
      {
        this.stepControl.Value = viewModel.NumSteps;
      }
    }

    /// <summary>
    /// Only the view model is written here; the spinners' ReadOnly and TabStop follow if the view
    /// model raises PropertyChanged for Activated.
    /// </summary>
    private void activateCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      this.viewModel.Activated = this.activateCheckBox.Checked;
    }

    private void minimumControl_ValueChanged(object sender, EventArgs e)
    {
      // Skipped while OnDataSourceChanged is copying values in; otherwise the spinner's decimal is
      // stored as a double.
      if (this.binding)
        return;
      this.viewModel.SelMinValue = (double)this.minimumControl.Value;
    }

    private void maximumControl_ValueChanged(object sender, EventArgs e)
    {
      if (this.binding)
        return;
      this.viewModel.SelMaxValue = (double)this.maximumControl.Value;
    }

    private void stepControl_ValueChanged(object sender, EventArgs e)
    {
      // The spinner has no decimal places, so the cast yields its whole value, from 1 to 100.
      this.viewModel.NumSteps = (int)this.stepControl.Value;
    }
  }
}
