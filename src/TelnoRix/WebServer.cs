/*
 * Runs an external program as a hidden child process with its standard input redirected, launching
 * it on a background thread and shutting it down on request. Start builds the process and hands
 * the actual launch to Starter on m_starter, which records success in m_started or raises Log with
 * critical set to true on failure. Stop waits up to a second for that launch to finish, sends a q
 * line over standard input to a running process, kills it if it has not exited after another
 * second, and then releases it.
 */
using System;
using System.Diagnostics;

namespace Telnorix
{
    class WebServer
    {
        public delegate void LogDelegate(String text, bool critical);
        public event LogDelegate Log;

        private System.Diagnostics.Process m_process;
        /// <summary>
        /// m_started is written only by Starter and read by Stop, which joins the starter thread
        /// first so the value is settled.
        /// </summary>
        private bool m_started = false;
        private System.Threading.Thread m_starter;

        public WebServer()
        {

        }

        public void Start(String file, String arguments)
        {
            m_process = new System.Diagnostics.Process();

            m_process.StartInfo.FileName = file;
            m_process.StartInfo.Arguments = arguments;

            m_process.StartInfo.RedirectStandardInput = true;
            m_process.StartInfo.RedirectStandardOutput = false;
            m_process.StartInfo.RedirectStandardError = false;
            m_process.StartInfo.CreateNoWindow = true;

            m_process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            m_process.StartInfo.UseShellExecute = false;

            m_starter = new System.Threading.Thread(new System.Threading.ThreadStart(Starter));
            m_starter.IsBackground = true;
            m_starter.Start();

        }

        private void Starter()
        {
            try
            {
                m_started = m_process.Start();
            } catch (Exception e)
            {
                m_started = false;
                if (Log != null)
                {
                    Log(e.Message, true);
                }
            }
        }

        public void Stop()
        {
          
            if (m_process != null)
            {

                if (m_starter != null && m_starter.IsAlive)
                {
                    try
                    {
                        m_starter.Join(1000);
                    }
                    catch
                    {
                    }
                }

                if (m_started && !m_process.HasExited)
                {
                    m_process.StandardInput.WriteLine("q");
                    if (!m_process.WaitForExit(1000))
                    {
                        m_process.Kill();
                    }
                }
          
                m_process.Close();
            }
        }
    }
}
