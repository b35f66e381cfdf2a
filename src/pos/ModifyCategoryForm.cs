/*
 * A dialog that edits one native Cat record, passed in and read back through the Category field.
 * When the caller has set Category, Load fills the boxes from it. OK checks the number, makes a
 * new Cat only if Category is null, then writes the number and both language strings into the
 * record. Cancel closes without touching the record.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace pos
{
    public partial class ModifyCategoryForm : Form
    {
        /// <summary>
        /// The category being edited, set by the caller before ShowDialog. OK makes a new one when
        /// it is null; Cancel leaves it as it was.
        /// </summary>
        internal unsafe Cat* Category;
        private Label lblNumber;
        private Label lblFirstLanguage;
        private Label lblSecondLanguage;
        private TextBox txtNumber;
        private TextBox txtFirstLanguage;
        private TextBox txtSecondLanguage;
        private Button btnOK;
        private Button btnCancel;

        public ModifyCategoryForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblNumber = new Label();
            this.lblFirstLanguage = new Label();
            this.lblSecondLanguage = new Label();
            this.txtNumber = new TextBox();
            this.txtFirstLanguage = new TextBox();
            this.txtSecondLanguage = new TextBox();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            base.SuspendLayout();
            this.lblNumber.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblNumber.Location = new Point(12, 20);
            this.lblNumber.Name = "lblNumber";
            this.lblNumber.Size = new Size(190, 30);
            this.lblNumber.Text = "Number";
            this.lblFirstLanguage.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblFirstLanguage.Location = new Point(12, 70);
            this.lblFirstLanguage.Name = "lblFirstLanguage";
            this.lblFirstLanguage.Size = new Size(190, 30);
            this.lblFirstLanguage.Text = "First Language";
            this.lblSecondLanguage.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblSecondLanguage.Location = new Point(12, 120);
            this.lblSecondLanguage.Name = "lblSecondLanguage";
            this.lblSecondLanguage.Size = new Size(190, 30);
            this.lblSecondLanguage.Text = "Second Language";
            this.txtNumber.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.txtNumber.Location = new Point(210, 17);
            this.txtNumber.Name = "txtNumber";
            this.txtNumber.Size = new Size(260, 29);
            this.txtNumber.TabIndex = 0;
            this.txtFirstLanguage.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.txtFirstLanguage.Location = new Point(210, 67);
            this.txtFirstLanguage.Name = "txtFirstLanguage";
            this.txtFirstLanguage.Size = new Size(260, 29);
            this.txtFirstLanguage.TabIndex = 1;
            this.txtSecondLanguage.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.txtSecondLanguage.Location = new Point(210, 117);
            this.txtSecondLanguage.Name = "txtSecondLanguage";
            this.txtSecondLanguage.Size = new Size(260, 29);
            this.txtSecondLanguage.TabIndex = 2;
            this.btnOK.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btnOK.Location = new Point(130, 170);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(100, 79);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btnCancel.Location = new Point(260, 170);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(100, 79);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(490, 270);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnOK);
            base.Controls.Add(this.txtSecondLanguage);
            base.Controls.Add(this.txtFirstLanguage);
            base.Controls.Add(this.txtNumber);
            base.Controls.Add(this.lblSecondLanguage);
            base.Controls.Add(this.lblFirstLanguage);
            base.Controls.Add(this.lblNumber);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "ModifyCategoryForm";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "ModifyCategoryForm";
            base.Load += new EventHandler(this.ModifyCategoryForm_Load);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private unsafe void ModifyCategoryForm_Load(object sender, EventArgs e)
        {
            // When Category is null the dialog is adding a category, so the boxes start empty.
            if (this.Category != null)
            {
                this.txtNumber.Text = Module1.GetCatNumber(this.Category).ToString();
                this.txtFirstLanguage.Text = new string(this.Category->FirstLanguage);
                this.txtSecondLanguage.Text = new string(this.Category->SecondLanguage);
            }
        }

        private unsafe void btnOK_Click(object sender, EventArgs e)
        {
            int number;
            // A number that is not whole is refused and the dialog stays open.
            if (!int.TryParse(this.txtNumber.Text, out number))
            {
                MessageBox.Show("The number must be a whole number.", this.Text);
                return;
            }
            // The record is made only after the number is accepted, so a refused number allocates
            // nothing. Zeroing it leaves both language pointers null, so the delete calls below
            // get null rather than leftover memory.
            if (this.Category == null)
            {
                this.Category = (Cat*)Module1.@new((uint)sizeof(Cat));
                *this.Category = new Cat();
            }
            Module1.SetCatNumber(this.Category, number);
            Module1.delete(this.Category->FirstLanguage);
            // The old string is freed before its pointer is replaced. The new text is copied as a
            // null-terminated ANSI string that the record then owns, and DestroyCat later frees
            // it.
            this.Category->FirstLanguage = (sbyte*)Marshal.StringToHGlobalAnsi(this.txtFirstLanguage.Text);
            Module1.delete(this.Category->SecondLanguage);
            this.Category->SecondLanguage = (sbyte*)Marshal.StringToHGlobalAnsi(this.txtSecondLanguage.Text);
            this.Close();
        }

        /// <summary>
        /// Nothing is written, so Category keeps the pointer it had, which is null when adding.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
