using System;
using System.ServiceProcess;
using System.Windows.Forms;

namespace PelviRel
{
    /// <summary>
    /// The program's Windows service, which runs the communication without the window. Where the
    /// service is not installed (or there is no service manager) it is reported as not running.
    /// </summary>
    public class Service
    {
        public static string mName = "ControlExpert";
        public static bool mWorking = false;

        public static void Init()
        {
            mWorking = GetStatus() == ServiceControllerStatus.Running;
        }

        /// <summary>
        /// The service's status; null when it is not installed or cannot be asked.
        /// </summary>
        public static ServiceControllerStatus? GetStatus()
        {
            try
            {
                using (ServiceController service = new ServiceController(mName))
                    return service.Status;
            }
            catch
            {
                return null;
            }
        }

        public static bool Start()
        {
            try
            {
                using (ServiceController service = new ServiceController(mName))
                {
                    if (service.Status != ServiceControllerStatus.Running)
                    {
                        service.Start();
                        service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(30));
                    }
                }
                mWorking = true;
                return true;
            }
            catch (Exception e)
            {
                mWorking = false;
                MessageBox.Show(FormMain.mInstance, "Nie można uruchomić usługi \"" + mName + "\". Usługa nie jest zainstalowana lub nie odpowiada.\n\n" + e.Message, "Usługa", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        public static void Stop()
        {
            try
            {
                using (ServiceController service = new ServiceController(mName))
                {
                    if (service.Status != ServiceControllerStatus.Stopped)
                    {
                        service.Stop();
                        service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
                    }
                }
            }
            catch (Exception e)
            {
                Log.Error("Usługa: " + e.Message);
            }
            mWorking = false;
        }
    }
}
