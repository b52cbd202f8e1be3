/*
 * Owns one instance of each module control and switches which one is visible in FormMain's module
 * panel. Init creates only the start-up control. InitModules then builds the rest, and Set must
 * follow it so each control is docked, hidden and placed in the panel. Show and Select map a
 * module name to its control and make that control the one shown. Load and Save move each module's
 * persisted DataStreamGroup between a DataStream and static mData fields on the control classes;
 * Save picks its source by whether InitModules has run.
 */
namespace PelviRel
{
    public class Module
    {
        /// <summary>
        /// Set by InitModules; Save uses it to decide whether the live controls or the loaded mData
        /// groups are written.
        /// </summary>
        static bool mInitModules = false;
        /// <summary>
        /// The module currently visible, or null before the first Show.
        /// </summary>
        static ControlModule mShow = null;

        public static ControlInit mInit = null;
        public static ControlSystemSet mSystem = null;
        public static ControlSettingsSet mSettings = null;
        public static ControlScannersSet mScanners = null;
        public static ControlEmployees mEmployees = null;
        public static ControlCards mCards = null;
        public static ControlAccessSet mAccess = null;
        public static ControlEvents mEvents = null;
        public static ControlScannerLogs mScannerLogs = null;
        public static ControlCameraSet mCamera = null;

        public static void Init()
        {
            mInit = new ControlInit();
            // Only the start-up control is placed in the panel here; the others do not exist until
            // InitModules runs.
            SetModule(FormMain.mInstance.panelModule, mInit);
        }

        public static void InitModules()
        {
            mInitModules = true;

            mSystem = new ControlSystemSet();
            mSettings = new ControlSettingsSet();
            mScanners = new ControlScannersSet();
            mEmployees = new ControlEmployees();
            mCards = new ControlCards();
            mAccess = new ControlAccessSet();
            mEvents = new ControlEvents();
            mScannerLogs = new ControlScannerLogs();
            mCamera = new ControlCameraSet();
        }

        /// <summary>
        /// Must run after InitModules; a control that is still null is skipped by SetModule and
        /// never reaches the panel.
        /// </summary>
        public static void Set()
        {
            SetModule(FormMain.mInstance.panelModule, mSystem);
            SetModule(FormMain.mInstance.panelModule, mSettings);
            SetModule(FormMain.mInstance.panelModule, mScanners);
            SetModule(FormMain.mInstance.panelModule, mEmployees);
            SetModule(FormMain.mInstance.panelModule, mCards);
            SetModule(FormMain.mInstance.panelModule, mAccess);
            SetModule(FormMain.mInstance.panelModule, mEvents);
            SetModule(FormMain.mInstance.panelModule, mScannerLogs);
            SetModule(FormMain.mInstance.panelModule, mCamera);
        }

        /// <summary>
        /// Every module fills the panel and starts hidden, so only the one picked by Show becomes
        /// visible.
        /// </summary>
        static void SetModule(System.Windows.Forms.Panel panel, ControlModule module)
        {
            if (module == null) return;
            module.Dock = System.Windows.Forms.DockStyle.Fill;
            module.Visible = false;
            panel.Controls.Add(module);
        }

        /// <summary>
        /// Uses the same name-to-control mapping as Show; an unknown name, or a module not yet
        /// created, yields null.
        /// </summary>
        public static ControlModule Get(string name)
        {
            switch (name)
            {
                case "Init": return mInit;
                case "System": return mSystem;
                case "Settings": return mSettings;
                case "Scanners": return mScanners;
                case "Employees": return mEmployees;
                case "Cards": return mCards;
                case "AccessControl": return mAccess;
                case "Events": return mEvents;
                case "ScannerLogs": return mScannerLogs;
                case "Camera": return mCamera;
            }
            return null;
        }

        public static void Show(string name)
        {
            ControlModule module = null;

            switch (name)
            {
                case "Init":
                    module = mInit;
                    break;
                case "System":
                    module = mSystem;
                    break;
                case "Settings":
                    module = mSettings;
                    break;
                case "Scanners":
                    module = mScanners;
                    break;
                case "Employees":
                    module = mEmployees;
                    break;
                case "Cards":
                    module = mCards;
                    break;
                case "AccessControl":
                    module = mAccess;
                    break;
                case "Events":
                    module = mEvents;
                    break;
                case "ScannerLogs":
                    module = mScannerLogs;
                    break;
                case "Camera":
                    module = mCamera;
                    break;
                // Unknown names leave the current module shown.
                default: return;
            }

            // Showing the module that is already visible does nothing, so it is not hidden and
            // shown again.
            if (mShow == module) return;
            // The previous module is hidden before the new one is shown and focused.
            if (mShow != null) mShow.HideModule();
            mShow = module;
            mShow.ShowModule();
            mShow.Focus();
        }

        public static void Select(string name)
        {
            // Only "System" is handled: its module is shown, and its button is given the standard
            // flat style and marked as selected on the main form. Other names do nothing.
            switch (name)
            {
                case "System":
                    System.Windows.Forms.Button button = FormMain.mInstance.buttonSystem;
                    Show(name);
                    button.FlatStyle = System.Windows.Forms.FlatStyle.Standard;
                    FormMain.mInstance.SelectButton(button);
                    break;
            }
        }

        public static void Hide()
        {
            if (mShow != null) mShow.HideModule();
        }

        public static void Load(DataStreamGroup group)
        {
            // Each item whose name matches a module is cast to DataStreamGroup and kept in that
            // control class's static mData; unmatched names are ignored. "Monitoring" has a slot
            // here even though Show has no such module.
            foreach (DataStreamItem item in group.mItems)
            {
                switch (item.mName)
                {
                    case "Monitoring":
                        ControlMonitoring.mData = (DataStreamGroup)item;
                        break;
                    case "System":
                        ControlSystem.mData = (DataStreamGroup)item;
                        break;
                    case "Scanners":
                        ControlScanners.mData = (DataStreamGroup)item;
                        break;
                    case "Employees":
                        ControlEmployees.mData = (DataStreamGroup)item;
                        break;
                    case "Cards":
                        ControlCards.mData = (DataStreamGroup)item;
                        break;
                    case "AccessControl":
                        ControlAccess.mData = (DataStreamGroup)item;
                        break;
                    case "Events":
                        ControlEvents.mData = (DataStreamGroup)item;
                        break;
                    case "ScannerLogs":
                        ControlScannerLogs.mData = (DataStreamGroup)item;
                        break;
                }
            }
        }

        public static void Save(DataStream stream)
        {
            stream.AddGroup("Modules");
            // When the controls exist, four of them write their current data themselves. Otherwise
            // the groups read by Load are written back unchanged, so saved module data is kept
            // even in a session where the modules were never built.
            if (mInitModules == true)
            {
                mEmployees.SaveData(stream);
                mCards.SaveData(stream);
                mEvents.SaveData(stream);
                mScannerLogs.SaveData(stream);
            }
            else
            {
                if (ControlSystem.mData != null) stream.AddGroup(ControlSystem.mData);
                if (ControlMonitoring.mData != null) stream.AddGroup(ControlMonitoring.mData);
                if (ControlScanners.mData != null) stream.AddGroup(ControlScanners.mData);
                if (ControlEmployees.mData != null) stream.AddGroup(ControlEmployees.mData);
                if (ControlCards.mData != null) stream.AddGroup(ControlCards.mData);
                if (ControlAccess.mData != null) stream.AddGroup(ControlAccess.mData);
                if (ControlEvents.mData != null) stream.AddGroup(ControlEvents.mData);
                if (ControlScannerLogs.mData != null) stream.AddGroup(ControlScannerLogs.mData);
            }
            // Closes the "Modules" group opened above; both branches write inside it.
            stream.EndGroup();
        }
    }
}
