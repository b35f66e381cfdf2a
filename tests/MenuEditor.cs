using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace pos.Tests
{
    /// <summary>
    /// A menu in a folder of the test's own, made the working directory, and the menu editor
    /// opened on it.
    /// </summary>
    internal sealed class MenuEditor : IDisposable
    {
        internal const string Categories = "1\t0\tA\tÀ\n2\t0\tB\tBé\n3\t1\tC\tCé\n";
        // The last line's category is not in the menu.
        internal const string Items = "1\t11\t1.5\ta1\tà1\n1\t12\t2\ta2\tà2\n1\t13\t3.25\ta3\tà3\n2\t21\t4\tb1\tbé1\n9\t91\t1\tx\tx\n";

        private readonly string oldDirectory = Environment.CurrentDirectory;
        internal ModifyMenuForm Form;

        internal MenuEditor()
        {
            Environment.CurrentDirectory = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;
            File.WriteAllText("category.txt", Categories);
            File.WriteAllText("item.txt", Items);
        }

        internal void Open()
        {
            this.Form = new ModifyMenuForm();
            this.Form.Show();
        }

        internal ListView List(string name)
        {
            return (ListView)this.Form.Controls[name];
        }

        /// <summary>Each row as "first language/second language".</summary>
        internal string[] Rows(string list)
        {
            return this.List(list).Items.Cast<ListViewItem>().Select(row => row.Text + "/" + row.SubItems[1].Text).ToArray();
        }

        internal void Select(string list, int row)
        {
            this.List(list).SelectedItems.Clear();
            this.List(list).Items[row].Selected = true;
        }

        internal void Click(string button)
        {
            ((Button)this.Form.Controls[button]).PerformClick();
        }

        /// <summary>
        /// Runs the steps one a timer tick, so that they run inside the modal loops that the
        /// editor opens.
        /// </summary>
        internal static Timer Drive(params Action[] steps)
        {
            Queue<Action> queue = new Queue<Action>(steps);
            Timer timer = new Timer { Interval = 200 };
            timer.Tick += (sender, e) =>
            {
                if (queue.Count == 0)
                {
                    timer.Stop();
                }
                else
                {
                    queue.Dequeue()();
                }
            };
            timer.Start();
            return timer;
        }

        internal static Form Top
        {
            get { return Application.OpenForms.Cast<Form>().Last(); }
        }

        /// <summary>
        /// A step that fills the top dialog's boxes, by name and text in pairs, then clicks a button.
        /// </summary>
        internal static Action Answer(string button, params string[] boxesAndTexts)
        {
            return () =>
            {
                for (int i = 0; i < boxesAndTexts.Length; i += 2)
                {
                    Top.Controls[boxesAndTexts[i]].Text = boxesAndTexts[i + 1];
                }
                // Clicked from the message queue, so that a message box that the click opens does
                // not hold up the next step.
                Top.BeginInvoke(new MethodInvoker(((Button)Top.Controls[button]).PerformClick));
            };
        }

        public void Dispose()
        {
            if (this.Form != null)
            {
                this.Form.Dispose();
            }
            string folder = Environment.CurrentDirectory;
            Environment.CurrentDirectory = this.oldDirectory;
            Directory.Delete(folder, true);
        }
    }
}
