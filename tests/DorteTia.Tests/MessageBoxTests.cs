/*
 * Tests for NewMessageBox that open the real dialog on the test thread and drive it like a user
 * would. Beantworte starts a 50 ms WinForms timer before calling the show delegate. The modal
 * dialog's message loop lets the timer tick, so the answer callback can read controls and click a
 * button while the dialog is open. The constructor puts a fresh Benutzerdaten into the static
 * NewMessageBox.Benutzer, and Dispose clears it. The remembered choices one test saves therefore
 * do not reach the next test.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using CommonLib.Generics;
using CommonLib.Shared;
using DorteTia.Benutzer;
using Xunit;

namespace DorteTia.Tests
{
    public class MessageBoxTests : IDisposable
    {
        public MessageBoxTests()
        {
            NewMessageBox.Benutzer = new Benutzerdaten();
        }

        public void Dispose()
        {
            NewMessageBox.Benutzer = null;
        }

        /// <summary>
        /// Runs show on this thread; while its dialog is open, answer gets the dialog once. The
        /// dialog is null when show returned without one.
        /// </summary>
        internal static DialogResult Beantworte(Func<DialogResult> show, Action<Form> answer, out Form dialog)
        {
            Form found = null;
            Exception fehler = null;
            // Ticks only arrive while a message loop runs, which here is the loop of the dialog
            // that show opens.
            var timer = new Timer { Interval = 50 };
            timer.Tick += (sender, e) =>
            {
                // Takes the first visible open form. Until the dialog appears, the tick does
                // nothing and polls again.
                Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Visible);
                if (form != null)
                {
                    // Stopping before answer runs means a later tick cannot hand the same dialog
                    // to answer a second time.
                    timer.Stop();
                    found = form;
                    try
                    {
                        answer(form);
                    }
                    catch (Exception ex)
                    {
                        // The exception is kept and the form is closed so that the modal call
                        // returns. The exception is then thrown again on the calling side after
                        // show is done.
                        fehler = ex;
                        form.Close();
                    }
                }
            };
            timer.Start();
            DialogResult result = show();
            // If show never opened a dialog, no tick found a form, so found stays null and the
            // caller gets a null dialog.
            timer.Dispose();
            dialog = found;
            if (fehler != null)
                throw fehler;
            return result;
        }

        internal static T Control<T>(Form form, string name) where T : Control
        {
            // The search goes through nested controls. Single throws when there is no control with
            // that name or when there is more than one.
            return (T)form.Controls.Find(name, true).Single();
        }

        private static string[] SichtbareKnoepfe(Form form)
        {
            // Only direct children of the button panel count. Sorting by Left gives screen order,
            // so YesNo yields "Ja", "Nein".
            return form.Controls.Find("panelButtonArea", false).Single().Controls.OfType<Button>()
                .Where(b => b.Visible && b.Enabled).OrderBy(b => b.Left).Select(b => b.Text).ToArray();
        }

        [Fact]
        public void Show_shows_message_icon_and_the_buttons_and_returns_the_one_pressed()
        {
            string[] knoepfe = null;
            string text = null;
            bool mitIcon = false;
            // Starts as true, so the later Assert.False only passes if the callback really read a
            // hidden checkbox.
            bool mitCheckbox = true;
            DialogResult result = Beantworte(
                () => NewMessageBox.Show("Weiter?", "Frage", MessageBoxButtons.YesNo, MessageBoxIcon.Question),
                form =>
                {
                    knoepfe = SichtbareKnoepfe(form);
                    text = Control<Label>(form, "labelMessage").Text;
                    mitIcon = Control<PictureBox>(form, "pbIcon").Image != null;
                    mitCheckbox = Control<CheckBox>(form, "checkBox").Visible;
                    Control<Button>(form, "dbtnNo").PerformClick();
                },
                out Form dialog);

            Assert.Equal(DialogResult.No, result);
            Assert.Equal("Frage", dialog.Text);
            Assert.Equal("Weiter?", text);
            Assert.Equal(new[] { "Ja", "Nein" }, knoepfe);
            Assert.True(mitIcon);
            Assert.False(mitCheckbox);
        }

        [Fact]
        public void A_ticked_choice_is_remembered_and_the_box_is_not_shown_again()
        {
            DialogResult result = Beantworte(
                () => NewMessageBox.Show("Löschen?", "Frage", MessageBoxButtons.YesNo, MessageBoxIcon.Question, "Loeschen"),
                form =>
                {
                    // Ticking the checkbox before clicking asks the box to store the pressed
                    // button under the key "SHOW_AGAIN_" followed by the given name.
                    Control<CheckBox>(form, "checkBox").Checked = true;
                    Control<Button>(form, "dbtnYes").PerformClick();
                },
                out Form dialog);
            Assert.Equal(DialogResult.Yes, result);
            Assert.Equal(DialogResult.Yes, NewMessageBox.Benutzer.GetDaten<DialogResult>("SHOW_AGAIN_Loeschen"));

            // This answer would close any dialog that appeared. A null dialog here therefore
            // proves the stored Yes was returned without showing the box.
            result = Beantworte(
                () => NewMessageBox.Show("Löschen?", "Frage", MessageBoxButtons.YesNo, MessageBoxIcon.Question, "Loeschen"),
                form => form.Close(),
                out dialog);
            Assert.Equal(DialogResult.Yes, result);
            Assert.Null(dialog);
        }

        [Fact]
        public void A_stored_Cancel_shows_the_box_again()
        {
            // A stored Cancel does not suppress the box. Pressing OK with the checkbox unticked
            // leaves the stored value as it was.
            NewMessageBox.Benutzer.SaveDaten("SHOW_AGAIN_Hinweis", DialogResult.Cancel);
            DialogResult result = Beantworte(
                () => NewMessageBox.Show("Hinweis", "Info", MessageBoxButtons.OK, MessageBoxIcon.Asterisk, "Hinweis"),
                form => Control<Button>(form, "dbtnOK").PerformClick(),
                out Form dialog);

            Assert.NotNull(dialog);
            Assert.Equal(DialogResult.OK, result);
            Assert.Equal(DialogResult.Cancel, NewMessageBox.Benutzer.GetDaten<DialogResult>("SHOW_AGAIN_Hinweis"));
        }

        [Fact]
        public void Show_ScreenCenter_shows_the_box_on_top_in_the_middle_of_the_screen()
        {
            DialogResult result = Beantworte(
                () => NewMessageBox.Show_ScreenCenter("Mitte", "Info", MessageBoxButtons.OKCancel, MessageBoxIcon.Hand),
                form => Control<Button>(form, "dbtnCancel").PerformClick(),
                out Form dialog);

            Assert.Equal(DialogResult.Cancel, result);
            Assert.Equal(FormStartPosition.CenterScreen, dialog.StartPosition);
            Assert.True(dialog.TopMost);
        }

        [Fact]
        public void ShowDemoMessageBox_shows_the_demo_text_with_the_product_title()
        {
            string text = null;
            // This is static state, so the title stays set after the test.
            DiagnosticInfo.ProductTitleByDesign = "Führerschein";
            Beantworte(
                () =>
                {
                    NewMessageBox.ShowDemoMessageBox();
                    // ShowDemoMessageBox returns nothing, so the delegate supplies a placeholder
                    // result that nobody checks.
                    return DialogResult.None;
                },
                form =>
                {
                    text = Control<Label>(form, "labelMessage").Text;
                    Control<Button>(form, "dbtnOK").PerformClick();
                },
                out Form dialog);

            Assert.Equal("Willkommen zur Demo", dialog.Text);
            Assert.StartsWith("Willkommen zum Fragenlernprogramm Führerschein", text);
            // Checks that the product title was filled into the text's placeholder.
            Assert.DoesNotContain("{0}", text);
        }
    }
}
