using System.ComponentModel;
using System.Windows.Forms;

namespace PDXplorer
{
  partial class TextFindForm
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // components is not assigned in the designer code here, so it stays null and the check skips
      // it.
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.lblStarting = new Label();
      this.lblElementName = new Label();
      this.lblFindText = new Label();
      this.txtFind = new TextBox();
      this.grpLookIn = new GroupBox();
      this.optAttribute = new RadioButton();
      this.optElement = new RadioButton();
      this.optBoth = new RadioButton();
      this.lblStatus = new Label();
      this.btnFindNext = new Button();
      this.btnFindCancel = new Button();
      this.grpLookIn.SuspendLayout();
      this.SuspendLayout();
      // 
      // lblStarting
      // 
      this.lblStarting.AutoSize = true;
      this.lblStarting.Location = new System.Drawing.Point(12, 13);
      this.lblStarting.Name = "lblStarting";
      this.lblStarting.Size = new System.Drawing.Size(100, 13);
      this.lblStarting.TabIndex = 0;
      this.lblStarting.Text = "Starting at this point";
      // 
      // lblElementName
      // 
      this.lblElementName.AutoSize = true;
      this.lblElementName.Location = new System.Drawing.Point(12, 26);
      this.lblElementName.Name = "lblElementName";
      this.lblElementName.Size = new System.Drawing.Size(45, 13);
      this.lblElementName.TabIndex = 1;
      this.lblElementName.Text = "Element";
      // 
      // lblFindText
      // 
      this.lblFindText.AutoSize = true;
      this.lblFindText.Location = new System.Drawing.Point(12, 69);
      this.lblFindText.Name = "lblFindText";
      this.lblFindText.Size = new System.Drawing.Size(49, 13);
      this.lblFindText.TabIndex = 2;
      this.lblFindText.Text = "Find this:";
      // 
      // txtFind
      // 
      this.txtFind.Location = new System.Drawing.Point(12, 85);
      this.txtFind.Name = "txtFind";
      this.txtFind.Size = new System.Drawing.Size(270, 20);
      this.txtFind.TabIndex = 3;
      this.txtFind.TextChanged += new System.EventHandler(this.txtFind_TextChanged);
      // 
      // grpLookIn
      // 
      this.grpLookIn.Controls.Add(this.optAttribute);
      this.grpLookIn.Controls.Add(this.optElement);
      this.grpLookIn.Controls.Add(this.optBoth);
      this.grpLookIn.Location = new System.Drawing.Point(12, 111);
      this.grpLookIn.Name = "grpLookIn";
      this.grpLookIn.Size = new System.Drawing.Size(270, 100);
      this.grpLookIn.TabIndex = 4;
      this.grpLookIn.TabStop = false;
      this.grpLookIn.Text = "Look in";
      // 
      // optAttribute
      // 
      this.optAttribute.AutoSize = true;
      this.optAttribute.Location = new System.Drawing.Point(7, 68);
      this.optAttribute.Name = "optAttribute";
      this.optAttribute.Size = new System.Drawing.Size(121, 17);
      this.optAttribute.TabIndex = 2;
      this.optAttribute.TabStop = true;
      this.optAttribute.Text = "Only attribute values";
      this.optAttribute.UseVisualStyleBackColor = true;
      this.optAttribute.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
      // 
      // optElement
      // 
      this.optElement.AutoSize = true;
      this.optElement.Location = new System.Drawing.Point(7, 44);
      this.optElement.Name = "optElement";
      this.optElement.Size = new System.Drawing.Size(200, 17);
      this.optElement.TabIndex = 1;
      this.optElement.TabStop = true;
      this.optElement.Text = "Only element names as shown in tree";
      this.optElement.UseVisualStyleBackColor = true;
      this.optElement.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
      // 
      // optBoth
      // 
      this.optBoth.AutoSize = true;
      this.optBoth.Location = new System.Drawing.Point(7, 20);
      this.optBoth.Name = "optBoth";
      this.optBoth.Size = new System.Drawing.Size(217, 17);
      this.optBoth.TabIndex = 0;
      this.optBoth.TabStop = true;
      this.optBoth.Text = "Both element names and attribute values";
      this.optBoth.UseVisualStyleBackColor = true;
      this.optBoth.CheckedChanged += new System.EventHandler(this.radioButton_CheckedChanged);
      // 
      // lblStatus
      // 
      this.lblStatus.AutoSize = true;
      this.lblStatus.Location = new System.Drawing.Point(12, 222);
      this.lblStatus.Name = "lblStatus";
      this.lblStatus.Size = new System.Drawing.Size(54, 13);
      this.lblStatus.TabIndex = 5;
      this.lblStatus.Text = "Not found";
      // 
      // btnFindNext
      // 
      this.btnFindNext.Location = new System.Drawing.Point(126, 217);
      this.btnFindNext.Name = "btnFindNext";
      this.btnFindNext.Size = new System.Drawing.Size(75, 23);
      this.btnFindNext.TabIndex = 6;
      this.btnFindNext.Text = "Find Next";
      this.btnFindNext.UseVisualStyleBackColor = true;
      this.btnFindNext.Click += new System.EventHandler(this.btnFindNext_Click);
      // 
      // btnFindCancel
      // 
      this.btnFindCancel.Location = new System.Drawing.Point(207, 217);
      this.btnFindCancel.Name = "btnFindCancel";
      this.btnFindCancel.Size = new System.Drawing.Size(75, 23);
      this.btnFindCancel.TabIndex = 7;
      this.btnFindCancel.Text = "Close";
      this.btnFindCancel.UseVisualStyleBackColor = true;
      this.btnFindCancel.Click += new System.EventHandler(this.btnFindCancel_Click);
      // 
      // TextFindForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(292, 266);
      this.Controls.Add(this.btnFindCancel);
      this.Controls.Add(this.btnFindNext);
      this.Controls.Add(this.lblStatus);
      this.Controls.Add(this.grpLookIn);
      this.Controls.Add(this.txtFind);
      this.Controls.Add(this.lblFindText);
      this.Controls.Add(this.lblElementName);
      this.Controls.Add(this.lblStarting);
      this.Name = "TextFindForm";
      this.ShowIcon = false;
      this.Text = "Find";
      this.grpLookIn.ResumeLayout(false);
      this.grpLookIn.PerformLayout();
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    private Label lblStarting;
    private Label lblElementName;
    private Label lblFindText;
    private TextBox txtFind;
    private GroupBox grpLookIn;
    /// <summary>
    /// These start unchecked; the constructor checks one from saved settings, and their texts are
    /// replaced at runtime.
    /// </summary>
    private RadioButton optBoth;
    private RadioButton optElement;
    private RadioButton optAttribute;
    private Label lblStatus;
    private Button btnFindNext;
    private Button btnFindCancel;
  }
}
