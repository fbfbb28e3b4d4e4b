/*
 * Windows Forms window that keeps a set of saved settings (network interface, port, PHP path,
 * default page, HTTP host, start minimized), runs a PHP built-in web server through
 * Telnorix.WebServer, and shows a link to the served page. The constructor loads every field from
 * Settings.Default. StoreSettings writes the fields back before each start and again on closing.
 * m_running holds whether the server was started, and StartStopClicked flips it both ways. Server
 * reports arrive through ServerLog, which moves them onto the UI thread and uses the same toggle
 * to stop after a critical report.
 */
using System;
using System.Windows.Forms;

namespace LorviLor
{
    class MainForm : Form
    {
        /// <summary>
        /// Supplies the names for the interface list and the details under it, and the IPv4 used as
        /// host when no HTTP host is set.
        /// </summary>
        private Telnorix.NetworkInterfaces m_interfaces = new Telnorix.NetworkInterfaces();
        private Telnorix.WebServer m_server = new Telnorix.WebServer();
        /// <summary>
        /// True from a Start until the next Stop; ServerLog and OnFormClosing check it so the
        /// toggle only ever stops a running server.
        /// </summary>
        private bool m_running = false;

        private TableLayoutPanel m_table = new TableLayoutPanel();
        /// <summary>
        /// The controls are internal so the tests can set them and click them directly.
        /// </summary>
        internal ComboBox m_nic = new ComboBox();
        internal Label m_details = new Label();
        internal NumericUpDown m_port = new NumericUpDown();
        internal TextBox m_phpPath = new TextBox();
        internal TextBox m_defaultPage = new TextBox();
        internal TextBox m_host = new TextBox();
        internal CheckBox m_startMinimized = new CheckBox();
        internal Button m_startStop = new Button();
        internal LinkLabel m_link = new LinkLabel();

        public MainForm()
        {
            Properties.Settings settings = Properties.Settings.Default;

            Text = "LorviLor";
            AutoSize = true;
            StartPosition = FormStartPosition.Manual;
            // Manual placement is required, or the form would ignore this saved Location and use
            // the default position.
            Location = settings.LastPos;
            // BeginInvoke queues Minimize to run after the Shown handlers return, so the window is
            // already on screen when it is minimized.
            if (settings.StartMinimized)
            {
                // Mono minimizes only a window that is already shown.
                Shown += delegate { BeginInvoke(new MethodInvoker(Minimize)); };
            }

            m_nic.DropDownStyle = ComboBoxStyle.DropDownList;
            m_nic.Items.AddRange(m_interfaces.getNames().ToArray());
            m_nic.SelectedIndexChanged += new EventHandler(NicChanged);
            // The handler is attached before the saved interface is selected, so restoring the
            // selection also fills in m_details.
            m_nic.SelectedItem = settings.WebNIC;
            m_details.AutoSize = true;
            m_port.Minimum = 1;
            // The range 1 to 65535 fits ushort, so the cast in StoreSettings cannot overflow.
            m_port.Maximum = ushort.MaxValue;
            m_port.Value = settings.WebPort;
            m_phpPath.Text = settings.PHPPath;
            m_defaultPage.Text = settings.WebDefaultPage;
            m_host.Text = settings.PHPHTTP_HOST;
            m_startMinimized.Checked = settings.StartMinimized;
            m_startStop.Text = "Start";
            m_startStop.Click += new EventHandler(StartStopClicked);
            m_server.Log += new Telnorix.WebServer.LogDelegate(ServerLog);
            m_link.AutoSize = true;
            m_link.LinkClicked += new LinkLabelLinkClickedEventHandler(LinkClicked);

            // AddRow adds a caption and then a control, so the two columns give one row per call,
            // in the order of the calls.
            m_table.ColumnCount = 2;
            m_table.AutoSize = true;
            AddRow("Network interface", m_nic);
            AddRow("", m_details);
            AddRow("Port", m_port);
            AddRow("PHP path", m_phpPath);
            AddRow("Default page", m_defaultPage);
            AddRow("HTTP host", m_host);
            AddRow("Start minimized", m_startMinimized);
            AddRow("", m_startStop);
            AddRow("", m_link);
            Controls.Add(m_table);
        }

        private void Minimize()
        {
            WindowState = FormWindowState.Minimized;
        }

        private void AddRow(string caption, Control control)
        {
            Label label = new Label();
            label.Text = caption;
            label.AutoSize = true;
            control.Width = 250;
            m_table.Controls.Add(label);
            m_table.Controls.Add(control);
        }

        /// <summary>
        /// The index is looked up once from the name and used by every detail getter except the
        /// IPv4, which is looked up by name; a null adapter shows an empty description.
        /// </summary>
        private void NicChanged(object sender, EventArgs e)
        {
            string name = (string)m_nic.SelectedItem;
            int index = m_interfaces.getIndexFromName(name);
            System.Net.NetworkInformation.NetworkInterface adapter = m_interfaces.getAdapter(index);

            m_details.Text = "IPv4: " + m_interfaces.getIpFromNameV4(name)
                + "\nNetmask: " + String.Join(", ", m_interfaces.getNetmaskV4(index))
                + "\nGateways: " + String.Join(", ", m_interfaces.getGatewaysV4(index))
                + "\nDNS servers: " + String.Join(", ", m_interfaces.getDNSServersV4(index))
                + "\nMAC: " + m_interfaces.getMAC(index)
                + "\nMulticast: " + m_interfaces.supportsMulticast(index)
                + "\nAdapter: " + (adapter == null ? "" : adapter.Description);
        }

        // Copies the fields into the settings and saves them.
        private void StoreSettings()
        {
            Properties.Settings settings = Properties.Settings.Default;

            // With nothing selected, the saved interface name is kept rather than cleared.
            if (m_nic.SelectedItem != null)
            {
                settings.WebNIC = (string)m_nic.SelectedItem;
            }
            settings.WebPort = (ushort)m_port.Value;
            settings.PHPPath = m_phpPath.Text;
            settings.WebDefaultPage = m_defaultPage.Text;
            settings.PHPHTTP_HOST = m_host.Text;
            settings.StartMinimized = m_startMinimized.Checked;
            settings.Save();
        }

        private void StartStopClicked(object sender, EventArgs e)
        {
            if (m_running)
            {
                m_server.Stop();
                m_running = false;
                m_startStop.Text = "Start";
                m_link.Text = "";
            }
            else
            {
                // The settings are saved first and then read back, so the server runs with exactly
                // the values on screen.
                StoreSettings();
                Properties.Settings settings = Properties.Settings.Default;
                string host = settings.PHPHTTP_HOST.Length > 0 ? settings.PHPHTTP_HOST : m_interfaces.getIpFromNameV4(settings.WebNIC);

                // PHP serves the folder that the program was started from.
                m_server.Start(settings.PHPPath, "-S " + host + ":" + settings.WebPort);
                m_running = true;
                m_startStop.Text = "Stop";
                m_link.Text = "http://" + host + ":" + settings.WebPort + "/" + settings.WebDefaultPage;
            }
        }

        // The server reports from its starter thread; after a critical report it is not running.
        private void ServerLog(string text, bool critical)
        {
            // BeginInvoke runs on the UI thread. Checking m_running means a critical report only
            // stops a server that is marked running and never starts one.
            BeginInvoke(new MethodInvoker(delegate
            {
                if (critical && m_running)
                {
                    StartStopClicked(this, EventArgs.Empty);
                }
                MessageBox.Show(this, text, Text);
            }));
        }

        private void LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            try
            {
                // Starting a URL opens it with the shell's default handler, normally the browser.
                System.Diagnostics.Process.Start(m_link.Text);
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // Mono's shell execute does not open a URL here; xdg-open does.
                System.Diagnostics.Process.Start("xdg-open", m_link.Text);
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // A running server is stopped through the toggle, so the server and the button state
            // end together.
            if (m_running)
            {
                StartStopClicked(this, e);
            }
            // A minimized window's Location is not where it should reopen, so the last normal
            // position is kept in that case.
            if (WindowState != FormWindowState.Minimized)
            {
                Properties.Settings.Default.LastPos = Location;
            }
            // Saving here also writes the LastPos set just above.
            StoreSettings();
            base.OnFormClosing(e);
        }
    }
}
