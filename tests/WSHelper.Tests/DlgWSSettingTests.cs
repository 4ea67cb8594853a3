/*
 * Drives the settings dialog through its real controls and checks what reaches UserSetting and its
 * file. Each test snapshots the settings file when the class is created and puts it back in
 * Dispose, so no test leaves its settings for the others.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using WSHelper.Helper;
using Xunit;

namespace WSHelper.Tests
{
    /// <summary>
    /// Drives the settings dialog through its controls; needs a display (Xvfb).
    /// </summary>
    public class DlgWSSettingTests : IDisposable
    {
        /// <summary>
        /// xUnit creates a new instance for every test, so this snapshot is taken before each one;
        /// null means there was no file.
        /// </summary>
        private readonly byte[] savedFile = File.Exists(UserSetting.FileName) ? File.ReadAllBytes(UserSetting.FileName) : null;

        public void Dispose()
        {
            if (savedFile == null)
            {
                File.Delete(UserSetting.FileName);
            }
            else
            {
                File.WriteAllBytes(UserSetting.FileName, savedFile);
            }
            // Reloads so the static fields match the restored file, or the defaults when the file
            // was removed.
            UserSetting.Load();
        }

        private static DialogResult Show(Action<DlgWSSetting> drive)
        {
            using (DlgWSSetting dlg = Program.CreateSettingDialog())
            {
                // ShowDialog blocks until the dialog closes, so the checks run from Shown; drive
                // must close the dialog with OK or Cancel, or ShowDialog never returns.
                dlg.Shown += delegate { drive(dlg); };
                return dlg.ShowDialog();
            }
        }

        private static T Find<T>(Form dlg, string name) where T : Control
        {
            // Searches nested containers because the controls sit inside tab pages; a missing name
            // throws on [0].
            return (T)dlg.Controls.Find(name, true)[0];
        }

        private static List<string> Keys(ListBox lst)
        {
            List<string> keys = new List<string>();
            // Each list item is a field-name/caption pair from Program.Columns.
            foreach (KeyValuePair<string, string> item in lst.Items)
            {
                keys.Add(item.Key);
            }
            return keys;
        }

        [Fact]
        public void ShowsTheSavedSettingsMovesColumnsAndCancelSavesNothing()
        {
            UserSetting.WareKeywords = "苹果,香蕉";
            UserSetting.ShowColumns = "WareName,ReceiverName";
            UserSetting.Sender.Name = "王五";
            // Saves first and keeps the bytes, so the end of the test can show that Cancel left
            // the file untouched.
            UserSetting.Save();
            byte[] file = File.ReadAllBytes(UserSetting.FileName);

            DialogResult result = Show(dlg =>
            {
                ListBox left = Find<ListBox>(dlg, "lstLeft");
                ListBox right = Find<ListBox>(dlg, "lstRight");
                Assert.Equal("苹果,香蕉", Find<TextBox>(dlg, "txtKeywords").Text);
                Assert.Equal("王五", Find<TextBox>(dlg, "txtSender").Text);
                Assert.Equal(new[] { "WareName", "ReceiverName" }, Keys(right));
                // Of the 17 captioned columns, 2 are shown, which leaves 15; ReceiverMobile comes
                // first because ReceiverName has moved right.
                Assert.Equal(15, left.Items.Count);
                Assert.Equal("收件人手机", left.GetItemText(left.Items[0]));

                Find<TabControl>(dlg, "tabControl1").SelectedIndex = 1;
                // Index 14 is the last left item, Remark, and it is appended to the end of the
                // right list.
                left.SetSelected(14, true);
                Find<Button>(dlg, "btnToRight").PerformClick();
                Assert.Equal(new[] { "WareName", "ReceiverName", "Remark" }, Keys(right));
                Assert.Equal(14, left.Items.Count);

                right.SetSelected(0, true);
                Find<Button>(dlg, "btnToLeft").PerformClick();
                Assert.Equal(new[] { "ReceiverName", "Remark" }, Keys(right));

                Find<Button>(dlg, "btnAllToLeft").PerformClick();
                Assert.Empty(right.Items);
                Find<Button>(dlg, "btnAllToRight").PerformClick();
                Assert.Empty(left.Items);
                // All 17 columns are back on the right.
                Assert.Equal(17, right.Items.Count);

                Find<Button>(dlg, "btnCancel").PerformClick();
            });

            Assert.Equal(DialogResult.Cancel, result);
            // After Cancel, both the file bytes and the in-memory ShowColumns must be unchanged.
            Assert.Equal(file, File.ReadAllBytes(UserSetting.FileName));
            Assert.Equal("WareName,ReceiverName", UserSetting.ShowColumns);
        }

        [Fact]
        public void OkSavesKeywordsAndSender()
        {
            DialogResult result = Show(dlg =>
            {
                // The full-width comma typed here is expected back as an ASCII comma after saving.
                Find<TextBox>(dlg, "txtKeywords").Text = "苹果，香蕉";
                Find<TextBox>(dlg, "txtSender").Text = "王五";
                Find<TextBox>(dlg, "txtMobile").Text = "13700002222";
                Find<Button>(dlg, "btnOK").PerformClick();
            });
            // Rereads the file so the assertions check what OK wrote, not only the in-memory
            // fields.
            UserSetting.Load();

            Assert.Equal(DialogResult.OK, result);
            Assert.Equal("苹果,香蕉", UserSetting.WareKeywords);
            Assert.Equal("王五", UserSetting.Sender.Name);
            Assert.Equal("13700002222", UserSetting.Sender.Mobile);
            // An untouched sender field is saved and read back as "", not null.
            Assert.Equal("", UserSetting.Sender.Tel);
        }
    }
}
