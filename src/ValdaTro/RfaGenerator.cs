/*
 * Builds a fixed-size dialog that presents an RfaGeneratorViewModel. It shows a read-only output
 * path with a file picker, a scrolling column of one DoubleParameterRangeSelector per parameter
 * view model, and OK and cancel buttons. Assigning Model raises DataSourceChanged, which the form
 * handles itself to fill the path box and rebuild the parameter list. After that, the model's
 * PropertyChanged events for OutputPath and Parameters refresh those same parts. Choosing a file
 * writes OutputPath to the model rather than to the text box. OK calls Run on the model and closes
 * the form, so Model must be set before the buttons are used.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ValdaTro
{
    public class RfaGenerator : Form
    {
        private FlowLayoutPanel confirmPanel;
        private Button         okButton;
        private Button         cancelButton;

        private TableLayoutPanel targetSelectionPanel;
        private Label            targetSelectionLabel;
        private Button           targetSelectionButton;
        private TextBox          targetSelectionDisplay;

        private FlowLayoutPanel parametersPanel;

        private SaveFileDialog targetSelectionDialog;
        
        private Container components = null;
        
        private RfaGeneratorViewModel viewModel;
        
        /// <summary>
        /// Raised when a different view model is assigned to Model; the constructor subscribes the
        /// form's own OnDataSourceChanged to it.
        /// </summary>
        public event EventHandler DataSourceChanged;
        
        
        public RfaGenerator()
        : base()
        {
            // If building the controls fails, the partly created form is disposed before the
            // exception is rethrown, so its controls are released before the error propagates.
            try
            {
            InitializeComponent();
            
            DataSourceChanged += OnDataSourceChanged;
            }
            catch
            {
            Dispose(true);
            throw;
            }
        }
        
        private void InitializeComponent ()
        {
            confirmPanel        = new FlowLayoutPanel();
            okButton            = new Button();
            cancelButton        = new Button();
            targetSelectionPanel = new TableLayoutPanel();
            targetSelectionLabel  = new Label();
            targetSelectionButton = new Button();
            targetSelectionDisplay = new TextBox();
            parametersPanel = new FlowLayoutPanel();
            targetSelectionDialog = new SaveFileDialog();

            // Layout is suspended on the form and both panels while properties are set and resumed
            // at the end, so the controls are arranged once rather than after every assignment.
            confirmPanel.SuspendLayout();
            targetSelectionPanel.SuspendLayout();
            SuspendLayout();
            
            //confirmPanel
            confirmPanel.AutoSize = true;
            confirmPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            
            confirmPanel.Controls.Add(okButton);
            confirmPanel.Controls.Add(cancelButton);
            
            // The panel is docked right with a minimum width of 110, which fits the 100-pixel
            // buttons plus 5 pixels of padding on each side.
            confirmPanel.Dock = DockStyle.Right;
            confirmPanel.FlowDirection = FlowDirection.TopDown;
            confirmPanel.Location = new Point(664, 0);
            
            confirmPanel.MinimumSize = new Size(110, 0);
            confirmPanel.Name = "confirmPanel";
            confirmPanel.Padding = new Padding(5);
            
            confirmPanel.Size = new Size(116, 558);
            confirmPanel.TabIndex = 2;
            
            //okButton
            okButton.AutoSize = true;
            okButton.Location = new Point(8, 8);
            okButton.Name = "okButton";
            okButton.Size = new Size(100, 30);
            okButton.TabIndex = 0;
            okButton.Text = "OK";
            okButton.UseVisualStyleBackColor = true;
            
            okButton.Click += new EventHandler(okButton_Click);
            
            //cancelButton
            cancelButton.DialogResult = DialogResult.Cancel;
            
            cancelButton.Location = new Point(8, 44);
            cancelButton.Name = "cancelButton";
            cancelButton.Size = new Size(100, 30);
            cancelButton.TabIndex = 1;
            cancelButton.Text = "Abbrechen";
            cancelButton.UseVisualStyleBackColor = true;
            
            // Besides this Close call, the DialogResult set above also closes the modal form when
            // the button is clicked.
            cancelButton.Click += new EventHandler(cancelButton_Click);
            
            //targetSelectionPanel
            targetSelectionPanel.AutoSize = true;
            targetSelectionPanel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            
            // The label and the button keep their natural width, and the path box takes the
            // remaining 100% share, so it stretches when the panel widens.
            targetSelectionPanel.ColumnCount = 3;
            targetSelectionPanel.ColumnStyles.Add(new ColumnStyle());
            targetSelectionPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100.0f));
            targetSelectionPanel.ColumnStyles.Add(new ColumnStyle());
            
            targetSelectionPanel.Controls.Add(targetSelectionLabel,  0, 0);
            targetSelectionPanel.Controls.Add(targetSelectionButton, 2, 0);
            targetSelectionPanel.Controls.Add(targetSelectionDisplay,1, 0);
            
            targetSelectionPanel.Dock = DockStyle.Top;
            targetSelectionPanel.Location = new Point(0, 0);
            targetSelectionPanel.Name = "targetSelectionPanel";
            
            targetSelectionPanel.RowCount = 1;
            targetSelectionPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 50.0f));
            targetSelectionPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20.0f));
            
            targetSelectionPanel.Size = new Size(664, 36);
            targetSelectionPanel.TabIndex = 0;
            
            targetSelectionLabel.Anchor = AnchorStyles.Left;
            targetSelectionLabel.AutoSize = true;
            targetSelectionLabel.Location = new Point(3, 11);
            targetSelectionLabel.Name = "targetSelectionLabel";
            targetSelectionLabel.Size = new Size(72, 13);
            targetSelectionLabel.TabIndex = 5;
            targetSelectionLabel.Text = "Ausgabedatei";
            
            targetSelectionButton.Location = new Point(561, 3);
            targetSelectionButton.Name = "targetSelectionButton";
            targetSelectionButton.Size = new Size(100, 30);
            targetSelectionButton.TabIndex = 0;
            targetSelectionButton.Text = "Auswählen...";
            targetSelectionButton.UseVisualStyleBackColor = true;
            
            targetSelectionButton.Click += new EventHandler(targetSelectionButton_Click);
            
            // Anchored left and right, the box spans the stretched middle column. It is read-only
            // and skipped by Tab, so the path changes only through the file dialog.
            targetSelectionDisplay.Anchor = AnchorStyles.Left|AnchorStyles.Right;
            targetSelectionDisplay.Location = new Point(81, 8);
            targetSelectionDisplay.Name = "targetSelectionDisplay";
            targetSelectionDisplay.ReadOnly = true;
            targetSelectionDisplay.Size = new Size(474, 20);
            targetSelectionDisplay.TabIndex = 0;
            targetSelectionDisplay.TabStop = false;
            
            //parametersPanel
            parametersPanel.AutoScroll = true;
            
            parametersPanel.BackColor = SystemColors.Control;
            parametersPanel.Dock = DockStyle.Fill;
            // Top-down flow without wrapping, plus AutoScroll, stacks the selectors in one column
            // and scrolls vertically once they exceed the 522-pixel height (558 minus the 36-pixel
            // top panel).
            parametersPanel.FlowDirection = FlowDirection.TopDown;
            parametersPanel.Location = new Point(0, 36);
            
            parametersPanel.Margin = new Padding(0);
            parametersPanel.Name = "parametersPanel";
            parametersPanel.Padding = new Padding(2);
            
            parametersPanel.Size = new Size(664, 522);
            parametersPanel.TabIndex = 1;
            parametersPanel.WrapContents = false;

            // targetSelectionDialog
            targetSelectionDialog.DefaultExt = "rfa";
            // With DefaultExt set, a name typed without an extension gets .rfa appended;
            // RestoreDirectory puts the current directory back after the dialog closes.
            targetSelectionDialog.Filter = "Family Documents|*.rfa";
            targetSelectionDialog.RestoreDirectory = true;
            targetSelectionDialog.Title = "Zieldatei auswählen";
            
            //RfaGenerator
            AutoScaleDimensions = new SizeF(6.0f, 13.0f);
            AutoScaleMode = AutoScaleMode.Font;
            
            ClientSize = new Size(780, 558);
            // Add order matters for docking, because controls added last are docked first.
            // confirmPanel therefore takes the full right edge, 116 wide. targetSelectionPanel
            // then takes the top of the remaining 664 width, and the Fill panel gets the 664 x 522
            // left over.
            Controls.Add(parametersPanel);
            Controls.Add(targetSelectionPanel);
            Controls.Add(confirmPanel);
            FormBorderStyle = FormBorderStyle.Fixed3D;
            // Equal minimum and maximum sizes pin the window at 800 x 600 outer size, around the
            // 780 x 558 client area.
            MaximumSize = new Size(800, 600);
            MinimumSize = new Size(800, 600);
            Name = "RfaGenerator";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "RENTADEX RFA Generator";
            
            confirmPanel.ResumeLayout(false);
            confirmPanel.PerformLayout();
            
            targetSelectionPanel.ResumeLayout(false);
            targetSelectionPanel.PerformLayout();
            ResumeLayout(false);
            PerformLayout();
        }
        
        
        public RfaGeneratorViewModel Model
        {
        get {
            return viewModel;
            }
        set {
            // The old model's handler is removed before any swap and the current one's is added
            // after it, so reassigning the same instance leaves one subscription and raises no
            // DataSourceChanged.
            if (viewModel != null)
                viewModel.PropertyChanged -= OnViewModelPropertyChanged;
            
            if (!ReferenceEquals(viewModel, value))
            {
                viewModel = value;
                // Setting null also raises DataSourceChanged, but OnDataSourceChanged ignores a
                // null model, so the previous path and selectors stay on screen.
                RaiseDataSourceChanged(this, EventArgs.Empty);
            }
            
            if (viewModel != null)
                viewModel.PropertyChanged += OnViewModelPropertyChanged;
            }
        }
        
        protected void RaiseDataSourceChanged (object sender, EventArgs e)
        {
            // Copying the delegate to a local first keeps it from becoming null between the check
            // and the call.
            EventHandler handler = DataSourceChanged;
            
            if (handler != null)
            {
            handler(sender, e);
            }
        }
        
        private void OnDataSourceChanged (object sender, EventArgs e)
        {
            if (viewModel != null)
            {
            targetSelectionDisplay.Text = viewModel.OutputPath;
            
            // All existing selectors are removed, and one new DoubleParameterRangeSelector is
            // created per parameter view model in the model's order; an empty Parameters
            // collection leaves the panel empty.
            parametersPanel.Controls.Clear();
            
            foreach (DoubleParameterRangeSelectorViewModel parameterViewModel in viewModel.Parameters)
            {
            DoubleParameterRangeSelector parameterSelectorView = new DoubleParameterRangeSelector();
            
            parameterSelectorView.Model = parameterViewModel;
            
            parametersPanel.Controls.Add(parameterSelectorView);
            }
            }
        }
        
        private void OnViewModelPropertyChanged (object sender, PropertyChangedEventArgs e)
        {
            // Only the OutputPath and Parameters notifications are handled; any other property
            // change from the model is ignored.
            if (e.PropertyName == "OutputPath")
            {
            targetSelectionDisplay.Text = viewModel.OutputPath;
            }
            
            if (e.PropertyName == "Parameters")
            {
            // A Parameters change rebuilds the whole selector list the same way
            // OnDataSourceChanged does.
            parametersPanel.Controls.Clear();
            
            foreach (DoubleParameterRangeSelectorViewModel parameterViewModel in viewModel.Parameters)
            {
            DoubleParameterRangeSelector parameterSelectorView = new DoubleParameterRangeSelector();
            
            parameterSelectorView.Model = parameterViewModel;
            
            parametersPanel.Controls.Add(parameterSelectorView);
            }
            }
        }
        
        private void targetSelectionButton_Click (object sender, EventArgs e)
        {
            // Only an OK result changes the model, so cancelling the file dialog keeps the
            // previous OutputPath. The text box changes only when the model raises an OutputPath
            // notification for this assignment.
            if (targetSelectionDialog.ShowDialog() == DialogResult.OK)
            {
            viewModel.OutputPath = targetSelectionDialog.FileName;
            }
        }
        
        private void okButton_Click (object sender, EventArgs e)
        {
            // Run executes before the form closes; if it throws, Close is not reached and the
            // dialog stays open.
            viewModel.Run();
            
            Close();
        }
        
        private void cancelButton_Click (object sender, EventArgs e)
        {
            Close();
        }
        
        protected override void Dispose (bool disposing)
        {
            try
            {
            // components is disposed only on an explicit Dispose, and the finally block makes sure
            // the base Form is disposed even if that call throws.
            if (disposing)
            {
            if (components != null)
            {
                components.Dispose();
            }
            }
            }
            finally
            {
            base.Dispose(disposing);
            }
        }
    }
}
