/*
 * Copies the bundled SampleProject folder into a new temporary folder and opens a design session
 * on that copy. It then adds two components and runs MainForm until the window closes, after which
 * the session is disposed.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace TorlerelDesigner.Example
{
    internal static class Program
    {
        /// <summary>
        /// Opens SampleApp.Form1, holding a PictureBox and a 2 by 2 TableLayoutPanel, over a fresh
        /// copy of the sample project, so the shipped files never change.
        /// </summary>
        [STAThread]
        private static void Main()
        {
            // The GUID in format N (32 hex digits, no hyphens) makes the folder new on every run,
            // so the copy never meets files already there.
            var projectFolder = Path.Combine(Path.GetTempPath(), "TorlerelSample-" + Guid.NewGuid().ToString("N"));
            CopyFolder(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "SampleProject"), projectFolder);
            Console.WriteLine("Sample project: " + projectFolder);

            Application.EnableVisualStyles();
            DesignSession.ApplyTypeRouting();
            using (var session = new DesignSession(projectFolder))
            {
                session.Create<Torlerel.Controls.PictureBox>("pictureBox1");
                var panel = session.Create<Torlerel.Controls.TableLayoutPanel>("tableLayoutPanel1");
                panel.ColumnCount = 2;
                panel.RowCount = 2;
                Application.Run(new MainForm(session, projectFolder));
            }
        }

        /// <summary>
        /// Copies the files, then recurses into each subfolder, rebuilding the tree under target.
        /// File.Copy is called without overwrite, so it throws if a file already exists at the
        /// target.
        /// </summary>
        private static void CopyFolder(string source, string target)
        {
            Directory.CreateDirectory(target);
            foreach (var file in Directory.GetFiles(source))
                File.Copy(file, Path.Combine(target, Path.GetFileName(file)));
            foreach (var folder in Directory.GetDirectories(source))
                CopyFolder(folder, Path.Combine(target, Path.GetFileName(folder)));
        }
    }
}
