/*
 * xUnit tests that drive MainForm through its internal controls, and Telnorix.WebServer directly,
 * against a real php executable on loopback ports. They change Settings.Default and the process's
 * current directory. The server test checks the link, a real page response and that the port
 * closes after Stop. The settings test closes one window and checks that the next one opens with
 * the same values.
 */
using System;
using System.Drawing;
using System.IO;
using LorviLor.Properties;
using Xunit;

namespace LorviLor.Tests
{
    // Both tests use Settings.Default, so they stay in one class and run one after the other.
    public class MainFormTests
    {
        [Fact]
        public void StartServesTheStartFolderAndStopClosesThePort()
        {
            // A fresh folder becomes the current directory, so the served folder holds only this
            // script.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            // The script doubles the query value n, so ?n=21 returns 42.
            File.WriteAllText(Path.Combine(folder, "index.php"), "<?php echo $_GET['n'] * 2;");
            // Binding to port 0 makes the system pick a free port; stopping the listener frees it
            // for PHP.
            System.Net.Sockets.TcpListener listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            int port = ((System.Net.IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Settings.Default.PHPPath = "php";
            Settings.Default.PHPHTTP_HOST = "127.0.0.1";
            Settings.Default.WebPort = (ushort)port;
            Settings.Default.WebDefaultPage = "index.php";
            Environment.CurrentDirectory = folder;

            using (MainForm form = new MainForm())
            {
                // Show creates the window handle, which the BeginInvoke in ServerLog needs.
                form.Show();
                form.m_startStop.PerformClick();
                Assert.Equal("http://127.0.0.1:" + port + "/index.php", form.m_link.Text);
                // Fetch retries, since PHP may not be listening yet right after Start.
                Assert.Equal("42", Fetch(form.m_link.Text + "?n=21"));

                form.m_startStop.PerformClick();
                // After Stop nothing listens on the port, so the connection is refused.
                Assert.Throws<System.Net.Sockets.SocketException>(() => new System.Net.Sockets.TcpClient("127.0.0.1", port));
            }
        }

        [Fact]
        public void AServerThatEndsOrCannotStartStillStops()
        {
            System.Net.Sockets.TcpListener listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
            listener.Start();
            Telnorix.WebServer server = new Telnorix.WebServer();
            string reported = null;
            server.Log += delegate (string text, bool critical) { reported = text; };

            // PHP ends at once when the port is taken.
            server.Start("php", "-S 127.0.0.1:" + ((System.Net.IPEndPoint)listener.LocalEndpoint).Port);
            // The wait gives PHP time to exit on its own; the test expects no report for that, and
            // expects Stop to work afterwards.
            System.Threading.Thread.Sleep(1000);
            server.Stop();
            listener.Stop();
            Assert.Null(reported);

            // A random path that does not exist cannot be started, which must produce a report.
            server.Start(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName()), "");
            server.Stop();
            Assert.NotNull(reported);
        }

        /// <summary>
        /// Tries 0 to 49 catch a WebException and wait 100 ms each, about 5 seconds in all; when
        /// tries reaches 50 the filter is false and the 51st failure is thrown.
        /// </summary>
        private static string Fetch(string url)
        {
            for (int tries = 0; ; tries++)
            {
                try
                {
                    using (System.Net.WebClient client = new System.Net.WebClient())
                    {
                        return client.DownloadString(url);
                    }
                }
                catch (System.Net.WebException) when (tries < 50)
                {
                    System.Threading.Thread.Sleep(100);
                }
            }
        }

        [Fact]
        public void AClosedWindowsSettingsOpenTheNextOne()
        {
            // Reset gives the first window default values, so the asserted values can only come
            // from this test.
            Settings.Default.Reset();
            object nic;
            using (MainForm form = new MainForm())
            {
                form.Show();
                form.Location = new Point(123, 45);
                form.m_nic.SelectedIndex = form.m_nic.Items.Count - 1;
                nic = form.m_nic.SelectedItem;
                form.m_port.Value = 8123;
                form.m_phpPath.Text = "/usr/bin/php";
                form.m_defaultPage.Text = "start.php";
                form.m_host.Text = "localhost";
                form.m_startMinimized.Checked = true;
                // Close runs OnFormClosing, which saves the position and all the fields.
                form.Close();
            }
            // Reload rereads the stored settings, so the second window sees what was saved and not
            // the values left in memory.
            Settings.Default.Reload();

            using (MainForm form = new MainForm())
            {
                form.Show();
                Assert.Equal(new Point(123, 45), form.Location);
                Assert.Equal(nic, form.m_nic.SelectedItem);
                // The details are filled because restoring the saved interface fires NicChanged.
                Assert.Contains(new Telnorix.NetworkInterfaces().getIpFromNameV4((string)nic), form.m_details.Text);
                Assert.Equal(8123, form.m_port.Value);
                Assert.Equal("/usr/bin/php", form.m_phpPath.Text);
                Assert.Equal("start.php", form.m_defaultPage.Text);
                Assert.Equal("localhost", form.m_host.Text);
                Assert.True(form.m_startMinimized.Checked);
            }
        }
    }
}
