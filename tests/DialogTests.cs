/*
 * Tests that drive the menu editor through its category and item dialogs. Each test opens an
 * editor on a fresh folder seeded with three categories and some items. Drive queues timer steps
 * that fill in and answer the modal dialog while Click is blocked inside it. The tests then check
 * the list rows and, after the editor's OK, the saved text files.
 */
using System;
using System.IO;
using Xunit;

namespace pos.Tests
{
    public class DialogTests
    {
        [Fact]
        public void AddingACategoryAndAnItemShowsAndSavesThem()
        {
            using (MenuEditor editor = new MenuEditor())
            {
                editor.Open();
                // The timer must be running before Click, because the click opens the dialog
                // modally and returns only once a queued step closes it.
                using (MenuEditor.Drive(MenuEditor.Answer("btnOK", "txtNumber", "4", "txtFirstLanguage", "D", "txtSecondLanguage", "Dé")))
                {
                    editor.Click("btnAddCategory");
                }
                Assert.Equal(new[] { "A/À", "B/Bé", "C/Cé", "D/Dé" }, editor.Rows("lstCategory"));
                // Row 3 is the new category D, selected so that the item is added under it.
                editor.Select("lstCategory", 3);
                // 2.5.ToString() uses the current culture, the same one ModifyItemForm parses
                // with, so the step works where the decimal separator is a comma.
                using (MenuEditor.Drive(MenuEditor.Answer("btnOK", "txtNumber", "41", "txtPrice", 2.5.ToString(), "txtFirstLanguage", "d1", "txtSecondLanguage", "dé1")))
                {
                    editor.Click("btnAddItem");
                }
                Assert.Equal(new[] { "d1/dé1" }, editor.Rows("lstItem"));
                editor.Click("btnOK");
                Assert.EndsWith("4\t0\tD\tDé" + Environment.NewLine, File.ReadAllText("category.txt"));
                // The item line starts with 4, the number of the category it was added under, then
                // its own number 41 and its price.
                Assert.EndsWith("4\t41\t2.5\td1\tdé1" + Environment.NewLine, File.ReadAllText("item.txt"));
            }
        }

        [Fact]
        public void ModifyingChangesTheCurrentCategoryAndTheSelectedItem()
        {
            using (MenuEditor editor = new MenuEditor())
            {
                editor.Open();
                // Only the first-language box is changed. The number box keeps the value Load put
                // there, so OK passes the number check.
                using (MenuEditor.Drive(MenuEditor.Answer("btnOK", "txtFirstLanguage", "A2")))
                {
                    editor.Click("btnModifyCategory");
                }
                // No category row was selected, yet A changed, so the editor opens with the first
                // category current.
                Assert.Equal(new[] { "A2/À", "B/Bé", "C/Cé" }, editor.Rows("lstCategory"));
                editor.Select("lstItem", 1);
                using (MenuEditor.Drive(MenuEditor.Answer("btnOK", "txtSecondLanguage", "àà")))
                {
                    editor.Click("btnModifyItem");
                }
                Assert.Equal(new[] { "a1/à1", "a2/àà", "a3/à3" }, editor.Rows("lstItem"));
                // The dialogs open with the number and price that they keep.
                editor.Click("btnOK");
                Assert.StartsWith("1\t0\tA2\tÀ" + Environment.NewLine, File.ReadAllText("category.txt"));
                // a2 keeps its number 12 and its price 2, which the dialog showed and read back
                // unchanged.
                Assert.Contains("1\t12\t2\ta2\tàà" + Environment.NewLine, File.ReadAllText("item.txt"));
            }
        }

        [Fact]
        public void AWrongNumberOrPriceKeepsTheDialogOpen()
        {
            using (MenuEditor editor = new MenuEditor())
            {
                editor.Open();
                Assert.Equal(new[] { "MessageBoxForm", "ModifyCategoryForm" }, Refused(editor, "btnAddCategory", "txtNumber", "x"));
                // The number 1 is valid here, so the price check is the one that refuses.
                Assert.Equal(new[] { "MessageBoxForm", "ModifyItemForm" }, Refused(editor, "btnAddItem", "txtNumber", "1", "txtPrice", "x"));
                Assert.Equal(new[] { "A/À", "B/Bé", "C/Cé" }, editor.Rows("lstCategory"));
                Assert.Equal(3, editor.Rows("lstItem").Length);
            }
        }

        /// <summary>
        /// Clicks OK in the dialog with the wrong value, closes the message box, then cancels.
        /// Returns the type of the form on top after OK, and of the one left open after it.
        /// </summary>
        private static string[] Refused(MenuEditor editor, string button, params string[] boxesAndTexts)
        {
            string[] seen = new string[2];
            // There are three steps: answer OK with the bad value, record and close the message
            // box, then record and cancel the dialog left open.
            using (MenuEditor.Drive(MenuEditor.Answer("btnOK", boxesAndTexts), () =>
            {
                seen[0] = MenuEditor.Top.GetType().Name;
                MenuEditor.Top.Close();
            }, () =>
            {
                seen[1] = MenuEditor.Top.GetType().Name;
                MenuEditor.Answer("btnCancel")();
            }))
            {
                editor.Click(button);
            }
            return seen;
        }

        [Fact]
        public void CancelAddsAndChangesNothing()
        {
            using (MenuEditor editor = new MenuEditor())
            {
                editor.Open();
                // The boxes are filled, but Cancel stores nothing, since only OK writes the
                // record.
                using (MenuEditor.Drive(MenuEditor.Answer("btnCancel", "txtNumber", "4", "txtFirstLanguage", "D")))
                {
                    editor.Click("btnAddCategory");
                }
                using (MenuEditor.Drive(MenuEditor.Answer("btnCancel", "txtFirstLanguage", "A2")))
                {
                    editor.Click("btnModifyCategory");
                }
                using (MenuEditor.Drive(MenuEditor.Answer("btnCancel", "txtNumber", "14", "txtPrice", "1", "txtFirstLanguage", "a4")))
                {
                    editor.Click("btnAddItem");
                }
                Assert.Equal(new[] { "A/À", "B/Bé", "C/Cé" }, editor.Rows("lstCategory"));
                Assert.Equal(new[] { "a1/à1", "a2/à2", "a3/à3" }, editor.Rows("lstItem"));
            }
        }

        [Fact]
        public void WithNoCurrentCategoryModifyAndAddItemDoNothing()
        {
            using (MenuEditor editor = new MenuEditor())
            {
                editor.Open();
                // Deleting row 0 three times removes A, B and C in turn, so no category is left.
                for (int i = 0; i < 3; i++)
                {
                    editor.Select("lstCategory", 0);
                    editor.Click("btnDeleteCategory");
                }
                using (MenuEditor.Drive(MenuEditor.Answer("btnOK", "txtNumber", "7", "txtFirstLanguage", "G", "txtSecondLanguage", "Gé")))
                {
                    editor.Click("btnAddCategory");
                }
                using (MenuEditor.Drive(MenuEditor.Answer("btnOK", "txtNumber", "8", "txtFirstLanguage", "H")))
                {
                    // If a click opens no dialog it returns at once, and disposing the timer stops
                    // it before its first tick, so the queued answer never runs.
                    editor.Click("btnModifyCategory");
                }
                using (MenuEditor.Drive(MenuEditor.Answer("btnOK", "txtNumber", "71", "txtPrice", "1", "txtFirstLanguage", "g1")))
                {
                    editor.Click("btnAddItem");
                }
                // Adding G does not make it current, so Modify left it as it was and Add Item
                // added nothing.
                Assert.Equal(new[] { "G/Gé" }, editor.Rows("lstCategory"));
                Assert.Empty(editor.Rows("lstItem"));
            }
        }
    }
}
