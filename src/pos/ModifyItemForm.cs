/*
 * A dialog that edits one native Item record through the Items field. Load shows the record's
 * number, price and both language strings when Items is set. OK checks the number and then the
 * price, makes a new Item only if Items is null, and writes all four values. Cancel leaves the
 * record untouched. Load formats the price and OK parses it with the current culture, so a price
 * shown by Load parses back unchanged.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace pos
{
    public partial class ModifyItemForm : Form
    {
        /// <summary>
        /// The item being edited, set by the caller before ShowDialog. OK makes a new one when it
        /// is null; Cancel leaves it as it was.
        /// </summary>
        internal unsafe Item* Items;
        private Label lblNumber;
        private Label lblPrice;
        private Label lblFirstLanguage;
        private Label lblSecondLanguage;
        private TextBox txtNumber;
        private TextBox txtPrice;
        private TextBox txtFirstLanguage;
        private TextBox txtSecondLanguage;
        private Button btnOK;
        private Button btnCancel;

        public ModifyItemForm()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblNumber = new Label();
            this.lblPrice = new Label();
            this.lblFirstLanguage = new Label();
            this.lblSecondLanguage = new Label();
            this.txtNumber = new TextBox();
            this.txtPrice = new TextBox();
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
            this.lblPrice.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblPrice.Location = new Point(12, 70);
            this.lblPrice.Name = "lblPrice";
            this.lblPrice.Size = new Size(190, 30);
            this.lblPrice.Text = "Price";
            this.lblFirstLanguage.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblFirstLanguage.Location = new Point(12, 120);
            this.lblFirstLanguage.Name = "lblFirstLanguage";
            this.lblFirstLanguage.Size = new Size(190, 30);
            this.lblFirstLanguage.Text = "First Language";
            this.lblSecondLanguage.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblSecondLanguage.Location = new Point(12, 170);
            this.lblSecondLanguage.Name = "lblSecondLanguage";
            this.lblSecondLanguage.Size = new Size(190, 30);
            this.lblSecondLanguage.Text = "Second Language";
            this.txtNumber.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.txtNumber.Location = new Point(210, 17);
            this.txtNumber.Name = "txtNumber";
            this.txtNumber.Size = new Size(260, 29);
            this.txtNumber.TabIndex = 0;
            this.txtPrice.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.txtPrice.Location = new Point(210, 67);
            this.txtPrice.Name = "txtPrice";
            this.txtPrice.Size = new Size(260, 29);
            this.txtPrice.TabIndex = 1;
            this.txtFirstLanguage.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.txtFirstLanguage.Location = new Point(210, 117);
            this.txtFirstLanguage.Name = "txtFirstLanguage";
            this.txtFirstLanguage.Size = new Size(260, 29);
            this.txtFirstLanguage.TabIndex = 2;
            this.txtSecondLanguage.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.txtSecondLanguage.Location = new Point(210, 167);
            this.txtSecondLanguage.Name = "txtSecondLanguage";
            this.txtSecondLanguage.Size = new Size(260, 29);
            this.txtSecondLanguage.TabIndex = 3;
            this.btnOK.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btnOK.Location = new Point(130, 220);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(100, 79);
            this.btnOK.TabIndex = 4;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btnCancel.Location = new Point(260, 220);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(100, 79);
            this.btnCancel.TabIndex = 5;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(490, 320);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnOK);
            base.Controls.Add(this.txtSecondLanguage);
            base.Controls.Add(this.txtFirstLanguage);
            base.Controls.Add(this.txtPrice);
            base.Controls.Add(this.txtNumber);
            base.Controls.Add(this.lblSecondLanguage);
            base.Controls.Add(this.lblFirstLanguage);
            base.Controls.Add(this.lblPrice);
            base.Controls.Add(this.lblNumber);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "ModifyItemForm";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "ModifyItemForm";
            base.Load += new EventHandler(this.ModifyItemForm_Load);
            base.ResumeLayout(false);
            base.PerformLayout();
        }

        private unsafe void ModifyItemForm_Load(object sender, EventArgs e)
        {
            // Null Items means a new item is being added, so the boxes stay empty.
            if (this.Items != null)
            {
                this.txtNumber.Text = Module1.GetItemNumber(this.Items).ToString();
                this.txtPrice.Text = Module1.GetItemPrice(this.Items).ToString();
                this.txtFirstLanguage.Text = new string(this.Items->FirstLanguage);
                this.txtSecondLanguage.Text = new string(this.Items->SecondLanguage);
            }
        }

        private unsafe void btnOK_Click(object sender, EventArgs e)
        {
            int number;
            double price;
            // A number that is not whole, or a price that is not a number, is refused and the
            // dialog stays open.
            if (!int.TryParse(this.txtNumber.Text, out number))
            {
                MessageBox.Show("The number must be a whole number.", this.Text);
                return;
            }
            // The number is checked first, so when both values are wrong only the number's message
            // appears.
            if (!double.TryParse(this.txtPrice.Text, out price))
            {
                MessageBox.Show("The price must be a number.", this.Text);
                return;
            }
            // Allocation waits until both values are accepted, so a refusal allocates nothing.
            // Zeroing leaves both language pointers null, so the delete calls below get null
            // rather than leftover memory.
            if (this.Items == null)
            {
                this.Items = (Item*)Module1.@new((uint)sizeof(Item));
                *this.Items = new Item();
            }
            Module1.SetItemNumber(this.Items, number);
            Module1.SetItemPrice(this.Items, price);
            Module1.delete(this.Items->FirstLanguage);
            // Each old string is freed before its pointer is replaced. The new text is copied as a
            // null-terminated ANSI string that the record owns and DestroyItem frees later.
            this.Items->FirstLanguage = (sbyte*)Marshal.StringToHGlobalAnsi(this.txtFirstLanguage.Text);
            Module1.delete(this.Items->SecondLanguage);
            this.Items->SecondLanguage = (sbyte*)Marshal.StringToHGlobalAnsi(this.txtSecondLanguage.Text);
            this.Close();
        }

        /// <summary>
        /// Nothing is written, so Items keeps the pointer it had.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }
    }
}
