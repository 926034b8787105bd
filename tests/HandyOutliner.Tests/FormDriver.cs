using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Windows.Forms;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace HandyOutliner.Tests
{
    /// <summary>
    /// Runs the program's own forms in the test: opens the main window, calls its private
    /// handlers, and answers the modal dialogs they show.
    /// </summary>
    internal static class FormDriver
    {
        static FormDriver()
        {
            // An error in a handler that the message loop runs fails the test, instead of
            // showing the error dialog, which nothing would close.
            Application.ThreadException += (sender, e) => ExceptionDispatchInfo.Capture(e.Exception).Throw();
        }

        public static MainForm OpenMainForm(string xmlOutline = null)
        {
            var form = new MainForm();
            form.Show();
            Application.DoEvents();
            if (xmlOutline != null)
                Call(form, "LoadOutline", TempFile(".xml", xmlOutline));
            return form;
        }

        public static string TempFile(string extension, string text)
        {
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + extension);
            File.WriteAllText(file, text);
            return file;
        }

        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public)
                .Invoke(target, args);
        }

        /// <summary>
        /// Runs show, and while the modal dialog of type T it opens is up, runs answer on it.
        /// </summary>
        public static void Answer<T>(Action show, Action<T> answer) where T : Form
        {
            AnswerWhere(show, f => true, answer);
        }

        private static void AnswerWhere<T>(Action show, Func<T, bool> match, Action<T> answer) where T : Form
        {
            Form[] before = Application.OpenForms.Cast<Form>().ToArray();
            string unexpected = null;
            EventHandler onIdle = null;
            onIdle = delegate
            {
                var dialog = Application.OpenForms.OfType<T>().FirstOrDefault(f => f.Visible && match(f));
                if (dialog == null)
                {
                    // Another modal form, such as an error message, is closed and fails the test,
                    // which would otherwise wait for an answer.
                    Form other = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible && f.Modal && !before.Contains(f));
                    if (other != null)
                    {
                        unexpected = IsMessageBox(other) ? Field<string>(other, "msgbox_text") : other.Text;
                        other.Close();
                    }
                    return;
                }
                Application.Idle -= onIdle;
                answer(dialog);
            };
            Application.Idle += onIdle;
            try
            {
                show();
            }
            finally
            {
                Application.Idle -= onIdle;
            }
            if (unexpected != null)
                throw new InvalidOperationException("Awaited " + typeof(T).Name + ", but got: " + unexpected);
        }

        /// <summary>
        /// Runs show, closes the message box it opens with the given result, and returns the
        /// message it showed.
        /// </summary>
        public static string AnswerMessageBox(Action show, DialogResult result)
        {
            string message = null;
            AnswerWhere<Form>(show, IsMessageBox, box =>
            {
                // Mono's message box form keeps the message in this field.
                message = Field<string>(box, "msgbox_text");
                box.DialogResult = result;
            });
            return message;
        }

        private static bool IsMessageBox(Form form)
        {
            return form.GetType().Name.Contains("MessageBox");
        }

        /// <summary>
        /// Runs show, and answers the file or font dialog it opens: on Mono these are forms of
        /// the type CommonDialog.DialogForm.
        /// </summary>
        public static void AnswerCommonDialog(Action show, Action<Form> answer)
        {
            AnswerWhere<Form>(show, dialog => dialog.GetType().Name == "DialogForm", answer);
        }

        /// <summary>
        /// Runs show, and types fileName into the open or save file dialog it opens, then
        /// accepts it.
        /// </summary>
        public static void AnswerFileDialog(Action show, string fileName)
        {
            AnswerCommonDialog(show, dialog =>
            {
                Label label = dialog.Controls.OfType<Label>().Single(l => l.Text == "File name:");
                dialog.Controls.OfType<ComboBox>().Single(box => box.Top == label.Top).Text = fileName;
                dialog.Controls.OfType<Button>().Single(b => b.Text == "Save" || b.Text == "Open").PerformClick();
            });
        }

        public static T Field<T>(object target, string name)
        {
            return (T)target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(target);
        }

        /// <summary>
        /// Clicks the main window's tool strip button or menu item of that name, after its
        /// enabled state is set as the program does when it is idle.
        /// </summary>
        public static void Click(MainForm form, string item)
        {
            Call(form, "OnApplicationIdle", null, EventArgs.Empty);
            Field<ToolStripItem>(form, item).PerformClick();
        }

        public static TControl Find<TControl>(Control parent, string name) where TControl : Control
        {
            return (TControl)parent.Controls.Find(name, true).Single();
        }

        public static Outline[] Outlines(MainForm form)
        {
            return ((OutlineModel)form.tree.Model).AllOutlines.Cast<Outline>().ToArray();
        }

        public static void Select(MainForm form, Outline outline)
        {
            form.tree.SelectedNode = form.tree.FindNodeByTag(outline);
        }
    }
}
