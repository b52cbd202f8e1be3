// Stand-in for a card scanner (access controller). It listens on 127.0.0.1 and speaks the
// device's line protocol: one command a line, answered by one line "OK [data]" or
// "ERROR text". It keeps what it is sent (cards, their rights and codes, card time zones,
// reader time zones, reader parameters) and answers from that state. After "events" a
// connection carries the device's event lines, e.g. "20210629071727,c:754EB3,b:26,r:2,a:1",
// each to be acknowledged with "OK" (or "ERROR"); unacknowledged events are kept.
//
// Usage: dotnet Scanner.dll <port> [--type Control|Reader] [--version 1.0.0] [--parent <pid>]
// Commands that act as a person at the device (from the console or any connection):
//   event <card hex> <reader> [action] [bits]   a card at a reader (action 1 let through,
//                                               0 refused; left out: decided from the rights)
//   door <reader> <state>                       0 closed, 1 open, 2 forced, 3 held open
//   controller <state>                          0 started, 1 stopped, 2 reader error
//   barcode <reader> <code>
//   card <hex> / cards / timezones              show the state
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace ScannerStandIn
{
    class Card
    {
        public string mCode = "";
        public SortedDictionary<int, string> mRights = new SortedDictionary<int, string>();
    }

    class Device
    {
        string mType = "Control";
        string mVersion = "1.0.0";
        readonly object mLock = new object();
        readonly Dictionary<string, Card> mCards = new Dictionary<string, Card>();
        readonly Dictionary<string, string[]> mTimeZonesCard = new Dictionary<string, string[]>();
        readonly Dictionary<int, string[]> mTimeZones = new Dictionary<int, string[]>();
        readonly Dictionary<int, string> mReaders = new Dictionary<int, string>();
        readonly List<string> mEvents = new List<string>();
        readonly Queue<string> mRead = new Queue<string>();
        int mReadReader = 0;
        string mUpdate = "";

        public Device(string type, string version)
        {
            mType = type;
            mVersion = version;
        }

        static string Unescape(string value)
        {
            return Uri.UnescapeDataString(value);
        }

        static string Key(string hex)
        {
            long number;
            return long.TryParse(hex, System.Globalization.NumberStyles.HexNumber, null, out number) ? number.ToString("X") : null;
        }

        public string Execute(string line)
        {
            string[] p = line.Trim().Split(' ');
            string arg(int i) => i < p.Length ? p[i] : "";
            int day, reader;
            lock (mLock)
            {
                switch (p[0].ToLowerInvariant())
                {
                    case "ping":
                        return "OK";
                    case "version":
                        return "OK " + mType + " " + mVersion;
                    case "info":
                        return "OK " + mType + " v." + mVersion + ", karty: " + mCards.Count + ", strefy kart: " + mTimeZonesCard.Count +
                            (mUpdate != "" ? ", aktualizacja: " + mUpdate : "");
                    case "setcard":
                    {
                        string key = Key(arg(1));
                        if (key == null) return "ERROR card number";
                        Card card;
                        if (!mCards.TryGetValue(key, out card)) mCards[key] = card = new Card();
                        int r = 0;
                        string access = null;
                        foreach (string item in p.Skip(2))
                        {
                            if (item.StartsWith("c:")) card.mCode = Unescape(item.Substring(2));
                            else if (item.StartsWith("r:") && !int.TryParse(item.Substring(2), out r)) return "ERROR reader";
                            else if (item.StartsWith("a:")) access = Unescape(item.Substring(2));
                        }
                        if (access != null)
                        {
                            if (r < 1) return "ERROR reader";
                            if (access != "0" && access != "1" && !mTimeZonesCard.ContainsKey(access)) return "ERROR time zone " + access;
                            card.mRights[r] = access;
                        }
                        return "OK";
                    }
                    case "removecard":
                    {
                        string key = Key(arg(1));
                        if (key == null) return "ERROR card number";
                        mCards.Remove(key);
                        return "OK";
                    }
                    case "remove":
                        foreach (string item in arg(1).Split(','))
                            switch (item)
                            {
                                case "c": mCards.Clear(); break;
                                case "tzc": mTimeZonesCard.Clear(); break;
                                case "tz": mTimeZones.Clear(); break;
                                default: return "ERROR remove " + item;
                            }
                        return "OK";
                    case "settzc":
                    {
                        if (arg(1) == "" || !int.TryParse(arg(2), out day) || day < 1 || day > 7) return "ERROR settzc";
                        string name = Unescape(arg(1));
                        if (!mTimeZonesCard.ContainsKey(name)) mTimeZonesCard[name] = new string[7] { "", "", "", "", "", "", "" };
                        mTimeZonesCard[name][day - 1] = Unescape(arg(3));
                        return "OK";
                    }
                    case "removetzc":
                        mTimeZonesCard.Remove(Unescape(arg(1)));
                        return "OK";
                    case "settz":
                        if (!int.TryParse(arg(1), out reader) || !int.TryParse(arg(2), out day) || day < 1 || day > 7) return "ERROR settz";
                        if (!mTimeZones.ContainsKey(reader)) mTimeZones[reader] = new string[7] { "", "", "", "", "", "", "" };
                        mTimeZones[reader][day - 1] = Unescape(arg(3));
                        return "OK";
                    case "setreader":
                        if (!int.TryParse(arg(1), out reader)) return "ERROR setreader";
                        mReaders[reader] = arg(2);
                        return "OK";
                    case "readcards":
                        if (arg(1) == "on")
                        {
                            if (!int.TryParse(arg(2), out mReadReader)) return "ERROR readcards";
                            mRead.Clear();
                            return "OK";
                        }
                        if (arg(1) == "off")
                        {
                            mReadReader = 0;
                            mRead.Clear();
                            return "OK";
                        }
                        return mRead.Count > 0 ? mRead.Dequeue() : "empty";
                    case "update":
                        try
                        {
                            mUpdate = Unescape(arg(1)) + " (" + Convert.FromBase64String(arg(2)).Length + " B)";
                            return "OK";
                        }
                        catch (FormatException)
                        {
                            return "ERROR update data";
                        }
                    case "reboot":
                        mReadReader = 0;
                        AddEvent("s:0");
                        return "OK";
                    // What a person does at the device.
                    case "event":
                    {
                        string key = Key(arg(1));
                        if (key == null || !int.TryParse(arg(2), out reader)) return "ERROR event <card hex> <reader> [action] [bits]";
                        if (reader == mReadReader)
                        {
                            mRead.Enqueue(key);
                            return "OK read";
                        }
                        string action = arg(3) != "" ? arg(3) : (Allowed(key, reader) ? "1" : "0");
                        string bits = arg(4) != "" ? arg(4) : "34";
                        return "OK " + AddEvent("c:" + key + ",b:" + bits + ",r:" + reader + ",a:" + action);
                    }
                    case "door":
                        if (!int.TryParse(arg(1), out reader) || !int.TryParse(arg(2), out day)) return "ERROR door <reader> <state>";
                        return "OK " + AddEvent("d:" + day + ",r:" + reader);
                    case "controller":
                        if (!int.TryParse(arg(1), out day)) return "ERROR controller <state>";
                        return "OK " + AddEvent("s:" + day);
                    case "barcode":
                        if (!int.TryParse(arg(1), out reader) || arg(2) == "") return "ERROR barcode <reader> <code>";
                        return "OK " + AddEvent("k:" + arg(2) + ",r:" + reader);
                    case "card":
                    {
                        Card card;
                        string key = Key(arg(1));
                        if (key == null || !mCards.TryGetValue(key, out card)) return "ERROR no card";
                        return "OK c:" + card.mCode + string.Concat(card.mRights.Select(r => " r" + r.Key + ":" + r.Value));
                    }
                    case "cards":
                        return "OK " + string.Join(" ", mCards.Keys.OrderBy(k => k));
                    case "timezones":
                        return "OK " + string.Join(" ", mTimeZonesCard.Select(t => t.Key + "=" + string.Join("|", t.Value)));
                    case "pending":
                        return "OK " + mEvents.Count;
                }
            }
            return "ERROR unknown command";
        }

        /// <summary>
        /// Whether the card may pass the reader now: its right on the reader ("1", or a card time
        /// zone holding the present time) and the reader's own zone for today, if it has one.
        /// </summary>
        bool Allowed(string key, int reader)
        {
            Card card;
            string right;
            if (!mCards.TryGetValue(key, out card) || !card.mRights.TryGetValue(reader, out right) || right == "0") return false;
            int day = (int)DateTime.Now.DayOfWeek;
            if (right != "1" && (!mTimeZonesCard.ContainsKey(right) || !InZone(mTimeZonesCard[right][day]))) return false;
            return !mTimeZones.ContainsKey(reader) || mTimeZones[reader][day] == "" || InZone(mTimeZones[reader][day]);
        }

        /// <summary>
        /// Periods "HH:mm-HH:mm", comma separated.
        /// </summary>
        static bool InZone(string zone)
        {
            TimeSpan now = DateTime.Now.TimeOfDay;
            foreach (string period in zone.Split(',', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] times = period.Split('-');
                TimeSpan from, to;
                if (times.Length == 2 && TimeSpan.TryParse(times[0], out from) && TimeSpan.TryParse(times[1], out to) && now >= from && now <= to)
                    return true;
            }
            return false;
        }

        string AddEvent(string data)
        {
            string line = DateTime.Now.ToString("yyyyMMddHHmmss") + "," + data;
            mEvents.Add(line);
            Monitor.PulseAll(mLock);
            return line;
        }

        /// <summary>
        /// The event connection: sends the kept events one by one and drops each once it is
        /// acknowledged.
        /// </summary>
        public void SendEvents(StreamReader reader, StreamWriter writer, Socket socket)
        {
            while (true)
            {
                string line;
                lock (mLock)
                {
                    while (mEvents.Count == 0)
                    {
                        Monitor.Wait(mLock, 1000);
                        if (mEvents.Count == 0 && socket.Poll(0, SelectMode.SelectRead) && socket.Available == 0) return;
                    }
                    line = mEvents[0];
                }
                writer.WriteLine(line);
                string reply = reader.ReadLine();
                if (reply == null) return;
                lock (mLock)
                {
                    if (mEvents.Count > 0 && mEvents[0] == line) mEvents.RemoveAt(0);
                }
            }
        }
    }

    class Program
    {
        static Device mDevice;

        static int Main(string[] args)
        {
            int port = 0, parent = 0;
            string type = "Control", version = "1.0.0";
            for (int i = 0; i < args.Length; i++)
                switch (args[i])
                {
                    case "--type": type = args[++i]; break;
                    case "--version": version = args[++i]; break;
                    case "--parent": parent = int.Parse(args[++i]); break;
                    default: int.TryParse(args[i], out port); break;
                }
            if (port <= 0)
            {
                Console.Error.WriteLine("usage: Scanner <port> [--type Control|Reader] [--version 1.0.0] [--parent <pid>]");
                return 2;
            }
            mDevice = new Device(type, version);
            TcpListener listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Console.WriteLine("Scanner stand-in listening on 127.0.0.1:" + port);
            Console.Out.Flush();

            if (parent != 0)
                new Thread(() =>
                {
                    // Ends with the process that started it.
                    while (true)
                    {
                        Thread.Sleep(1000);
                        try
                        {
                            if (Process.GetProcessById(parent).HasExited) Environment.Exit(0);
                        }
                        catch (ArgumentException)
                        {
                            Environment.Exit(0);
                        }
                    }
                }) { IsBackground = true }.Start();

            new Thread(() =>
            {
                string line;
                while ((line = Console.ReadLine()) != null)
                    if (line.Trim() != "") Console.WriteLine(mDevice.Execute(line));
            }) { IsBackground = true }.Start();

            while (true)
            {
                TcpClient client = listener.AcceptTcpClient();
                new Thread(() => Serve(client)) { IsBackground = true }.Start();
            }
        }

        static void Serve(TcpClient client)
        {
            try
            {
                using (client)
                using (NetworkStream stream = client.GetStream())
                using (StreamReader reader = new StreamReader(stream, new UTF8Encoding(false)))
                using (StreamWriter writer = new StreamWriter(stream, new UTF8Encoding(false)) { AutoFlush = true, NewLine = "\n" })
                {
                    string line;
                    while ((line = reader.ReadLine()) != null)
                    {
                        if (line.Trim() == "") continue;
                        if (line.Trim() == "events")
                        {
                            writer.WriteLine("OK");
                            mDevice.SendEvents(reader, writer, client.Client);
                            return;
                        }
                        writer.WriteLine(mDevice.Execute(line));
                    }
                }
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
        }
    }
}
