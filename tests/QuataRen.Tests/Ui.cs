using System.Collections.Concurrent;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace QuataRen.Tests
{
    /// <summary>
    /// Runs the forms on one UI thread, as the program does, and answers their modal boxes: each box
    /// shown is recorded and answered with the next queued button text ("OK" when none is queued),
    /// or handed to a test's own handler.
    /// </summary>
    internal static class Ui
    {
        private static readonly BlockingCollection<Action> Work = new BlockingCollection<Action>();
        public static readonly List<string> Messages = new List<string>();
        public static readonly Queue<string> Answers = new Queue<string>();
        public static Func<Form, bool> Handler;
        private static System.Windows.Forms.Timer timer;

        static Ui()
        {
            var thread = new Thread(() =>
            {
                foreach (var action in Work.GetConsumingEnumerable()) action();
            });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        public static void Run(Action action)
        {
            Exception error = null;
            var done = new ManualResetEventSlim();
            Work.Add(() =>
            {
                try
                {
                    if (timer == null)
                    {
                        timer = new System.Windows.Forms.Timer { Interval = 50 };
                        timer.Tick += (s, e) => AnswerBoxes();
                        timer.Start();
                    }
                    Messages.Clear();
                    Answers.Clear();
                    Handler = null;
                    action();
                }
                catch (Exception e)
                {
                    error = e;
                }
                finally
                {
                    foreach (Form form in Application.OpenForms.Cast<Form>().ToList()) form.Dispose();
                    done.Set();
                }
            });
            if (!done.Wait(TimeSpan.FromMinutes(2))) throw new TimeoutException("the UI did not finish");
            if (error != null) ExceptionDispatchInfo.Capture(error).Throw();
        }

        private static readonly HashSet<Form> Answered = new HashSet<Form>();

        // A timer does not tick while its own handler runs, so each answer is posted to the form and
        // runs in the box's own loop, where a further box can be answered in turn.
        private static void AnswerBoxes()
        {
            // The newest box first: it is the one that waits for an answer.
            foreach (Form form in Application.OpenForms.Cast<Form>().Reverse().ToList())
            {
                if (!form.Visible || !form.Modal || !Answered.Add(form)) continue;
                form.BeginInvoke((Action)(() =>
                {
                    if (Handler != null && Handler(form)) return;
                    if (!form.GetType().Name.StartsWith("TorviRelMessageBox")) return;
                    Messages.Add(form.Text + "|" + string.Join("|", All(form).OfType<Label>().Select(l => l.Text)));
                    string answer = Answers.Count > 0 ? Answers.Dequeue() : "OK";
                    Button button = All(form).OfType<Button>().FirstOrDefault(b => b.Text == answer);
                    if (button != null) button.PerformClick(); else form.Close();
                }));
                return;
            }
        }

        public static IEnumerable<Control> All(Control parent)
        {
            foreach (Control c in parent.Controls)
            {
                yield return c;
                foreach (var inner in All(c)) yield return inner;
            }
        }

        /// <summary>A control of the form by its field name.</summary>
        public static T Get<T>(Form form, string field)
        {
            for (Type type = form.GetType(); ; type = type.BaseType)
            {
                FieldInfo info = type.GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
                if (info != null) return (T)info.GetValue(form);
            }
        }

        /// <summary>Presses a mouse button on a cell of a grid, as a user would.</summary>
        public static void MouseDown(DataGridView grid, int column, int row, MouseButtons button)
        {
            typeof(DataGridView).GetMethod("OnCellMouseDown", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(grid, new object[] { new DataGridViewCellMouseEventArgs(column, row, 5, 5, new MouseEventArgs(button, 1, 5, 5, 0)) });
        }

        /// <summary>Answers a file dialog with the given path; false for any other box.</summary>
        public static bool ChooseFile(Form dialog, string path)
        {
            if (dialog.GetType().Name != "DialogForm") return false;
            All(dialog).OfType<ComboBox>().First(c => c.DropDownStyle == ComboBoxStyle.DropDown).Text = path;
            All(dialog).OfType<Button>().Single(b => b.Text == "Open").PerformClick();
            return true;
        }

        /// <summary>Shows the form and clicks its button, as a user would.</summary>
        public static void Click(Form form, string buttonField)
        {
            if (!form.Visible) form.Show();
            Application.DoEvents();
            Get<Button>(form, buttonField).PerformClick();
            Application.DoEvents();
        }
    }
}
