/*
 * Tests the menu-editing form by driving it through a MenuEditor helper, which each test creates
 * and disposes in a using block. A test opens the form, picks list rows by index, clicks buttons
 * by control name and reads each list back as "name/name" strings. The tests then check the lists,
 * or the category.txt and item.txt files written on OK. The starting menu has categories A, B and
 * C. A has items a1 to a3, B has b1 and C has none, which is the fixture the expected values
 * assume.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

namespace pos.Tests
{
    public class MenuTests
    {
        [Fact]
        public void StartOpensTheMenuWithTheFirstCategorysItems()
        {
            using (MenuEditor editor = new MenuEditor())
            {
                string[] categories = null;
                string[] items = null;
                // Drive takes a callback that reads the open form's lists into the outer
                // variables, so the asserts below run only after Main has returned. If the
                // callback never ran, both arrays stay null and the asserts fail.
                using (MenuEditor.Drive(() =>
                {
                    // Single fails the test if the start-up path opened no ModifyMenuForm or
                    // opened more than one.
                    editor.Form = Application.OpenForms.OfType<ModifyMenuForm>().Single();
                    categories = editor.Rows("lstCategory");
                    items = editor.Rows("lstItem");
                    editor.Form.Close();
                }))
                {
                    Module1.Main();
                }
                Assert.Equal(new[] { "A/À", "B/Bé", "C/Cé" }, categories);
                Assert.Equal(new[] { "a1/à1", "a2/à2", "a3/à3" }, items);
            }
        }

        [Fact]
        public void SelectingACategoryShowsItsItems()
        {
            using (MenuEditor editor = new MenuEditor())
            {
                editor.Open();
                editor.Select("lstCategory", 1);
                Assert.Equal(new[] { "b1/bé1" }, editor.Rows("lstItem"));
                editor.Select("lstCategory", 2);
                // The third category, C, has no items, so selecting it must clear the item list
                // rather than keep B's row.
                Assert.Empty(editor.Rows("lstItem"));
            }
        }

        [Fact]
        public void MissingFilesOpenAnEmptyMenu()
        {
            using (MenuEditor editor = new MenuEditor())
            {
                // File.Delete does nothing when a file is already absent, so these calls only
                // guarantee both files are missing before the form loads.
                File.Delete("category.txt");
                File.Delete("item.txt");
                editor.Open();
                Assert.Empty(editor.Rows("lstCategory"));
                Assert.Empty(editor.Rows("lstItem"));
            }
        }

        [Fact]
        public void CategoriesMoveUpAndDown()
        {
            using (MenuEditor editor = new MenuEditor())
            {
                editor.Open();
                // Trace: A moves down to give B,A,C; A moves down again to give B,C,A; C moves up
                // to give C,B,A; then A moves up to give C,A,B.
                editor.Select("lstCategory", 0);
                editor.Click("btnMoveDownCat");
                Assert.Equal(new[] { "B/Bé", "A/À", "C/Cé" }, editor.Rows("lstCategory"));
                editor.Select("lstCategory", 1);
                editor.Click("btnMoveDownCat");
                Assert.Equal(new[] { "B/Bé", "C/Cé", "A/À" }, editor.Rows("lstCategory"));
                editor.Select("lstCategory", 1);
                editor.Click("btnMoveUpCat");
                Assert.Equal(new[] { "C/Cé", "B/Bé", "A/À" }, editor.Rows("lstCategory"));
                editor.Select("lstCategory", 2);
                editor.Click("btnMoveUpCat");
                Assert.Equal(new[] { "C/Cé", "A/À", "B/Bé" }, editor.Rows("lstCategory"));
                // Neither end moves past the edge.
                editor.Select("lstCategory", 0);
                // Moving the top row up and the bottom row down must leave the order unchanged.
                editor.Click("btnMoveUpCat");
                editor.Select("lstCategory", 2);
                editor.Click("btnMoveDownCat");
                Assert.Equal(new[] { "C/Cé", "A/À", "B/Bé" }, editor.Rows("lstCategory"));
            }
        }

        [Fact]
        public void ItemsMoveUpAndDown()
        {
            using (MenuEditor editor = new MenuEditor())
            {
                editor.Open();
                editor.Select("lstItem", 0);
                editor.Click("btnMoveDownItem");
                Assert.Equal(new[] { "a2/à2", "a1/à1", "a3/à3" }, editor.Rows("lstItem"));
                editor.Select("lstItem", 1);
                editor.Click("btnMoveDownItem");
                Assert.Equal(new[] { "a2/à2", "a3/à3", "a1/à1" }, editor.Rows("lstItem"));
                editor.Select("lstItem", 1);
                editor.Click("btnMoveUpItem");
                Assert.Equal(new[] { "a3/à3", "a2/à2", "a1/à1" }, editor.Rows("lstItem"));
                editor.Select("lstItem", 2);
                editor.Click("btnMoveUpItem");
                Assert.Equal(new[] { "a3/à3", "a1/à1", "a2/à2" }, editor.Rows("lstItem"));
            }
        }

        [Fact]
        public void DeletingACategoryTakesItsItems()
        {
            using (MenuEditor editor = new MenuEditor())
            {
                editor.Open();
                editor.Select("lstCategory", 1);
                editor.Click("btnDeleteCategory");
                Assert.Equal(new[] { "A/À", "C/Cé" }, editor.Rows("lstCategory"));
                editor.Select("lstCategory", 0);
                editor.Click("btnDeleteCategory");
                Assert.Equal(new[] { "C/Cé" }, editor.Rows("lstCategory"));
                // After B and A are deleted, only C remains, and C has no items.
                Assert.Empty(editor.Rows("lstItem"));
                editor.Click("btnOK");
                Assert.Equal("3\t1\tC\tCé" + Environment.NewLine, File.ReadAllText("category.txt"));
                // Every item belonged to A or B, so saving leaves item.txt empty.
                Assert.Equal("", File.ReadAllText("item.txt"));
            }
        }

        [Fact]
        public void DeletingItems()
        {
            using (MenuEditor editor = new MenuEditor())
            {
                editor.Open();
                editor.Select("lstItem", 1);
                editor.Click("btnDeleteItem");
                Assert.Equal(new[] { "a1/à1", "a3/à3" }, editor.Rows("lstItem"));
                editor.Select("lstItem", 0);
                editor.Click("btnDeleteItem");
                Assert.Equal(new[] { "a3/à3" }, editor.Rows("lstItem"));
            }
        }

        [Fact]
        public void OkSavesTheMenuInItsNewOrder()
        {
            using (MenuEditor editor = new MenuEditor())
            {
                editor.Open();
                // B moves above A, then A, now at row 1, is selected, and a3 moves above a2 to
                // give a1,a3,a2.
                editor.Select("lstCategory", 1);
                editor.Click("btnMoveUpCat");
                editor.Select("lstCategory", 1);
                editor.Select("lstItem", 2);
                editor.Click("btnMoveUpItem");
                editor.Click("btnOK");
                Assert.True(editor.Form.IsDisposed);
                // Category lines are tab-separated and written in the new list order, each line
                // keeping its own first two fields.
                Assert.Equal("2\t0\tB\tBé\n1\t0\tA\tÀ\n3\t1\tC\tCé\n".Replace("\n", Environment.NewLine), File.ReadAllText("category.txt"));
                // Item lines are grouped by category in the new category order, and each line's
                // first field matches its category's first field. Within a category the lines
                // follow the edited item order.
                Assert.Equal("2\t21\t4\tb1\tbé1\n1\t11\t1.5\ta1\tà1\n1\t13\t3.25\ta3\tà3\n1\t12\t2\ta2\tà2\n".Replace("\n", Environment.NewLine), File.ReadAllText("item.txt"));
                // Reopening reads the saved files back, which confirms that the written order
                // loads as shown.
                editor.Open();
                Assert.Equal(new[] { "B/Bé", "A/À", "C/Cé" }, editor.Rows("lstCategory"));
                editor.Select("lstCategory", 1);
                Assert.Equal(new[] { "a1/à1", "a3/à3", "a2/à2" }, editor.Rows("lstItem"));
            }
        }

        [Fact]
        public void CancelWritesNothing()
        {
            using (MenuEditor editor = new MenuEditor())
            {
                editor.Open();
                editor.Select("lstCategory", 0);
                editor.Click("btnDeleteCategory");
                editor.Click("btnCancel");
                Assert.True(editor.Form.IsDisposed);
                // Cancel must leave both files exactly as the fixture wrote them, even after a
                // category was deleted in the form.
                Assert.Equal(MenuEditor.Categories, File.ReadAllText("category.txt"));
                Assert.Equal(MenuEditor.Items, File.ReadAllText("item.txt"));
            }
        }
    }
}
