using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.Net.NetworkInformation;
using System.Threading;

namespace PelviRel
{
    /// <summary>
    /// Card scanner (controller) stored in the Scanners table, and its two TCP connections: the
    /// manager connection for commands (one text line each, answered by "OK [data]" or
    /// "ERROR text") and the event connection, which after "events" carries the device's event
    /// lines, each acknowledged with "OK". mIp is "host" or "host:port".
    /// </summary>
    public class Scanner : SqlBase
    {
        public delegate void ScannerEventHandler(ScannerEvent evt);
        public delegate void ScannerSetEventHandler();
        public delegate void ScannerAddHandler(Scanner scanner);

        /// <summary>
        /// Raised for every event read from any scanner, on that scanner's thread.
        /// </summary>
        public static event ScannerEventHandler OnAddEvent;
        /// <summary>
        /// Raised when a scanner's connection state or event counters change.
        /// </summary>
        public static event ScannerSetEventHandler OnSetEvent;
        /// <summary>
        /// Raised by Start for every active scanner, on the caller's thread.
        /// </summary>
        public static event ScannerAddHandler OnAddScanner;

        public static int mPort = 4001;

        public string mIp = "";
        public ScannerState mType = ScannerState.Unknown;
        public string mDescription = "";
        public bool mActive = true;
        public List<ScannerItem> mItems = new List<ScannerItem>();

        public ScannerSocket mManager = new ScannerSocket();
        public ScannerSocket mEvents = new ScannerSocket();
        public int mEventsCount = 0;
        public string mEventsDateTime = "";
        public bool mConnectionPing = false;
        private string mVersion = "";
        private string mInfo = "";
        private bool mWorking = false;
        private Thread mThread = null;

        private static string mTable = "Scanners";
        private static string[] mFields = new string[]
        {
            "Ip",
            "Type",
            "Description",
            "Active"
        };
        public static List<Scanner> mList = new List<Scanner>();
        public static long mUpdated = 0;

        /// <summary>
        /// Worker threads of a batch of commands; the callers add and remove them under
        /// mManagerLock, and the scanners that failed in the batch go to mErrors.
        /// </summary>
        public static List<Thread> mThreads = new List<Thread>();
        public static List<Scanner> mErrors = new List<Scanner>();
        public static object mManagerLock = new object();
        private static object mEventLock = new object();

        public enum Base
        {
            Ip,
            Type,
            Description,
            Active
        }

        public Scanner()
        {
            mBase = new string[mFields.Length];
            mData = new string[mFields.Length];
        }

        protected override void SetData(int index)
        {
            switch ((Base)index)
            {
                case Base.Ip: mData[index] = mIp; break;
                case Base.Type: mData[index] = ((int)mType).ToString(); break;
                case Base.Description: mData[index] = mDescription; break;
                case Base.Active: mData[index] = Helper.ToBool(mActive); break;
            }
        }

        public string Description
        {
            get { return mDescription != "" ? mDescription : mIp; }
        }

        public string Version
        {
            get { return mVersion; }
        }

        /// <summary>
        /// The device's own description, read when the event connection opens.
        /// </summary>
        public string Info
        {
            get { return mInfo; }
        }

        private string Host
        {
            get
            {
                int index = mIp.LastIndexOf(':');
                return (index > 0 ? mIp.Substring(0, index) : mIp).Trim();
            }
        }

        private int Port
        {
            get
            {
                int index = mIp.LastIndexOf(':');
                int port;
                return index > 0 && int.TryParse(mIp.Substring(index + 1), out port) ? port : mPort;
            }
        }

        #region Data

        public void Insert()
        {
            Insert(mTable, mFields, SetData());
            mList.Add(this);
            Helper.SetUpdated(ref mUpdated);
        }

        public void Update()
        {
            Update(mTable, mFields, SetData());
            Helper.SetUpdated(ref mUpdated);
        }

        public void Delete()
        {
            foreach (ScannerItem item in mItems) item.Delete();
            Delete(mTable);
            mList.Remove(this);
            Helper.SetUpdated(ref mUpdated);
        }

        public static void Select()
        {
            mList.Clear();
            if (SqlBase.Select(mTable, mFields) == false) return;
            while (SqlBase.Read())
            {
                Scanner s = new Scanner();
                s.mId = SqlBase.GetInt(0);
                s.mIp = SqlBase.GetString(1);
                s.mType = (ScannerState)SqlBase.GetByte(2);
                s.mDescription = SqlBase.GetString(3);
                s.mActive = SqlBase.GetBool(4);
                s.SetBase(s.SetData());
                mList.Add(s);
            }
            SqlBase.CloseSelect();
            Helper.SetUpdated(ref mUpdated);
        }

        public static Scanner Get(int id)
        {
            foreach (Scanner s in mList)
                if (s.mId == id) return s;
            return null;
        }

        public static int GetActives()
        {
            int count = 0;
            foreach (Scanner s in mList)
                if (s.mActive) count++;
            return count;
        }

        public static int GetCount()
        {
            return GetActives();
        }

        public static int GetCount(ScannerState type)
        {
            int count = 0;
            foreach (Scanner s in mList)
                if (s.mActive && s.mType == type) count++;
            return count;
        }

        /// <summary>
        /// Active scanners that hold rights of the card.
        /// </summary>
        public static int GetCount(Card card)
        {
            int count = 0;
            foreach (Scanner s in mList)
                if (s.mActive && AccessControl.IsAssigned(s, card)) count++;
            return count;
        }

        public ScannerItem GetItem(int id)
        {
            foreach (ScannerItem item in mItems)
                if (item.mId == id) return item;
            return null;
        }

        public ScannerItem GetItemReader(int reader)
        {
            foreach (ScannerItem item in mItems)
                if (item.mReader == reader) return item;
            return null;
        }

        /// <summary>
        /// The passages, e.g. "Wejście główne, Brama".
        /// </summary>
        public string GetItems()
        {
            string s = "";
            foreach (ScannerItem item in mItems)
                s += (s != "" ? ", " : "") + item.Description;
            return s;
        }

        public bool IsReader(int reader)
        {
            return GetItemReader(reader) != null;
        }

        /// <summary>
        /// The first of the ports 1..6 that no passage uses; 0 when all are taken.
        /// </summary>
        public int GetReader()
        {
            for (int i = 1; i <= 6; i++)
                if (!IsReader(i)) return i;
            return 0;
        }

        #endregion

        #region Errors of a batch

        public static void InitThreads()
        {
            lock (mManagerLock)
            {
                mThreads.Clear();
                mErrors.Clear();
            }
        }

        public static void SetError(Scanner scanner)
        {
            lock (mManagerLock)
            {
                if (mErrors.IndexOf(scanner) == -1) mErrors.Add(scanner);
            }
        }

        public static bool IsSuccess()
        {
            lock (mManagerLock)
            {
                return mErrors.Count == 0;
            }
        }

        public static bool IsError()
        {
            return !IsSuccess();
        }

        public static string GetErrors()
        {
            string s = "";
            lock (mManagerLock)
            {
                foreach (Scanner scanner in mErrors)
                    s += "\n" + scanner.Description + " (" + scanner.mIp + ")";
            }
            return s != "" ? "\n\nKontrolery z błędem:" + s : "";
        }

        #endregion

        #region Commands

        public bool ConnectManager()
        {
            if (mManager.mState == ScannerSocket.State.Connected) return true;
            if (mManager.Connect(Host, Port)) return true;
            Log.Error(this, "Brak połączenia z kontrolerem " + mIp);
            return false;
        }

        public void DisconnectManager()
        {
            mManager.Disconnect();
        }

        public bool SendCommand(string command)
        {
            return Command(mManager, command);
        }

        /// <summary>
        /// Sends one command on a connection of its own.
        /// </summary>
        public bool SendOneCommand(string command)
        {
            ScannerSocket socket = new ScannerSocket();
            if (!socket.Connect(Host, Port))
            {
                Log.Error(this, "Brak połączenia z kontrolerem " + mIp);
                return false;
            }
            bool result = Command(socket, command);
            socket.Disconnect();
            return result;
        }

        private bool Command(ScannerSocket socket, string command)
        {
            if (Log.mDebug) Log.Debug(this, "> " + command);
            if (!socket.SendAndWaitForData(command))
            {
                Log.Error(this, "Brak odpowiedzi: " + command);
                return false;
            }
            if (Log.mDebug) Log.Debug(this, "< " + socket.mReceived);
            if (socket.mReceived == "OK" || socket.mReceived.StartsWith("OK ")) return true;
            Log.Error(this, command + " - " + socket.mReceived);
            return false;
        }

        /// <summary>
        /// Text after "OK " of the last reply on the connection.
        /// </summary>
        private static string GetReply(ScannerSocket socket)
        {
            return socket.mReceived.Length > 3 ? socket.mReceived.Substring(3) : "";
        }

        /// <summary>
        /// Names and zones go to the device escaped, so one never splits a command.
        /// </summary>
        private static string Name(string value)
        {
            return Uri.EscapeDataString(value ?? "");
        }

        /// <summary>
        /// Asks the device its program and version ("OK Control 1.4"); true when it answers.
        /// </summary>
        public bool TestConnection()
        {
            ScannerSocket socket = new ScannerSocket();
            if (!socket.Connect(Host, Port)) return false;
            bool result = Command(socket, "version");
            if (result)
            {
                string[] reply = GetReply(socket).Split(new char[] { ' ' }, 2);
                ScannerState type;
                mType = Enum.TryParse(reply[0], out type) ? type : ScannerState.Unknown;
                mVersion = reply.Length > 1 ? reply[1] : "";
            }
            socket.Disconnect();
            return result;
        }

        public bool Ping()
        {
            try
            {
                using (System.Net.NetworkInformation.Ping ping = new System.Net.NetworkInformation.Ping())
                    return ping.Send(Host, 1000).Status == IPStatus.Success;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Right of a card on one reader: "0" none, "1" always, otherwise a card time zone name.
        /// </summary>
        public bool SetCard(long number, int reader, string value, string code)
        {
            return SendCommand("setcard " + number.ToString("X") + " r:" + reader + " a:" + Name(value) + " c:" + Name(code));
        }

        /// <summary>
        /// Zone of a reader for a day (1 Sunday .. 7 Saturday).
        /// </summary>
        public bool SetTimeZone(int reader, int day, string zone)
        {
            return SendCommand("settz " + reader + " " + day + " " + Name(zone));
        }

        public bool SetTimeZoneCard(string name, int day, string zone)
        {
            return SendCommand("settzc " + Name(name) + " " + day + " " + Name(zone));
        }

        public bool RemoveTimeZoneCard(string name)
        {
            return SendCommand("removetzc " + Name(name));
        }

        /// <summary>
        /// While on, cards read at the passage are kept by the device for "readcards" instead of
        /// being checked.
        /// </summary>
        public bool ReadCardsOn(ScannerItem item)
        {
            return SendCommand("readcards on " + item.mReader);
        }

        public bool ReadCardsOff()
        {
            return SendCommand("readcards off");
        }

        /// <summary>
        /// Sends a program update file to the device.
        /// </summary>
        public bool Update(string filename)
        {
            byte[] data;
            try
            {
                data = File.ReadAllBytes(filename);
            }
            catch (Exception e)
            {
                Log.Error(this, e.Message);
                return false;
            }
            if (!ConnectManager()) return false;
            bool result = SendCommand("update " + Name(Path.GetFileName(filename)) + " " + Convert.ToBase64String(data));
            DisconnectManager();
            return result;
        }

        #endregion

        #region Events

        /// <summary>
        /// Opens the event connection of every active scanner, each on its own thread.
        /// </summary>
        public static void Start()
        {
            foreach (Scanner scanner in mList)
            {
                // A thread still ending after Stop keeps its scanner out until it has ended.
                if (!scanner.mActive || scanner.mThread != null && scanner.mThread.IsAlive) continue;
                if (OnAddScanner != null) OnAddScanner(scanner);
                scanner.mWorking = true;
                scanner.mEventsCount = 0;
                scanner.mEventsDateTime = "";
                scanner.mConnectionPing = false;
                scanner.mThread = new Thread(scanner.Working);
                scanner.mThread.IsBackground = true;
                scanner.mThread.Start();
            }
        }

        /// <summary>
        /// Asks every event thread to end; StillWorking tells when they have.
        /// </summary>
        public static void Stop()
        {
            foreach (Scanner scanner in mList)
                scanner.mWorking = false;
        }

        public static bool StillWorking()
        {
            foreach (Scanner scanner in mList)
                if (scanner.mThread != null && scanner.mThread.IsAlive) return true;
            return false;
        }

        private static void SetEvent()
        {
            ScannerSetEventHandler handler = OnSetEvent;
            if (handler != null) handler();
        }

        /// <summary>
        /// Keeps the event connection open: reconnects every 5 s while the device is away, and
        /// pings it then so the screen can tell a dead host from a stopped program.
        /// </summary>
        private void Working()
        {
            while (mWorking)
            {
                if (mEvents.Connect(Host, Port) && Command(mEvents, "info"))
                {
                    mInfo = GetReply(mEvents);
                    if (Command(mEvents, "events"))
                    {
                        mConnectionPing = true;
                        SetEvent();
                        while (mWorking && mEvents.mState == ScannerSocket.State.Connected)
                            if (mEvents.WaitForData(500))
                                mEvents.Send(AddEvent(mEvents.mReceived) ? "OK" : "ERROR");
                    }
                }
                mEvents.Disconnect();
                if (!mWorking) break;
                mConnectionPing = Ping();
                SetEvent();
                for (int i = 0; i < 50 && mWorking; i++)
                    Thread.Sleep(100);
            }
            mEvents.Disconnect();
            mWorking = false;
            SetEvent();
        }

        /// <summary>
        /// Takes one event line of this scanner: stores it (with the passage camera's photo),
        /// counts it and hands it on to the screens and the doors. False when the line is not an
        /// event.
        /// </summary>
        public bool AddEvent(string data)
        {
            ScannerEvent evt = ScannerEvent.Parse(this, data);
            if (evt == null)
            {
                Log.Error(this, "Nieznane zdarzenie: " + data);
                return false;
            }
            if (Log.mDebug) Log.Debug(this, data);
            lock (mEventLock)
            {
                try
                {
                    Save(evt);
                }
                catch (Exception e)
                {
                    Log.Error(this, "Zapis zdarzenia: " + e.Message);
                }
                mEventsCount++;
                mEventsDateTime = evt.DateTimeInfo;
            }
            // The camera of the passage photographs the registration.
            if (evt.mType == ScannerEvent.TypeState.Card && evt.mItem != null && evt.mItem.mCamera != null)
                try
                {
                    evt.mItem.mCamera.GetPhoto(evt.mDateTime, evt.mCardNumber, evt.Employee != null ? evt.Employee.mId : 0, mId, evt.mItem.mId);
                }
                catch (Exception e)
                {
                    Log.Error(this, "Zdjęcie: " + e.Message);
                }
            Door.AddEvent(evt);
            ScannerEventHandler handler = OnAddEvent;
            if (handler != null) handler(evt);
            SetEvent();
            return true;
        }

        /// <summary>
        /// A card event goes to AccessControlEvents (Type 0), and also to the RCP registrations
        /// (Events) when its head registers entry, exit or business exit - only for a card let
        /// through when "Rejestracje RCP tylko z kart uprawnionych" is set. Door and controller
        /// events go to AccessControlEvents as logs (Type 1 and 2).
        /// </summary>
        private void Save(ScannerEvent evt)
        {
            if (evt.mType == ScannerEvent.TypeState.Barcode) return;
            int employee = evt.Employee != null ? evt.Employee.mId : 0;
            int item = evt.mItem != null ? evt.mItem.mId : 0;
            SqlBase.InsertEvent("insert into AccessControlEvents (DateTime, Type, CardNumber, Employee, Scanner, ScannerItem, State, Authorize) " +
                "values (@DateTime, @Type, @CardNumber, @Employee, @Scanner, @ScannerItem, @State, @Authorize)",
                new SqlParameter[]
                {
                    new SqlParameter("@DateTime", evt.mDateTime),
                    new SqlParameter("@Type", (byte)evt.mType),
                    new SqlParameter("@CardNumber", evt.mCardNumber),
                    new SqlParameter("@Employee", employee),
                    new SqlParameter("@Scanner", mId),
                    new SqlParameter("@ScannerItem", item),
                    new SqlParameter("@State", (short)evt.mState),
                    new SqlParameter("@Authorize", (short)evt.mAuthorize)
                });
            if (evt.mType != ScannerEvent.TypeState.Card) return;
            if (evt.mCard != null)
            {
                evt.mCard.mUseAccessControlCount++;
                evt.mCard.mLastDateTime = evt.mDateTime;
                evt.mCard.mLastScanner = this;
                evt.mCard.mLastScannerItem = evt.mItem;
            }
            if (evt.mState > 2 || Settings.mEventsAuthorizationCard && evt.mAuthorize != 1) return;
            SqlBase.InsertEvent("insert into Events (DateTime, CardNumber, Type, Employee, Scanner, CorDateTime, CorType, CorUser, Status) " +
                "values (@DateTime, @CardNumber, @Type, @Employee, @Scanner, 0, 0, 0, 0)",
                new SqlParameter[]
                {
                    new SqlParameter("@DateTime", evt.mDateTime),
                    new SqlParameter("@CardNumber", evt.mCardNumber),
                    new SqlParameter("@Type", (byte)evt.mState),
                    new SqlParameter("@Employee", employee),
                    new SqlParameter("@Scanner", mId)
                });
            if (evt.mCard != null)
            {
                evt.mCard.mUseCount++;
                evt.mCard.mLastEvent = evt.mState;
            }
        }

        #endregion
    }
}
