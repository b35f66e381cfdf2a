/*
 * Edits a two-level menu of categories and their items, held in singly linked unmanaged chains
 * reached through Module1 accessors. On Load it reads category.txt and item.txt into the chains
 * and shows them in two ListViews. Row i of each list stands for the i-th node of its chain, so
 * every operation turns a selected row index into a node by walking Next links from the head.
 * After each change to a chain the matching list is rebuilt, which keeps that correspondence.
 * currentCategory is the shared state that ties the item list and all item operations to one
 * category. OK writes both chains back to the files, and Cancel closes without writing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace pos
{
    public partial class ModifyMenuForm : Form
    {
        /// <summary>
        /// Head of the category chain, linked through GetCatNext and SetCatNext. Every
        /// reorder, add or delete that touches the first node must also update this field.
        /// </summary>
        private unsafe Cat* Category;
        /// <summary>
        /// Category whose items lstItem shows and the one every item operation and ModifyCategory
        /// act on. Load and DeleteCategory set it to the head, and categorySelected sets it to the
        /// selected row's node.
        /// </summary>
        private unsafe Cat* currentCategory;
        /// <summary>
        /// Item found by itemSelected for the selected lstItem row. It is null when no row is
        /// selected, and only ModifyItem reads it.
        /// </summary>
        private unsafe Item* currentItem;
        private ListView lstCategory;
        private ColumnHeader chFirstLanguage;
        private ColumnHeader chSecondLanguage;
        private ListView lstItem;
        private ColumnHeader chItemFirstLanguage;
        private ColumnHeader chItemSecondLanguage;
        private Label lblCategory;
        private Label lblItem;
        private Button btnMoveUpCat;
        private Button btnMoveDownCat;
        private Button btnMoveDownItem;
        private Button btnMoveUpItem;
        private Button btnAddCategory;
        private Button btnDeleteCategory;
        private Button btnModifyCategory;
        private Button btnModifyItem;
        private Button btnDeleteItem;
        private Button btnAddItem;
        private Button btnOK;
        private Button btnCancel;
        private int categorySelectedIndex;
        /// <summary>
        /// Disposed by DisposeComponents only when it is non-null.
        /// </summary>
        private Container components;

        public ModifyMenuForm()
        {
            // If building the controls throws, the partly built form is disposed before the
            // exception is rethrown to the caller.
            try
            {
                InitializeComponent();
            }
            catch
            {
                base.Dispose(true);
                throw;
            }
        }

        private void DisposeComponents()
        {
            if (this.components != null)
            {
                this.components.Dispose();
            }
        }

        /// <summary>
        /// Lays out the category list with its Move Up, Move Down, Add, Delete and Modify buttons
        /// in a column to its left, the item list with a matching column to its right, and OK and
        /// Cancel below. Tab order runs through the category buttons (0 to 4), the two lists (5 and
        /// 6), the item buttons (7 to 11), then OK and Cancel. Only lstCategory gets a
        /// SelectedIndexChanged handler. The item selection is read only when an item operation
        /// runs.
        /// </summary>
        private void InitializeComponent()
        {
            this.lstCategory = new ListView();
            this.chFirstLanguage = new ColumnHeader();
            this.chSecondLanguage = new ColumnHeader();
            this.lstItem = new ListView();
            this.chItemFirstLanguage = new ColumnHeader();
            this.chItemSecondLanguage = new ColumnHeader();
            this.lblCategory = new Label();
            this.lblItem = new Label();
            this.btnMoveUpCat = new Button();
            this.btnMoveDownCat = new Button();
            this.btnMoveDownItem = new Button();
            this.btnMoveUpItem = new Button();
            this.btnAddCategory = new Button();
            this.btnDeleteCategory = new Button();
            this.btnModifyCategory = new Button();
            this.btnModifyItem = new Button();
            this.btnDeleteItem = new Button();
            this.btnAddItem = new Button();
            this.btnOK = new Button();
            this.btnCancel = new Button();
            base.SuspendLayout();
            this.lstCategory.Columns.AddRange(new ColumnHeader[] { this.chFirstLanguage, this.chSecondLanguage });
            this.lstCategory.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lstCategory.FullRowSelect = true;
            this.lstCategory.GridLines = true;
            this.lstCategory.Location = new Point(0x83, 60);
            this.lstCategory.Name = "lstCategory";
            this.lstCategory.Size = new Size(0x163, 0x227);
            this.lstCategory.TabIndex = 5;
            this.lstCategory.UseCompatibleStateImageBehavior = false;
            this.lstCategory.View = View.Details;
            this.lstCategory.SelectedIndexChanged += new EventHandler(this.lstCategory_SelectedIndexChanged);
            this.chFirstLanguage.Text = "First Language";
            this.chFirstLanguage.Width = 0x9f;
            this.chSecondLanguage.Text = "Second Language";
            this.chSecondLanguage.Width = 0xbc;
            this.lstItem.Columns.AddRange(new ColumnHeader[] { this.chItemFirstLanguage, this.chItemSecondLanguage });
            this.lstItem.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lstItem.FullRowSelect = true;
            this.lstItem.GridLines = true;
            this.lstItem.Location = new Point(0x206, 60);
            this.lstItem.Name = "lstItem";
            this.lstItem.Size = new Size(0x163, 0x227);
            this.lstItem.TabIndex = 6;
            this.lstItem.UseCompatibleStateImageBehavior = false;
            this.lstItem.View = View.Details;
            this.chItemFirstLanguage.Text = "First Language";
            this.chItemFirstLanguage.Width = 0x9f;
            this.chItemSecondLanguage.Text = "Second Language";
            this.chItemSecondLanguage.Width = 0xbc;
            this.lblCategory.Font = new Font("Microsoft Sans Serif", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblCategory.Location = new Point(0x7e, 0x16);
            this.lblCategory.Name = "lblCategory";
            this.lblCategory.Size = new Size(0x7c, 0x21);
            this.lblCategory.TabIndex = 2;
            this.lblCategory.Text = "Category";
            this.lblItem.Font = new Font("Microsoft Sans Serif", 15.75f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lblItem.Location = new Point(0x201, 0x16);
            this.lblItem.Name = "lblItem";
            this.lblItem.Size = new Size(0x7c, 0x21);
            this.lblItem.TabIndex = 3;
            this.lblItem.Text = "Item";
            this.btnMoveUpCat.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btnMoveUpCat.Location = new Point(12, 0x69);
            this.btnMoveUpCat.Name = "btnMoveUpCat";
            this.btnMoveUpCat.Size = new Size(100, 0x4f);
            this.btnMoveUpCat.TabIndex = 0;
            this.btnMoveUpCat.Text = "Move Up";
            this.btnMoveUpCat.UseVisualStyleBackColor = true;
            this.btnMoveUpCat.Click += new EventHandler(this.btnMoveUpCat_Click);
            this.btnMoveDownCat.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btnMoveDownCat.Location = new Point(12, 0xca);
            this.btnMoveDownCat.Name = "btnMoveDownCat";
            this.btnMoveDownCat.Size = new Size(100, 0x4f);
            this.btnMoveDownCat.TabIndex = 1;
            this.btnMoveDownCat.Text = "Move Down";
            this.btnMoveDownCat.UseVisualStyleBackColor = true;
            this.btnMoveDownCat.Click += new EventHandler(this.btnMoveDownCat_Click);
            this.btnMoveDownItem.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btnMoveDownItem.Location = new Point(890, 0xca);
            this.btnMoveDownItem.Name = "btnMoveDownItem";
            this.btnMoveDownItem.Size = new Size(100, 0x4f);
            this.btnMoveDownItem.TabIndex = 8;
            this.btnMoveDownItem.Text = "Move Down";
            this.btnMoveDownItem.UseVisualStyleBackColor = true;
            this.btnMoveDownItem.Click += new EventHandler(this.btnMoveDownItem_Click);
            this.btnMoveUpItem.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btnMoveUpItem.Location = new Point(890, 0x69);
            this.btnMoveUpItem.Name = "btnMoveUpItem";
            this.btnMoveUpItem.Size = new Size(100, 0x4f);
            this.btnMoveUpItem.TabIndex = 7;
            this.btnMoveUpItem.Text = "Move Up";
            this.btnMoveUpItem.UseVisualStyleBackColor = true;
            this.btnMoveUpItem.Click += new EventHandler(this.btnMoveUpItem_Click);
            this.btnAddCategory.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btnAddCategory.Location = new Point(12, 0x12b);
            this.btnAddCategory.Name = "btnAddCategory";
            this.btnAddCategory.Size = new Size(100, 0x4f);
            this.btnAddCategory.TabIndex = 2;
            this.btnAddCategory.Text = "Add";
            this.btnAddCategory.UseVisualStyleBackColor = true;
            this.btnAddCategory.Click += new EventHandler(this.btnAddCategory_Click);
            this.btnDeleteCategory.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btnDeleteCategory.Location = new Point(12, 0x18c);
            this.btnDeleteCategory.Name = "btnDeleteCategory";
            this.btnDeleteCategory.Size = new Size(100, 0x4f);
            this.btnDeleteCategory.TabIndex = 3;
            this.btnDeleteCategory.Text = "Delete";
            this.btnDeleteCategory.UseVisualStyleBackColor = true;
            this.btnDeleteCategory.Click += new EventHandler(this.btnDeleteCategory_Click);
            this.btnModifyCategory.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btnModifyCategory.Location = new Point(12, 0x1f0);
            this.btnModifyCategory.Name = "btnModifyCategory";
            this.btnModifyCategory.Size = new Size(100, 0x4f);
            this.btnModifyCategory.TabIndex = 4;
            this.btnModifyCategory.Text = "Modify";
            this.btnModifyCategory.UseVisualStyleBackColor = true;
            this.btnModifyCategory.Click += new EventHandler(this.btnModifyCategory_Click);
            this.btnModifyItem.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btnModifyItem.Location = new Point(890, 0x1f0);
            this.btnModifyItem.Name = "btnModifyItem";
            this.btnModifyItem.Size = new Size(100, 0x4f);
            this.btnModifyItem.TabIndex = 11;
            this.btnModifyItem.Text = "Modify";
            this.btnModifyItem.UseVisualStyleBackColor = true;
            this.btnModifyItem.Click += new EventHandler(this.btnModifyItem_Click);
            this.btnDeleteItem.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btnDeleteItem.Location = new Point(890, 0x18c);
            this.btnDeleteItem.Name = "btnDeleteItem";
            this.btnDeleteItem.Size = new Size(100, 0x4f);
            this.btnDeleteItem.TabIndex = 10;
            this.btnDeleteItem.Text = "Delete";
            this.btnDeleteItem.UseVisualStyleBackColor = true;
            this.btnDeleteItem.Click += new EventHandler(this.btnDeleteItem_Click);
            this.btnAddItem.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btnAddItem.Location = new Point(890, 0x12b);
            this.btnAddItem.Name = "btnAddItem";
            this.btnAddItem.Size = new Size(100, 0x4f);
            this.btnAddItem.TabIndex = 9;
            this.btnAddItem.Text = "Add";
            this.btnAddItem.UseVisualStyleBackColor = true;
            this.btnAddItem.Click += new EventHandler(this.btnAddItem_Click);
            this.btnOK.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btnOK.Location = new Point(360, 0x27a);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new Size(100, 0x4f);
            this.btnOK.TabIndex = 12;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new EventHandler(this.btnOK_Click);
            this.btnCancel.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.btnCancel.Location = new Point(0x219, 0x27a);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(100, 0x4f);
            this.btnCancel.TabIndex = 13;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new EventHandler(this.btnCancel_Click);
            base.AutoScaleDimensions = new SizeF(6f, 13f);
            base.AutoScaleMode = AutoScaleMode.Font;
            base.ClientSize = new Size(0x3f8, 0x2de);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnOK);
            base.Controls.Add(this.btnModifyItem);
            base.Controls.Add(this.btnDeleteItem);
            base.Controls.Add(this.btnAddItem);
            base.Controls.Add(this.btnModifyCategory);
            base.Controls.Add(this.btnDeleteCategory);
            base.Controls.Add(this.btnAddCategory);
            base.Controls.Add(this.btnMoveDownItem);
            base.Controls.Add(this.btnMoveUpItem);
            base.Controls.Add(this.btnMoveDownCat);
            base.Controls.Add(this.btnMoveUpCat);
            base.Controls.Add(this.lblItem);
            base.Controls.Add(this.lblCategory);
            base.Controls.Add(this.lstItem);
            base.Controls.Add(this.lstCategory);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "ModifyMenuForm";
            base.StartPosition = FormStartPosition.CenterScreen;
            this.Text = "ModifyMenuForm";
            base.Load += new EventHandler(this.ModifyMenuForm_Load);
            base.ResumeLayout(false);
        }

        /// <summary>
        /// Scans lstCategory from the top and returns the index of the first selected row, or -1
        /// when no row is selected or the list is empty. For example, with four rows and only row 2
        /// selected the loop stops at index 2 and returns 2. If several rows are selected, the
        /// lowest index wins.
        /// </summary>
        public int findSelectedCategoryIndex(int selectedIndex)
        {
            // The argument is overwritten, so the value callers pass has no effect on the result.
            selectedIndex = -1;
            int index = 0;
            while (index < this.lstCategory.Items.Count)
            {
                if (this.lstCategory.Items[index].Selected)
                {
                    selectedIndex = this.lstCategory.Items[index].Index;
                    break;
                }
                index++;
            }
            return selectedIndex;
        }

        /// <summary>
        /// Same scan as findSelectedCategoryIndex, over lstItem. It returns the lowest selected row
        /// index, or -1 when nothing is selected.
        /// </summary>
        public int findSelectedItemIndex(int selectedIndex)
        {
            selectedIndex = -1;
            int index = 0;
            while (index < this.lstItem.Items.Count)
            {
                if (this.lstItem.Items[index].Selected)
                {
                    selectedIndex = this.lstItem.Items[index].Index;
                    break;
                }
                index++;
            }
            return selectedIndex;
        }

        /// <summary>
        /// Reads category.txt from the working directory, one category a line, into the chain in
        /// file order. A missing file leaves the menu empty.
        /// </summary>
        public unsafe void getCatFile()
        {
            if (!File.Exists("category.txt"))
            {
                return;
            }
            foreach (string line in File.ReadAllLines("category.txt"))
            {
                // Each line is tab-separated as number, type, first-language text, second-language
                // text. A line with fewer than four fields throws IndexOutOfRangeException, and an
                // empty line or a non-numeric number throws FormatException from int.Parse. Either
                // way the rest of the file is not read.
                string[] fields = line.Split('\t');
                // The block from Module1.@new is set to a default Cat before any field is written,
                // so the fields the setters below don't touch start at their defaults.
                Cat* category = (Cat*)Module1.@new((uint)sizeof(Cat));
                *category = new Cat();
                Module1.SetCatNumber(category, int.Parse(fields[0]));
                Module1.SetCatType(category, int.Parse(fields[1]));
                // Both texts are copied into unmanaged memory as ANSI strings. Characters the
                // system ANSI code page can't represent don't survive the round trip.
                category->FirstLanguage = (sbyte*)Marshal.StringToHGlobalAnsi(fields[2]);
                category->SecondLanguage = (sbyte*)Marshal.StringToHGlobalAnsi(fields[3]);
                // The first line read becomes the head. Later lines go through AppendCat.
                if (this.Category == null)
                {
                    this.Category = category;
                }
                else
                {
                    Module1.AppendCat(this.Category, category);
                }
            }
        }

        /// <summary>
        /// Reads item.txt and adds each item to the category with its category number. A line
        /// whose category is not in the menu is skipped.
        /// </summary>
        public unsafe void getItemFile()
        {
            if (!File.Exists("item.txt"))
            {
                return;
            }
            foreach (string line in File.ReadAllLines("item.txt"))
            {
                // Fields are category number, item number, price, first-language text,
                // second-language text. Short lines and unparsable numbers throw just as in
                // getCatFile.
                string[] fields = line.Split('\t');
                int categoryNumber = int.Parse(fields[0]);
                Cat* category = this.Category;
                // Linear search from the head. If two categories share a number, the item goes to
                // the first one in the chain.
                while ((category != null) && (Module1.GetCatNumber(category) != categoryNumber))
                {
                    category = Module1.GetCatNext(category);
                }
                if (category != null)
                {
                    Item* item = (Item*)Module1.@new((uint)sizeof(Item));
                    *item = new Item();
                    Module1.SetItemNumber(item, int.Parse(fields[1]));
                    // Parsed with the invariant culture, so "12.5" reads as 12.5 whatever the
                    // machine's locale. This matches the format Save writes.
                    Module1.SetItemPrice(item, double.Parse(fields[2], CultureInfo.InvariantCulture));
                    item->FirstLanguage = (sbyte*)Marshal.StringToHGlobalAnsi(fields[3]);
                    item->SecondLanguage = (sbyte*)Marshal.StringToHGlobalAnsi(fields[4]);
                    // The item is attached to the matching category's chain through
                    // Module1.AddCatItem.
                    Module1.AddCatItem(category, item);
                }
            }
        }

        /// <summary>
        /// Row i of lstCategory shows the i-th category of the chain.
        /// </summary>
        public unsafe void loadCategory()
        {
            // The list is cleared and rebuilt from the head, which also removes any selection.
            // After a move, the user must select the row again before the next move.
            this.lstCategory.Items.Clear();
            for (Cat* category = this.Category; category != null; category = Module1.GetCatNext(category))
            {
                // new string(sbyte*) reads bytes up to the terminating zero and decodes them as
                // ANSI.
                ListViewItem row = new ListViewItem(new string(category->FirstLanguage));
                row.SubItems.Add(new string(category->SecondLanguage));
                this.lstCategory.Items.Add(row);
            }
        }

        /// <summary>
        /// Row i of lstItem shows the i-th item of the category. A null category leaves it empty.
        /// </summary>
        internal unsafe void loadItem(Cat* category)
        {
            this.lstItem.Items.Clear();
            if (category != null)
            {
                // Items are reached through GetCatItems and GetItemNext, so a category with no
                // items leaves the list empty.
                for (Item* item = Module1.GetCatItems(category); item != null; item = Module1.GetItemNext(item))
                {
                    ListViewItem row = new ListViewItem(new string(item->FirstLanguage));
                    row.SubItems.Add(new string(item->SecondLanguage));
                    this.lstItem.Items.Add(row);
                }
            }
        }

        /// <summary>
        /// Writes both chains back in their current order, each item with its category's number.
        /// </summary>
        public unsafe void Save()
        {
            List<string> categoryLines = new List<string>();
            List<string> itemLines = new List<string>();
            for (Cat* category = this.Category; category != null; category = Module1.GetCatNext(category))
            {
                int number = Module1.GetCatNumber(category);
                // A category numbered 3 with type 1 gives a line of the form
                // "3\t1\t<first>\t<second>". The number is captured once so each of its items
                // below is written with the same category number.
                categoryLines.Add(number + "\t" + Module1.GetCatType(category) + "\t" + new string(category->FirstLanguage) + "\t" + new string(category->SecondLanguage));
                for (Item* item = Module1.GetCatItems(category); item != null; item = Module1.GetItemNext(item))
                {
                    // The "R" format round-trips the double. A price of 2.5 is written as "2.5",
                    // and getItemFile parses it back to exactly 2.5.
                    itemLines.Add(number + "\t" + Module1.GetItemNumber(item) + "\t" + Module1.GetItemPrice(item).ToString("R", CultureInfo.InvariantCulture) + "\t" + new string(item->FirstLanguage) + "\t" + new string(item->SecondLanguage));
                }
            }
            // WriteAllLines replaces each file. Categories go first because getItemFile needs them
            // to attach items.
            File.WriteAllLines("category.txt", categoryLines);
            File.WriteAllLines("item.txt", itemLines);
        }

        /// <summary>
        /// Runs on every selection change, including when a row is deselected. With no selected
        /// row, currentCategory and lstItem keep their previous values.
        /// </summary>
        public unsafe void categorySelected()
        {
            if (this.Category != null)
            {
                int selectedCategoryIndex = -1;
                selectedCategoryIndex = this.findSelectedCategoryIndex(selectedCategoryIndex);
                if (selectedCategoryIndex != -1)
                {
                    this.currentCategory = this.Category;
                    // Steps Next selectedCategoryIndex times from the head. For index 2, the
                    // result is head, then next, then next. The null check stops the walk if the
                    // list has more rows than the chain has nodes.
                    for (int i = 0; i < selectedCategoryIndex; i++)
                    {
                        if (this.currentCategory != null)
                        {
                            this.currentCategory = Module1.GetCatNext(this.currentCategory);
                        }
                    }
                    this.loadItem(this.currentCategory);
                }
            }
        }

        /// <summary>
        /// Clearing currentItem first means a call with no category or no selected row leaves it
        /// null, which ModifyItem treats as nothing to edit.
        /// </summary>
        public unsafe void itemSelected()
        {
            this.currentItem = null;
            if (this.currentCategory != null)
            {
                int selectedItemIndex = -1;
                selectedItemIndex = this.findSelectedItemIndex(selectedItemIndex);
                if (selectedItemIndex != -1)
                {
                    this.currentItem = Module1.GetCatItems(this.currentCategory);
                    for (int i = 0; i < selectedItemIndex; i++)
                    {
                        if (this.currentItem != null)
                        {
                            this.currentItem = Module1.GetItemNext(this.currentItem);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Swaps the selected category with the one before it. Row 0 has nothing above it and is
        /// ignored. The node object stays the same, so currentCategory and the item list are
        /// unaffected.
        /// </summary>
        public unsafe void moveUpCategory()
        {
            if (this.Category != null)
            {
                int selectedCategoryIndex = -1;
                selectedCategoryIndex = this.findSelectedCategoryIndex(selectedCategoryIndex);
                if ((selectedCategoryIndex != -1) && (selectedCategoryIndex != 0))
                {
                    // Moving the second node up changes the head. For A→B→C: Category becomes B, A
                    // links to C, and B links to A, giving B→A→C.
                    if (selectedCategoryIndex == 1)
                    {
                        Cat* oldFirst = this.Category;
                        this.Category = Module1.GetCatNext(this.Category);
                        // GetCatNext(this.Category) must be read before the next line overwrites
                        // B's link, or C would be lost.
                        Module1.SetCatNext(oldFirst, Module1.GetCatNext(this.Category));
                        Module1.SetCatNext(this.Category, oldFirst);
                    }
                    else
                    {
                        Cat* previous = this.Category;
                        // previous ends at index selected-2. For A→B→C→D with D selected, the loop
                        // runs once to B; then B→D, C→null, D→C gives A→B→D→C.
                        for (int i = 0; i < (selectedCategoryIndex - 2); i++)
                        {
                            if (previous != null)
                            {
                                previous = Module1.GetCatNext(previous);
                            }
                        }
                        Cat* first = Module1.GetCatNext(previous);
                        Cat* second = Module1.GetCatNext(first);
                        Module1.SetCatNext(previous, second);
                        Module1.SetCatNext(first, Module1.GetCatNext(second));
                        Module1.SetCatNext(second, first);
                    }
                    this.loadCategory();
                }
            }
        }

        /// <summary>
        /// Swaps the selected category with the one after it. The last row has no successor and is
        /// ignored.
        /// </summary>
        public unsafe void moveDownCategory()
        {
            if (this.Category != null)
            {
                int selectedCategoryIndex = -1;
                selectedCategoryIndex = this.findSelectedCategoryIndex(selectedCategoryIndex);
                if ((selectedCategoryIndex != -1) && (selectedCategoryIndex != (this.lstCategory.Items.Count - 1)))
                {
                    // Moving the head down promotes the second node. A→B→C becomes B→A→C.
                    if (selectedCategoryIndex == 0)
                    {
                        Cat* oldFirst = this.Category;
                        this.Category = Module1.GetCatNext(this.Category);
                        Module1.SetCatNext(oldFirst, Module1.GetCatNext(this.Category));
                        Module1.SetCatNext(this.Category, oldFirst);
                    }
                    else
                    {
                        Cat* previous = this.Category;
                        int i = 0;
                        // previous ends at index selected-1. For A→B→C→D with B selected, the loop
                        // doesn't run and previous is A; then B→D, C→B, A→C gives A→C→B→D.
                        while (i < (selectedCategoryIndex - 1))
                        {
                            if (previous != null)
                            {
                                previous = Module1.GetCatNext(previous);
                            }
                            i++;
                        }
                        Cat* first = Module1.GetCatNext(previous);
                        Cat* second = Module1.GetCatNext(first);
                        // The successor's onward link is read here before C's own link is
                        // overwritten on the next line.
                        Module1.SetCatNext(first, Module1.GetCatNext(second));
                        Module1.SetCatNext(second, first);
                        Module1.SetCatNext(previous, second);
                    }
                    this.loadCategory();
                }
            }
        }

        /// <summary>
        /// Same swap as moveUpCategory, on currentCategory's item chain. Here the head is the
        /// category's item pointer, so SetCatItems replaces it when the second item moves up.
        /// </summary>
        public unsafe void moveUpItem()
        {
            if (this.currentCategory != null)
            {
                int selectedItemIndex = -1;
                selectedItemIndex = this.findSelectedItemIndex(selectedItemIndex);
                if ((selectedItemIndex != -1) && (selectedItemIndex != 0))
                {
                    if (selectedItemIndex == 1)
                    {
                        Item* oldFirst = Module1.GetCatItems(this.currentCategory);
                        // Both locals start at the head. The next line advances newFirst to the
                        // second item, and oldFirst keeps the first.
                        Item* newFirst = Module1.GetCatItems(this.currentCategory);
                        newFirst = Module1.GetItemNext(newFirst);
                        // Reads the third item through newFirst before newFirst's link is
                        // redirected to oldFirst.
                        Module1.SetItemNext(oldFirst, Module1.GetItemNext(newFirst));
                        Module1.SetItemNext(newFirst, oldFirst);
                        Module1.SetCatItems(this.currentCategory, newFirst);
                    }
                    else
                    {
                        Item* previous = Module1.GetCatItems(this.currentCategory);
                        // Walks to the item two places above the selection, as in moveUpCategory.
                        // For items P→Q→R with R selected, previous is P, and the result is P→R→Q.
                        for (int i = 0; i < (selectedItemIndex - 2); i++)
                        {
                            if (previous != null)
                            {
                                previous = Module1.GetItemNext(previous);
                            }
                        }
                        Item* first = Module1.GetItemNext(previous);
                        Item* second = Module1.GetItemNext(first);
                        Module1.SetItemNext(previous, second);
                        Module1.SetItemNext(first, Module1.GetItemNext(second));
                        Module1.SetItemNext(second, first);
                    }
                    this.loadItem(this.currentCategory);
                }
            }
        }

        /// <summary>
        /// Same swap as moveDownCategory, on currentCategory's item chain. The last row is ignored
        /// by the count check against lstItem.
        /// </summary>
        public unsafe void moveDownItem()
        {
            if (this.Category != null)
            {
                int selectedItemIndex = -1;
                selectedItemIndex = this.findSelectedItemIndex(selectedItemIndex);
                if ((selectedItemIndex != -1) && (selectedItemIndex != (this.lstItem.Items.Count - 1)))
                {
                    // Moving the first item down makes the second the new head through
                    // SetCatItems. X→Y→Z becomes Y→X→Z.
                    if (selectedItemIndex == 0)
                    {
                        Item* oldFirst = Module1.GetCatItems(this.currentCategory);
                        Item* newFirst = Module1.GetCatItems(this.currentCategory);
                        newFirst = Module1.GetItemNext(newFirst);
                        Module1.SetItemNext(oldFirst, Module1.GetItemNext(newFirst));
                        Module1.SetItemNext(newFirst, oldFirst);
                        Module1.SetCatItems(this.currentCategory, newFirst);
                    }
                    else
                    {
                        Item* previous = Module1.GetCatItems(this.currentCategory);
                        int i = 0;
                        // Stops at the item just above the selection. The successor's link is read
                        // before it is overwritten, then previous is pointed at the moved-up node.
                        while (i < (selectedItemIndex - 1))
                        {
                            if (previous != null)
                            {
                                previous = Module1.GetItemNext(previous);
                            }
                            i++;
                        }
                        Item* first = Module1.GetItemNext(previous);
                        Item* second = Module1.GetItemNext(first);
                        Module1.SetItemNext(first, Module1.GetItemNext(second));
                        Module1.SetItemNext(second, first);
                        Module1.SetItemNext(previous, second);
                    }
                    this.loadItem(this.currentCategory);
                }
            }
        }

        /// <summary>
        /// Shows ModifyCategoryForm modally and appends whatever node its Category property holds
        /// afterwards. The new category becomes the last row.
        /// </summary>
        public unsafe void AddCategory()
        {
            ModifyCategoryForm form = new ModifyCategoryForm();
            form.ShowDialog();
            // Read before Close and Dispose so the pointer is taken while the dialog object is
            // still live.
            Cat* category = form.Category;
            if (this.Category == null)
            {
                this.Category = category;
            }
            else
            {
                Module1.AppendCat(this.Category, category);
            }
            form.Close();
            form.Dispose();
            this.loadCategory();
        }

        /// <summary>
        /// Unlinks the selected category and hands it to Module1.DeleteCat. Afterwards
        /// currentCategory goes back to the head, so the item list shows the first category's
        /// items, or is empty if no categories remain.
        /// </summary>
        public unsafe void DeleteCategory()
        {
            if (this.Category != null)
            {
                int selectedCategoryIndex = -1;
                selectedCategoryIndex = this.findSelectedCategoryIndex(selectedCategoryIndex);
                if (selectedCategoryIndex != -1)
                {
                    if (selectedCategoryIndex == 0)
                    {
                        Cat* removed = this.Category;
                        this.Category = Module1.GetCatNext(this.Category);
                        // Detaching first means the removed node no longer points into the live
                        // chain when DeleteCat receives it.
                        Module1.SetCatNext(removed, null);
                        if (removed != null)
                        {
                            Module1.DeleteCat(removed, 1u);
                        }
                    }
                    else
                    {
                        Cat* previous = this.Category;
                        int i = 0;
                        // previous ends just above the removed node. For A→B→C with C selected,
                        // previous is B, B's link becomes C's successor (null), and C is detached
                        // and deleted.
                        while (i < (selectedCategoryIndex - 1))
                        {
                            if (previous != null)
                            {
                                previous = Module1.GetCatNext(previous);
                            }
                            i++;
                        }
                        Cat* removed = Module1.GetCatNext(previous);
                        Module1.SetCatNext(previous, Module1.GetCatNext(removed));
                        Module1.SetCatNext(removed, null);
                        if (removed != null)
                        {
                            Module1.DeleteCat(removed, 1u);
                        }
                    }
                    this.loadCategory();
                    this.currentCategory = this.Category;
                    this.loadItem(this.currentCategory);
                }
            }
        }

        /// <summary>
        /// Edits currentCategory, the category whose items are shown, through ModifyCategoryForm.
        /// The pointer the dialog returns becomes currentCategory, and the list is redrawn from the
        /// chain.
        /// </summary>
        public unsafe void ModifyCategory()
        {
            if (this.currentCategory != null)
            {
                ModifyCategoryForm form = new ModifyCategoryForm();
                form.Category = this.currentCategory;
                form.ShowDialog();
                this.currentCategory = form.Category;
                form.Close();
                form.Dispose();
                this.loadCategory();
            }
        }

        /// <summary>
        /// Does nothing until some category is current. The dialog's Items node becomes the
        /// category's item head when the category has no items, and is otherwise appended to the
        /// tail.
        /// </summary>
        public unsafe void AddItem()
        {
            if (this.currentCategory != null)
            {
                ModifyItemForm form = new ModifyItemForm();
                form.ShowDialog();
                Item* items = form.Items;
                if (Module1.GetCatItems(this.currentCategory) == null)
                {
                    Module1.SetCatItems(this.currentCategory, items);
                }
                else
                {
                    Module1.AppendItem(Module1.GetCatItems(this.currentCategory), items);
                }
                form.Close();
                form.Dispose();
                this.loadItem(this.currentCategory);
            }
        }

        /// <summary>
        /// Unlinks the selected item of currentCategory and hands it to Module1.DeleteItem. Then
        /// the item list is rebuilt, leaving currentCategory unchanged.
        /// </summary>
        public unsafe void DeleteItem()
        {
            if (this.currentCategory != null)
            {
                int selectedItemIndex = -1;
                selectedItemIndex = this.findSelectedItemIndex(selectedItemIndex);
                if (selectedItemIndex != -1)
                {
                    if (selectedItemIndex == 0)
                    {
                        Item* newFirst = Module1.GetCatItems(this.currentCategory);
                        Item* removed = Module1.GetCatItems(this.currentCategory);
                        // The successor is taken before SetItemNext clears the removed node's
                        // link. It becomes the new head of the category's item chain.
                        newFirst = Module1.GetItemNext(newFirst);
                        Module1.SetItemNext(removed, null);
                        if (removed != null)
                        {
                            Module1.DeleteItem(removed, 1u);
                        }
                        Module1.SetCatItems(this.currentCategory, newFirst);
                    }
                    else
                    {
                        Item* previous = Module1.GetCatItems(this.currentCategory);
                        int i = 0;
                        // previous ends at index selected-1. For items P→Q→R with Q selected,
                        // previous is P, P links to R, and Q is detached and deleted.
                        while (i < (selectedItemIndex - 1))
                        {
                            if (previous != null)
                            {
                                previous = Module1.GetItemNext(previous);
                            }
                            i++;
                        }
                        Item* removed = Module1.GetItemNext(previous);
                        Module1.SetItemNext(previous, Module1.GetItemNext(removed));
                        Module1.SetItemNext(removed, null);
                        if (removed != null)
                        {
                            Module1.DeleteItem(removed, 1u);
                        }
                    }
                    this.loadItem(this.currentCategory);
                }
            }
        }

        /// <summary>
        /// itemSelected resolves the highlighted lstItem row to its node. Without a selected row,
        /// currentItem stays null and no dialog opens.
        /// </summary>
        public unsafe void ModifyItem()
        {
            if (this.Category != null)
            {
                this.itemSelected();
                if (this.currentItem != null)
                {
                    ModifyItemForm form = new ModifyItemForm();
                    // The dialog receives the existing node. Whatever it returns becomes
                    // currentItem, and the list is redrawn from the chain.
                    form.Items = this.currentItem;
                    form.ShowDialog();
                    this.currentItem = form.Items;
                    form.Close();
                    form.Dispose();
                    this.loadItem(this.currentCategory);
                }
            }
        }

        /// <summary>
        /// The order matters. Category is cleared so the chain is built fresh, and categories are
        /// read before items because getItemFile searches the category chain. currentCategory
        /// starts at the head, so item buttons act on the first category before any row is clicked.
        /// </summary>
        private unsafe void ModifyMenuForm_Load(object sender, EventArgs e)
        {
            this.Category = null;
            this.currentItem = null;
            this.getCatFile();
            this.getItemFile();
            this.currentCategory = this.Category;
            this.loadCategory();
            this.loadItem(this.Category);
        }

        /// <summary>
        /// The only list event wired. It keeps currentCategory and lstItem in step with the
        /// category row the user picks.
        /// </summary>
        private void lstCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.categorySelected();
        }

        /// <summary>
        /// The button handlers below only forward to the matching operation. The operations read
        /// the selection themselves.
        /// </summary>
        private void btnMoveUpCat_Click(object sender, EventArgs e)
        {
            this.moveUpCategory();
        }

        private void btnMoveDownCat_Click(object sender, EventArgs e)
        {
            this.moveDownCategory();
        }

        private void btnMoveUpItem_Click(object sender, EventArgs e)
        {
            this.moveUpItem();
        }

        private void btnMoveDownItem_Click(object sender, EventArgs e)
        {
            this.moveDownItem();
        }

        private void btnAddCategory_Click(object sender, EventArgs e)
        {
            this.AddCategory();
        }

        private void btnDeleteCategory_Click(object sender, EventArgs e)
        {
            this.DeleteCategory();
        }

        private void btnModifyCategory_Click(object sender, EventArgs e)
        {
            this.ModifyCategory();
        }

        private void btnAddItem_Click(object sender, EventArgs e)
        {
            this.AddItem();
        }

        private void btnDeleteItem_Click(object sender, EventArgs e)
        {
            this.DeleteItem();
        }

        private void btnModifyItem_Click(object sender, EventArgs e)
        {
            this.ModifyItem();
        }

        /// <summary>
        /// Saves the in-memory chains to both files before closing.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            this.Save();
            this.Close();
        }

        /// <summary>
        /// Closes without calling Save, so edits made since Load are not written to the files.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// When disposing is true, the components container is released first, and
        /// base.Dispose(true) runs in the finally block even if that throws. The finalizer path
        /// only calls base.Dispose(false).
        /// </summary>
        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (!disposing)
            {
                base.Dispose(false);
            }
            else
            {
                try
                {
                    this.DisposeComponents();
                }
                finally
                {
                    base.Dispose(true);
                }
            }
        }
    }
}
