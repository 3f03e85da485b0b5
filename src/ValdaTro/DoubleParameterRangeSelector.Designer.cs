using System.ComponentModel;

namespace ValdaTro
{
  partial class DoubleParameterRangeSelector
  {
    IContainer components = null;

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (this.components != null)
          this.components.Dispose();
        base.Dispose(disposing);
      }
      else
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this.layoutPanel = new System.Windows.Forms.TableLayoutPanel();
      this.minimumLabel = new System.Windows.Forms.Label();
      this.minimumControl = new System.Windows.Forms.NumericUpDown();
      this.maximumLabel = new System.Windows.Forms.Label();
      this.maximumControl = new System.Windows.Forms.NumericUpDown();
      this.stepLabel = new System.Windows.Forms.Label();
      this.stepControl = new System.Windows.Forms.NumericUpDown();
      this.activateCheckBox = new System.Windows.Forms.CheckBox();
      this.layoutPanel.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.minimumControl)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.maximumControl)).BeginInit();
      ((System.ComponentModel.ISupportInitialize)(this.stepControl)).BeginInit();
      this.SuspendLayout();
      // 
      // layoutPanel
      // 
      this.layoutPanel.AutoSize = true;
      this.layoutPanel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.layoutPanel.ColumnCount = 7;
      this.layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
      this.layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 70F));
      this.layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 70F));
      this.layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 70F));
      this.layoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.layoutPanel.Controls.Add(this.minimumLabel, 1, 0);
      this.layoutPanel.Controls.Add(this.minimumControl, 2, 0);
      this.layoutPanel.Controls.Add(this.maximumLabel, 3, 0);
      this.layoutPanel.Controls.Add(this.maximumControl, 4, 0);
      this.layoutPanel.Controls.Add(this.stepLabel, 5, 0);
      this.layoutPanel.Controls.Add(this.stepControl, 6, 0);
      this.layoutPanel.Controls.Add(this.activateCheckBox, 0, 0);
      this.layoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.layoutPanel.Location = new System.Drawing.Point(0, 0);
      this.layoutPanel.Margin = new System.Windows.Forms.Padding(0);
      this.layoutPanel.Name = "layoutPanel";
      this.layoutPanel.RowCount = 1;
      this.layoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.layoutPanel.Size = new System.Drawing.Size(628, 40);
      this.layoutPanel.TabIndex = 1;
      // 
      // minimumLabel
      // 
      this.minimumLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.minimumLabel.AutoSize = true;
      this.minimumLabel.Location = new System.Drawing.Point(163, 13);
      this.minimumLabel.Name = "minimumLabel";
      this.minimumLabel.Size = new System.Drawing.Size(48, 13);
      this.minimumLabel.TabIndex = 1;
      this.minimumLabel.Text = "Minimum";
      // 
      // minimumControl
      // 
      this.minimumControl.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.minimumControl.DecimalPlaces = 3;
      this.minimumControl.Location = new System.Drawing.Point(233, 10);
      this.minimumControl.Name = "minimumControl";
      this.minimumControl.Size = new System.Drawing.Size(80, 20);
      this.minimumControl.TabIndex = 1;
      this.minimumControl.ValueChanged += new System.EventHandler(this.minimumControl_ValueChanged);
      // 
      // maximumLabel
      // 
      this.maximumLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.maximumLabel.AutoSize = true;
      this.maximumLabel.Location = new System.Drawing.Point(319, 13);
      this.maximumLabel.Name = "maximumLabel";
      this.maximumLabel.Size = new System.Drawing.Size(51, 13);
      this.maximumLabel.TabIndex = 3;
      this.maximumLabel.Text = "Maximum";
      // 
      // maximumControl
      // 
      this.maximumControl.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.maximumControl.DecimalPlaces = 3;
      this.maximumControl.Location = new System.Drawing.Point(389, 10);
      this.maximumControl.Name = "maximumControl";
      this.maximumControl.Size = new System.Drawing.Size(80, 20);
      this.maximumControl.TabIndex = 2;
      this.maximumControl.ValueChanged += new System.EventHandler(this.maximumControl_ValueChanged);
      // 
      // stepLabel
      // 
      this.stepLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.stepLabel.AutoSize = true;
      this.stepLabel.Location = new System.Drawing.Point(475, 13);
      this.stepLabel.Name = "stepLabel";
      this.stepLabel.Size = new System.Drawing.Size(43, 13);
      this.stepLabel.TabIndex = 5;
      this.stepLabel.Text = "Schritte";
      // 
      // stepControl
      // 
      this.stepControl.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.stepControl.Location = new System.Drawing.Point(545, 10);
      this.stepControl.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.stepControl.Name = "stepControl";
      this.stepControl.Size = new System.Drawing.Size(80, 20);
      this.stepControl.TabIndex = 3;
      this.stepControl.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
      this.stepControl.ValueChanged += new System.EventHandler(this.stepControl_ValueChanged);
      // 
      // activateCheckBox
      // 
      this.activateCheckBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.activateCheckBox.AutoSize = true;
      this.activateCheckBox.Location = new System.Drawing.Point(3, 11);
      this.activateCheckBox.Name = "activateCheckBox";
      this.activateCheckBox.Size = new System.Drawing.Size(105, 17);
      this.activateCheckBox.TabIndex = 0;
      this.activateCheckBox.Text = "Parameter Name";
      this.activateCheckBox.UseVisualStyleBackColor = true;
      this.activateCheckBox.CheckedChanged += new System.EventHandler(this.activateCheckBox_CheckedChanged);
      // 
      // DoubleParameterRangeSelector
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.layoutPanel);
      this.MinimumSize = new System.Drawing.Size(0, 40);
      this.Name = "DoubleParameterRangeSelector";
      this.Size = new System.Drawing.Size(628, 40);
      this.layoutPanel.ResumeLayout(false);
      this.layoutPanel.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.minimumControl)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.maximumControl)).EndInit();
      ((System.ComponentModel.ISupportInitialize)(this.stepControl)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }


    private System.Windows.Forms.TableLayoutPanel layoutPanel;
    private System.Windows.Forms.Label minimumLabel;
    private System.Windows.Forms.NumericUpDown minimumControl;
    private System.Windows.Forms.Label maximumLabel;
    private System.Windows.Forms.NumericUpDown maximumControl;
    private System.Windows.Forms.Label stepLabel;
    private System.Windows.Forms.NumericUpDown stepControl;
    private System.Windows.Forms.CheckBox activateCheckBox;
  }
}
