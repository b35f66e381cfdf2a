using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace pos
{
    public partial class ModifyMenuForm : Form
    {
        /// <summary>
        /// Head of the category chain, linked through CategoryGetNext and CategorySetNext. Every
        /// reorder, add or delete that touches the first node must also update this field.
        /// </summary>
        private unsafe Cat* Category;
        /// <summary>
        /// The category whose items fill lstItem. Item add, move, delete and modify all work on
        /// this node's item chain.
        /// </summary>
        private unsafe Cat* currentCategory;
        /// <summary>
        /// Set only by itemSelected. It is null when no item row is selected.
        /// </summary>
        private unsafe Item* currentItem;
        private ListView lstCategory;
        private ColumnHeader chFirstLanguage;
        private ColumnHeader chSecondLanguage;
        private ListView lstItem;
        private ColumnHeader columnHeader1;
        private ColumnHeader columnHeader2;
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
        private Container components;

        public ModifyMenuForm()
        {
            // If InitializeComponent throws, the partly built form is disposed before the
            // exception is rethrown.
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

        private void InitializeComponent()
        {
            ColumnHeader[] headers = null;
            ColumnHeader[] headerArray = null;
            this.lstCategory = new ListView();
            this.chFirstLanguage = new ColumnHeader();
            this.chSecondLanguage = new ColumnHeader();
            this.lstItem = new ListView();
            this.columnHeader1 = new ColumnHeader();
            this.columnHeader2 = new ColumnHeader();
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
            headerArray = new ColumnHeader[] { this.chFirstLanguage, this.chSecondLanguage };
            this.lstCategory.Columns.AddRange(headerArray);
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
            headers = new ColumnHeader[] { this.columnHeader1, this.columnHeader2 };
            this.lstItem.Columns.AddRange(headers);
            this.lstItem.Font = new Font("Microsoft Sans Serif", 14.25f, FontStyle.Bold, GraphicsUnit.Point, 0);
            this.lstItem.FullRowSelect = true;
            this.lstItem.GridLines = true;
            this.lstItem.Location = new Point(0x206, 60);
            this.lstItem.Name = "lstItem";
            this.lstItem.Size = new Size(0x163, 0x227);
            this.lstItem.TabIndex = 6;
            this.lstItem.UseCompatibleStateImageBehavior = false;
            this.lstItem.View = View.Details;
            this.columnHeader1.Text = "First Language";
            this.columnHeader1.Width = 0x9f;
            this.columnHeader2.Text = "Second Language";
            this.columnHeader2.Width = 0xbc;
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
        /// Returns the row index of the first selected category, or -1 when none is selected. The
        /// incoming argument is overwritten, so callers use only the return value.
        /// </summary>
        public int findSelectedCategoryIndex(int selectedIndex)
        {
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
        /// The same rule applies to the item list: first selected row, or -1.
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

        public unsafe void categorySelected()
        {
            if (this.Category != null)
            {
                int selectedCategoryIndex = -1;
                selectedCategoryIndex = this.findSelectedCategoryIndex(selectedCategoryIndex);
                if (selectedCategoryIndex != -1)
                {
                    this.currentCategory = this.Category;
                    // Assumes row i in lstCategory is the i-th node in the chain. The null check
                    // stops the walk at the chain's end instead of stepping past it.
                    for (int i = 0; i < selectedCategoryIndex; i++)
                    {
                        if (this.currentCategory != null)
                        {
                            this.currentCategory = MenuNative.CategoryGetNext(this.currentCategory);
                        }
                    }
                    this.loadItem(this.currentCategory);
                }
            }
        }

        public unsafe void itemSelected()
        {
            // Cleared first, so a pointer from an earlier selection is never kept when nothing is
            // now selected.
            this.currentItem = null;
            if (this.currentCategory != null)
            {
                int selectedItemIndex = -1;
                selectedItemIndex = this.findSelectedItemIndex(selectedItemIndex);
                if (selectedItemIndex != -1)
                {
                    this.currentItem = MenuNative.CategoryGetItems(this.currentCategory);
                    // Assumes row i in lstItem is the i-th node of the current category's item
                    // chain.
                    for (int i = 0; i < selectedItemIndex; i++)
                    {
                        if (this.currentItem != null)
                        {
                            this.currentItem = MenuNative.ItemGetNext(this.currentItem);
                        }
                    }
                }
            }
        }

        public unsafe void moveUpCategory()
        {
            if (this.Category != null)
            {
                int selectedCategoryIndex = -1;
                selectedCategoryIndex = this.findSelectedCategoryIndex(selectedCategoryIndex);
                // Index 0 is rejected because the head has nothing above it. That also makes the
                // else branch always have a node before the pair.
                if ((selectedCategoryIndex != -1) && (selectedCategoryIndex != 0))
                {
                    // Moving the second node up replaces the head, so the head field changes too.
                    // For A B C with B selected, this gives B A C. oldFirst must take B's old
                    // successor (C) before B is pointed back at A.
                    if (selectedCategoryIndex == 1)
                    {
                        Cat* oldFirst = this.Category;
                        this.Category = MenuNative.CategoryGetNext(this.Category);
                        MenuNative.CategorySetNext(oldFirst, MenuNative.CategoryGetNext(this.Category));
                        MenuNative.CategorySetNext(this.Category, oldFirst);
                    }
                    else
                    {
                        Cat* previous = this.Category;
                        // Walks selectedIndex-2 steps to the node before the pair being swapped.
                        // For A B C D with D selected (3), previous stops at B, first is C and
                        // second is D. The result is A B D C.
                        for (int i = 0; i < (selectedCategoryIndex - 2); i++)
                        {
                            if (previous != null)
                            {
                                previous = MenuNative.CategoryGetNext(previous);
                            }
                        }
                        Cat* first = MenuNative.CategoryGetNext(previous);
                        Cat* second = MenuNative.CategoryGetNext(first);
                        MenuNative.CategorySetNext(previous, second);
                        // This reads second's successor before the next line overwrites it.
                        // Swapping the two lines would make C point to itself.
                        MenuNative.CategorySetNext(first, MenuNative.CategoryGetNext(second));
                        MenuNative.CategorySetNext(second, first);
                    }
                    this.loadCategory();
                }
            }
        }

        public unsafe void moveDownCategory()
        {
            if (this.Category != null)
            {
                int selectedCategoryIndex = -1;
                selectedCategoryIndex = this.findSelectedCategoryIndex(selectedCategoryIndex);
                // The last row is rejected so that a successor always exists to swap with.
                if ((selectedCategoryIndex != -1) && (selectedCategoryIndex != (this.lstCategory.Items.Count - 1)))
                {
                    if (selectedCategoryIndex == 0)
                    {
                        Cat* oldFirst = this.Category;
                        this.Category = MenuNative.CategoryGetNext(this.Category);
                        MenuNative.CategorySetNext(oldFirst, MenuNative.CategoryGetNext(this.Category));
                        MenuNative.CategorySetNext(this.Category, oldFirst);
                    }
                    else
                    {
                        Cat* previous = this.Category;
                        int i = 0;
                        // Walks selectedIndex-1 steps, so previous is the node just before the
                        // selected one. For A B C with B selected (1), first is B and second is C.
                        // The result is A C B.
                        while (i < (selectedCategoryIndex - 1))
                        {
                            if (previous != null)
                            {
                                previous = MenuNative.CategoryGetNext(previous);
                            }
                            i++;
                        }
                        Cat* first = MenuNative.CategoryGetNext(previous);
                        Cat* second = MenuNative.CategoryGetNext(first);
                        // This must run before second is relinked, because it reads second's old
                        // successor.
                        MenuNative.CategorySetNext(first, MenuNative.CategoryGetNext(second));
                        MenuNative.CategorySetNext(second, first);
                        MenuNative.CategorySetNext(previous, second);
                    }
                    this.loadCategory();
                }
            }
        }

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
                        // Both pointers start at the item head. newFirst then advances one step
                        // and becomes the head, and the category is repointed at it.
                        Item* oldFirst = MenuNative.CategoryGetItems(this.currentCategory);
                        Item* newFirst = MenuNative.CategoryGetItems(this.currentCategory);
                        newFirst = MenuNative.ItemGetNext(newFirst);
                        MenuNative.ItemSetNext(oldFirst, MenuNative.ItemGetNext(newFirst));
                        MenuNative.ItemSetNext(newFirst, oldFirst);
                        MenuNative.CategorySetItems(this.currentCategory, newFirst);
                    }
                    else
                    {
                        Item* previous = MenuNative.CategoryGetItems(this.currentCategory);
                        for (int i = 0; i < (selectedItemIndex - 2); i++)
                        {
                            if (previous != null)
                            {
                                previous = MenuNative.ItemGetNext(previous);
                            }
                        }
                        Item* first = MenuNative.ItemGetNext(previous);
                        Item* second = MenuNative.ItemGetNext(first);
                        MenuNative.ItemSetNext(previous, second);
                        MenuNative.ItemSetNext(first, MenuNative.ItemGetNext(second));
                        MenuNative.ItemSetNext(second, first);
                    }
                    this.loadItem(this.currentCategory);
                }
            }
        }

        public unsafe void moveDownItem()
        {
            if (this.Category != null)
            {
                int selectedItemIndex = -1;
                selectedItemIndex = this.findSelectedItemIndex(selectedItemIndex);
                if ((selectedItemIndex != -1) && (selectedItemIndex != (this.lstItem.Items.Count - 1)))
                {
                    if (selectedItemIndex == 0)
                    {
                        Item* oldFirst = MenuNative.CategoryGetItems(this.currentCategory);
                        Item* newFirst = MenuNative.CategoryGetItems(this.currentCategory);
                        newFirst = MenuNative.ItemGetNext(newFirst);
                        MenuNative.ItemSetNext(oldFirst, MenuNative.ItemGetNext(newFirst));
                        MenuNative.ItemSetNext(newFirst, oldFirst);
                        MenuNative.CategorySetItems(this.currentCategory, newFirst);
                    }
                    else
                    {
                        Item* previous = MenuNative.CategoryGetItems(this.currentCategory);
                        int i = 0;
                        while (i < (selectedItemIndex - 1))
                        {
                            if (previous != null)
                            {
                                previous = MenuNative.ItemGetNext(previous);
                            }
                            i++;
                        }
                        Item* first = MenuNative.ItemGetNext(previous);
                        Item* second = MenuNative.ItemGetNext(first);
                        MenuNative.ItemSetNext(first, MenuNative.ItemGetNext(second));
                        MenuNative.ItemSetNext(second, first);
                        MenuNative.ItemSetNext(previous, second);
                    }
                    this.loadItem(this.currentCategory);
                }
            }
        }

        public unsafe void AddCategory()
        {
            ModifyCategoryForm form = new ModifyCategoryForm();
            form.ShowDialog();
            Cat* category = form.Category;
            // With an empty menu, the new category becomes the head. Otherwise it is appended
            // after the existing chain.
            if (this.Category == null)
            {
                this.Category = category;
            }
            else
            {
                MenuNative.CategoryAppend(this.Category, category);
            }
            form.Close();
            this.loadCategory();
        }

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
                        // Read the successor before detaching, because the next call cuts the link
                        // that leads to the rest of the chain.
                        this.Category = MenuNative.CategoryGetNext(this.Category);
                        // Detaching first means the removed node no longer points into the live
                        // chain when CategoryDelete receives it.
                        MenuNative.CategorySetNext(removed, null);
                        if (removed != null)
                        {
                            MenuNative.CategoryDelete(removed);
                        }
                    }
                    else
                    {
                        Cat* previous = this.Category;
                        int i = 0;
                        while (i < (selectedCategoryIndex - 1))
                        {
                            if (previous != null)
                            {
                                previous = MenuNative.CategoryGetNext(previous);
                            }
                            i++;
                        }
                        Cat* removed = MenuNative.CategoryGetNext(previous);
                        // Bridges over the removed node before its own link is cleared. Reversing
                        // these two lines would lose the tail.
                        MenuNative.CategorySetNext(previous, MenuNative.CategoryGetNext(removed));
                        MenuNative.CategorySetNext(removed, null);
                        if (removed != null)
                        {
                            MenuNative.CategoryDelete(removed);
                        }
                    }
                    this.loadCategory();
                    // The deleted node may have been the current category, so the current category
                    // falls back to the head and the item pane is rebuilt from it.
                    this.currentCategory = this.Category;
                    this.loadItem(this.currentCategory);
                }
            }
        }

        public unsafe void ModifyCategory()
        {
            if (this.Category != null)
            {
                ModifyCategoryForm form = new ModifyCategoryForm();
                form.Category = this.currentCategory;
                form.ShowDialog();
                // The dialog's Category is stored back as the current node before the list is
                // reloaded.
                this.currentCategory = form.Category;
                form.Close();
                this.loadCategory();
            }
        }

        public unsafe void AddItem()
        {
            if (this.Category != null)
            {
                ModifyItemForm form = new ModifyItemForm();
                form.ShowDialog();
                Item* items = form.Items;
                // The first item of an empty category becomes its item head. Later items are
                // appended at the end.
                if (MenuNative.CategoryGetItems(this.currentCategory) == null)
                {
                    MenuNative.CategorySetItems(this.currentCategory, items);
                }
                else
                {
                    MenuNative.ItemAppend(MenuNative.CategoryGetItems(this.currentCategory), items);
                }
                form.Close();
                this.loadItem(this.currentCategory);
            }
        }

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
                        Item* newFirst = MenuNative.CategoryGetItems(this.currentCategory);
                        Item* removed = MenuNative.CategoryGetItems(this.currentCategory);
                        // The successor is taken before ItemSetNext clears the removed node's
                        // link. It becomes the new head of the category's item chain.
                        newFirst = MenuNative.ItemGetNext(newFirst);
                        MenuNative.ItemSetNext(removed, null);
                        if (removed != null)
                        {
                            MenuNative.ItemDelete(removed);
                        }
                        MenuNative.CategorySetItems(this.currentCategory, newFirst);
                    }
                    else
                    {
                        Item* previous = MenuNative.CategoryGetItems(this.currentCategory);
                        int i = 0;
                        while (i < (selectedItemIndex - 1))
                        {
                            if (previous != null)
                            {
                                previous = MenuNative.ItemGetNext(previous);
                            }
                            i++;
                        }
                        Item* removed = MenuNative.ItemGetNext(previous);
                        // Reads removed's successor before that link is cleared on the next line.
                        MenuNative.ItemSetNext(previous, MenuNative.ItemGetNext(removed));
                        MenuNative.ItemSetNext(removed, null);
                        if (removed != null)
                        {
                            MenuNative.ItemDelete(removed);
                        }
                    }
                    this.loadItem(this.currentCategory);
                }
            }
        }

        public unsafe void ModifyItem()
        {
            if (this.Category != null)
            {
                // Refreshes currentItem from the current row selection. No dialog opens when no
                // item row is selected.
                this.itemSelected();
                if (this.currentItem != null)
                {
                    ModifyItemForm form = new ModifyItemForm();
                    form.Items = this.currentItem;
                    form.ShowDialog();
                    this.currentItem = form.Items;
                    form.Close();
                    this.loadItem(this.currentCategory);
                }
            }
        }

        private unsafe void ModifyMenuForm_Load(object sender, EventArgs e)
        {
            // Both chains start empty before the files are read. Categories are read before items.
            this.Category = null;
            this.currentItem = null;
            this.getCatFile();
            this.getItemFile();
            // The first category starts as current, so the item pane shows its items on open.
            this.currentCategory = this.Category;
            this.loadCategory();
            this.loadItem(this.Category);
        }

        private void lstCategory_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.categorySelected();
        }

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

        private void btnOK_Click(object sender, EventArgs e)
        {
            // Save runs before Close. Cancel closes without calling Save.
            this.Save();
            this.Close();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        protected override void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // Without disposing, only the base class is disposed and the component container is
            // left alone.
            if (!disposing)
            {
                base.Dispose(false);
            }
            else
            {
                // The finally block makes base.Dispose run even if disposing the components
                // throws.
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
