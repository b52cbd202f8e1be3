using System;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Communication
{
    /// <summary>
    /// One TCP connection that carries text lines. Every line ends with "\n"; a "\r" before it
    /// is dropped when reading.
    /// </summary>
    public class LineConnection
    {
        private TcpClient mClient = null;
        private NetworkStream mStream = null;
        private StringBuilder mData = new StringBuilder();
        private byte[] mBuffer = new byte[1024];

        public bool Connected
        {
            get { return mClient != null && mClient.Client != null && mClient.Connected; }
        }

        public bool Open(string host, int port, int timeout)
        {
            Close();
            try
            {
                mClient = new TcpClient();
                IAsyncResult result = mClient.BeginConnect(host, port, null, null);
                // A host that does not answer is given up after the timeout, not after the long
                // system default.
                if (!result.AsyncWaitHandle.WaitOne(timeout) || !mClient.Connected)
                {
                    Close();
                    return false;
                }
                mClient.EndConnect(result);
                mClient.NoDelay = true;
                mStream = mClient.GetStream();
                mData.Clear();
                return true;
            }
            catch
            {
                Close();
                return false;
            }
        }

        public void Close()
        {
            try
            {
                if (mStream != null) mStream.Close();
                if (mClient != null) mClient.Close();
            }
            catch
            {
            }
            mStream = null;
            mClient = null;
        }

        public bool WriteLine(string line)
        {
            try
            {
                byte[] data = Encoding.UTF8.GetBytes(line + "\n");
                mStream.Write(data, 0, data.Length);
                return true;
            }
            catch
            {
                Close();
                return false;
            }
        }

        /// <summary>
        /// Returns the next line, or null when none came within the timeout (ms) or the other side
        /// closed the connection; Connected tells the two apart.
        /// </summary>
        public string ReadLine(int timeout)
        {
            DateTime end = DateTime.Now.AddMilliseconds(timeout);
            try
            {
                while (true)
                {
                    string data = mData.ToString();
                    int index = data.IndexOf('\n');
                    if (index != -1)
                    {
                        mData.Remove(0, index + 1);
                        return data.Substring(0, index).TrimEnd('\r');
                    }
                    if (mClient == null) return null;
                    int wait = (int)(end - DateTime.Now).TotalMilliseconds;
                    if (wait <= 0) return null;
                    if (!mClient.Client.Poll(Math.Min(wait, 100) * 1000, SelectMode.SelectRead))
                        continue;
                    // Readable with nothing to read means the other side has closed.
                    int count = mStream.Read(mBuffer, 0, mBuffer.Length);
                    if (count <= 0)
                    {
                        Close();
                        return null;
                    }
                    mData.Append(Encoding.UTF8.GetString(mBuffer, 0, count));
                }
            }
            catch
            {
                Close();
                return null;
            }
        }
    }
}

namespace PelviRel
{
    using Communication;

    /// <summary>
    /// Program running on the device, as its "version" reply names it.
    /// </summary>
    public enum ScannerState
    {
        Control,
        Reader,
        Unknown
    }

    /// <summary>
    /// Kind of reader on a passage: one head, or two heads told apart by the card's bit count
    /// (26 bits the first, 34 bits the second).
    /// </summary>
    public enum Device
    {
        Single,
        Double
    }

    /// <summary>
    /// A command or event connection to one scanner: a command line is answered by one line.
    /// </summary>
    public class ScannerSocket
    {
        public enum State
        {
            Disconnected,
            Connecting,
            Connected
        }

        public static int mTimeout = 3000;

        public State mState = State.Disconnected;
        public string mReceived = "";
        private LineConnection mConnection = new LineConnection();

        public bool Connect(string host, int port)
        {
            mState = State.Connecting;
            mState = mConnection.Open(host, port, mTimeout) ? State.Connected : State.Disconnected;
            return mState == State.Connected;
        }

        public void Disconnect()
        {
            mConnection.Close();
            mState = State.Disconnected;
        }

        public bool Send(string data)
        {
            if (mState == State.Connected && mConnection.WriteLine(data))
                return true;
            mState = State.Disconnected;
            return false;
        }

        /// <summary>
        /// Sends one line and keeps the reply line in mReceived. False when nothing came back.
        /// </summary>
        public bool SendAndWaitForData(string data)
        {
            mReceived = "";
            return Send(data) && WaitForData(mTimeout);
        }

        /// <summary>
        /// Waits for one line into mReceived. False on a timeout or a closed connection; a closed
        /// one leaves mState Disconnected.
        /// </summary>
        public bool WaitForData(int timeout)
        {
            string line = mConnection.ReadLine(timeout);
            if (!mConnection.Connected)
                mState = State.Disconnected;
            if (line == null)
                return false;
            mReceived = line;
            return true;
        }
    }

    /// <summary>
    /// One event line from a scanner, e.g. "20210629071727,c:754EB3,b:26,r:2,a:1" (time, card in
    /// hex, bits, reader, 1 when the device let the card through). Door lines carry "d:" (door
    /// state), controller lines "s:" (controller state) and barcode lines "k:" (the code).
    /// </summary>
    public class ScannerEvent
    {
        public enum TypeState
        {
            Card,
            Door,
            Controller,
            Barcode
        }

        /// <summary>
        /// The State column of AccessControlEvents: card directions from 0, door states from 10,
        /// controller states from 20.
        /// </summary>
        public const int mStateCardRead = 4;
        public const int mStateDoor = 10;
        public const int mStateController = 20;
        private static string[] mStatesCard = { "Wejście", "Wyjście", "Wyjście służbowe", "Kontrola produkcji", "Odczyt karty" };
        private static string[] mStatesDoor = { "Drzwi zamknięte", "Drzwi otwarte", "Drzwi otwarte bez autoryzacji", "Drzwi otwarte zbyt długo" };
        private static string[] mStatesController = { "Uruchomienie kontrolera", "Zatrzymanie kontrolera", "Błąd czytnika" };

        public TypeState mType = TypeState.Card;
        public DateTime mDateTime = DateTime.Now;
        public Scanner mScanner = null;
        public ScannerItem mItem = null;
        public int mReader = 0;
        public long mCardNumber = 0;
        public int mBits = 0;
        public Card mCard = null;
        public int mState = mStateCardRead;
        public int mAuthorize = 0;
        public string mBarcode = "";

        public string DateTimeInfo
        {
            get { return Helper.ToDateTimeFull(mDateTime); }
        }

        public string ScannerInfo
        {
            get { return mScanner != null ? mScanner.Description : ""; }
        }

        public string ScannerItemInfo
        {
            get { return mItem != null ? mItem.Description : (mReader != 0 ? "Port " + mReader : ""); }
        }

        /// <summary>
        /// True when the card was read at a passage head set to production control.
        /// </summary>
        public bool OrderControl
        {
            get { return mType == TypeState.Card && mState == 3; }
        }

        public Employee Employee
        {
            get { return mCard != null ? mCard.mEmployee : null; }
        }

        public string GetAction()
        {
            return mStatesCard[mState >= 0 && mState < mStatesCard.Length ? mState : mStateCardRead];
        }

        public string GetActionOrderControl()
        {
            return mStatesCard[3];
        }

        public string GetEmployee()
        {
            if (mCard == null) return "Karta nieznana (" + mCardNumber.ToString("X") + ")";
            if (Employee == null) return "Karta " + mCard.mVirtualNumber + " (wolna)";
            return Employee.FullName;
        }

        public string GetAuthorizeInfo()
        {
            return mAuthorize == 1 ? "" : " - brak uprawnień";
        }

        public string GetState()
        {
            return GetState(mState, mAuthorize, mItem != null ? mItem.mId : 0);
        }

        public string GetBarcode()
        {
            return mBarcode;
        }

        /// <summary>
        /// Text of a stored event or log row.
        /// </summary>
        public static string GetState(int state, int authorize, int scannerItem)
        {
            if (state >= mStateController)
                return state - mStateController < mStatesController.Length ? mStatesController[state - mStateController] : "Kontroler (" + state + ")";
            if (state >= mStateDoor)
                return state - mStateDoor < mStatesDoor.Length ? mStatesDoor[state - mStateDoor] : "Drzwi (" + state + ")";
            string text = state >= 0 && state < mStatesCard.Length ? mStatesCard[state] : mStatesCard[mStateCardRead];
            if (scannerItem == 0) text += " (nieznane przejście)";
            return authorize == 1 ? text : text + " - brak uprawnień";
        }

        /// <summary>
        /// Reads one event line of the scanner; null when the line is not an event.
        /// </summary>
        public static ScannerEvent Parse(Scanner scanner, string data)
        {
            string[] parts = data.Trim().Split(',');
            DateTime time;
            if (parts.Length < 2 || !DateTime.TryParseExact(parts[0], "yyyyMMddHHmmss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out time))
                return null;
            ScannerEvent evt = new ScannerEvent();
            evt.mScanner = scanner;
            evt.mDateTime = time;
            bool known = false;
            for (int i = 1; i < parts.Length; i++)
            {
                int index = parts[i].IndexOf(':');
                if (index <= 0) continue;
                string value = parts[i].Substring(index + 1);
                switch (parts[i].Substring(0, index))
                {
                    case "c":
                        known = long.TryParse(value, System.Globalization.NumberStyles.HexNumber, null, out evt.mCardNumber);
                        evt.mType = TypeState.Card;
                        break;
                    case "b": int.TryParse(value, out evt.mBits); break;
                    case "r": int.TryParse(value, out evt.mReader); break;
                    case "a": int.TryParse(value, out evt.mAuthorize); break;
                    case "d":
                        known = int.TryParse(value, out evt.mState);
                        evt.mState += mStateDoor;
                        evt.mType = TypeState.Door;
                        break;
                    case "s":
                        known = int.TryParse(value, out evt.mState);
                        evt.mState += mStateController;
                        evt.mType = TypeState.Controller;
                        break;
                    case "k":
                        known = true;
                        evt.mBarcode = value;
                        evt.mType = TypeState.Barcode;
                        break;
                }
            }
            if (!known) return null;
            evt.mItem = scanner != null ? scanner.GetItemReader(evt.mReader) : null;
            if (evt.mType == TypeState.Card)
                evt.SetCard();
            return evt;
        }

        /// <summary>
        /// Finds the card (a 26-bit read by its short number) and the direction of the head that
        /// read it: a double reader's second head reads 34 bits.
        /// </summary>
        private void SetCard()
        {
            long number = mBits == 26 ? mCardNumber : Helper.GetNumber32Bits(mCardNumber);
            mCard = Card.Get(number);
            if (mCard == null && mBits == 26)
                foreach (Card card in Card.mList)
                    if (card.mNumberShort == Helper.GetNumber26Bits(mCardNumber))
                    {
                        mCard = card;
                        break;
                    }
            // Stored under the card's own number, which Card.Get finds again.
            mCardNumber = mCard != null ? mCard.mNumber : number;
            mState = mStateCardRead;
            if (mItem == null) return;
            bool second = mItem.mDevice == Device.Double && mBits != 26;
            string mode = mItem.GetModeRCP(second ? mItem.mModeRCP2 : mItem.mModeRCP1);
            if (mode == "")
            {
                // Without a registration mode the access-control direction is shown; a double
                // reader's "Wejście / Wyjście" gives the first head entry and the second exit.
                string[] kd = mItem.GetModeKD(mItem.mModeKD).Split('/');
                mode = kd[second && kd.Length > 1 ? 1 : 0].Trim();
            }
            int state = Array.IndexOf(mStatesCard, mode);
            if (state != -1) mState = state;
        }

        /// <summary>
        /// The line handed to the view server: time, scanner, passage, card, state.
        /// </summary>
        public string ToView()
        {
            return mDateTime.ToString("yyyyMMddHHmmss") + "," + (mScanner != null ? mScanner.mId : 0) + "," + (mItem != null ? mItem.mId : 0) + "," + mCardNumber + "," + mState;
        }
    }
}
