/*
 * Builds an input dialog at run time with one label and one text box per prompt, and returns the
 * entered strings after OK is clicked. The constructor measures the widest label so the text boxes
 * line up in one column, stacks the rows downward and sizes the form around them, with OK to the
 * right of the first row. btnOK_Click copies the text boxes' contents into m_arValues in row
 * order, and Parameters(index) reads that array, so it is filled only after OK has been pressed.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace DRALAREN.Tools
{
	public class DynamicForm : System.Windows.Forms.Form
	{
        private System.Windows.Forms.Button btnOK;
        private Container components = null;
        private int m_nParameters;
        private string[] m_arValues;

		#region Public Functions
		public DynamicForm(string dlgName, string[] arLabels, string[] arDefaultValues)
		{
			// Requried for Windows Form Designer support
			InitializeComponent();

            // Do pre-fill checks
            if (dlgName == null || arLabels == null)
                return;
            // On these early returns the form stays as the designer built it, with only the OK
            // button and m_nParameters at zero, so clicking OK yields an empty array.
            if ((arDefaultValues != null) && (arLabels.Length != arDefaultValues.Length))
                return;
            Text = dlgName;
            m_nParameters = arLabels.Length;

            // Create dynamic child controls
			int nMaxLabelWidth = 0;
            using (Graphics graphics = CreateGraphics())
                foreach (string strLabel in arLabels)
                    nMaxLabelWidth = (int)Math.Ceiling(Math.Max(nMaxLabelWidth, graphics.MeasureString(strLabel, Font).Width));
            SuspendLayout();
            const int nLeftBorder = 8;
            const int nTopBorder = 8;
            const int nTextBoxLength = 240;
            int nCurrentTop = nTopBorder;
            btnOK.Location = new Point(nLeftBorder + nMaxLabelWidth + 8 + nTextBoxLength + 4, nCurrentTop);
            for (int i = 0; i < arLabels.Length; i++)
            {
                Label label = new Label();
                TextBox textBox = new TextBox();
                // Half of this height difference is added to the label's top to centre it
                // vertically against its text box.
                int nTextLabelOffset = Math.Abs(label.Height - textBox.Height);
                
                // Set the Label properties.
                label.Location = new Point(nLeftBorder, nCurrentTop + nTextLabelOffset / 2);
                label.Name = "Label" + i.ToString();
                label.TabIndex = i * 2;
                label.Text = arLabels[i];
                label.Width = nMaxLabelWidth;
                
                // Set the TextBox properties.
                textBox.Location = new Point(nLeftBorder + nMaxLabelWidth + 4, nCurrentTop);
                textBox.Name = "TextBox" + i.ToString();
                textBox.TabIndex = i * 2 + 1;
                if (arDefaultValues != null)
                {
                    textBox.Text = arDefaultValues[i];
                    // A default value containing any newline gets a multiline box five times the
                    // normal height; for example "a\nb" counts as 2 lines.
                    if (CountLines(textBox.Text) > 1)
                    {
                        textBox.Multiline = true;
                        textBox.Height *= 5;
                    }
                }
                else
                    textBox.Text = "";
                textBox.Width = nTextBoxLength;

                // Update top based on whether the text box or label was the tallest.
                nCurrentTop += Math.Max(label.Height, textBox.Height + nTextLabelOffset);

                // Add Label and TextBox controls to the form.
                Controls.Add(label);
                Controls.Add(textBox);
            }
            
            // Labels take even tab indexes 2i and boxes odd 2i+1, so with three prompts the boxes
            // get 1, 3 and 5 and OK gets 8, after all of them.
            btnOK.TabIndex = (arLabels.Length + 1) * 2;

            // The width adds the left border, label column, 4-pixel gap, 240-pixel box, 8-pixel
            // gap, button and an 8-pixel right margin, which matches the button position set
            // before the loop.
            ClientSize = new Size(nLeftBorder + nMaxLabelWidth + 4 + nTextBoxLength + 8 + btnOK.Width + 8, nCurrentTop + 4);
			ResumeLayout();	
		}

		#endregion

		#region Public Properties
		public string Parameters(int index)
		{
			// m_arValues is null until btnOK_Click runs, and index must be below the number of
			// prompts.
			return m_arValues[index];
		}
		#endregion

		#region Protected Functions
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#endregion

		#region Private Functions
        private void InitializeComponent()
        {
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(208, 8);
            this.btnOK.Name = "btnOK";
            this.btnOK.TabIndex = 0;
            this.btnOK.Text = "OK";
            this.btnOK.Click += new System.EventHandler(btnOK_Click);
            // 
            // DynamicForm
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.ClientSize = new System.Drawing.Size(292, 40);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DynamicForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Dynamic Form";
            this.ResumeLayout(false);

        }

        private void btnOK_Click(System.Object sender, System.EventArgs e)
        {
			m_arValues = new string[m_nParameters];
            int i = 0;
            // Relies on Controls keeping insertion order: the OK button is added in
            // InitializeComponent before any text box, and the boxes follow in prompt order, so
            // the i-th TextBox matches label i.
            foreach (Control child in Controls)
            {
                if (child is TextBox)
                {
                    // Guards against the form holding more text boxes than the prompts counted in
                    // the constructor.
                    if (i >= m_nParameters)
                    {
                        throw new Exception("Mismatch between parameter array and form collection.");
                    }
                    m_arValues[i] = child.Text;
                    i++;
                }
            }
            // Finished
            DialogResult = DialogResult.OK;
            Close();
        }
        private int CountLines(string str)
        {
            // Counts newline characters plus one, so an empty string or one without "\n" gives 1,
            // and "a\nb\nc" gives 3.
            Regex expr = new Regex("\n");
			Match m = expr.Match(str);
			int nCount = 1;
			while (m.Success && m != null)
			{
				m = m.NextMatch(); 
				nCount++;
			}	
			return nCount;
		}

		#endregion
	}
}
