/*
 * Runs a TCP server on port 15100 that pushes queued events to every connected client. Start opens
 * the listener and a thread that accepts connections, wrapping each one in a ViewClient with its
 * own thread. AddEvent appends to the shared mEvents list; each client keeps its own node in that
 * list, sends the current event's bytes and moves on only after the peer replies "OK", so each
 * client receives events in list order. Stop closes every client, the listener and the accept
 * thread.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace PelviRel
{
    public class ViewServer
    {
        static private TcpListener mServer = null;
        static private Thread mThread = null;
        /// <summary>
        /// Guards Start and Stop against running twice; the accept loop also ends when it turns
        /// false.
        /// </summary>
        static private bool mWorking = false;
        /// <summary>
        /// Every access is locked, because the accept thread, the client threads and Stop all
        /// change or copy it.
        /// </summary>
        static public List<ViewClient> mClients = new List<ViewClient>();
        /// <summary>
        /// Clients read this list through their own node pointers.
        /// </summary>
        static public ListSmart<ViewEvent> mEvents = new ListSmart<ViewEvent>();
        //----------------------------------------------------------------------------------
        static public void Start()
        {
            if ( mWorking ) return;
            mWorking = true;
            mServer = new TcpListener( IPAddress.Any, 15100 );
            mServer.Start();
            mThread = new Thread( WaitForClient );
            mThread.Start();
        }
        //----------------------------------------------------------------------------------
        static public void Stop()
        {
            if ( !mWorking ) return;

            mWorking = false;

            // The list is copied under its lock, as a client may connect or leave meanwhile.
            ViewClient[] clients;
            lock ( mClients ) clients = mClients.ToArray();
            foreach ( ViewClient item in clients ) item.Stop();
            if ( mServer != null ) mServer.Stop();
            // Stopping the listener makes a blocked AcceptTcpClient throw, which ends the accept
            // loop; the abort ends the thread if it is still running.
            if ( mThread != null ) mThread.Abort();
        }
        //----------------------------------------------------------------------------------
        private static void WaitForClient()
        {
            try
            {
                while ( mWorking )
                {
                    // Blocks until a peer connects; the new ViewClient starts its own thread in
                    // its constructor.
                    TcpClient client = mServer.AcceptTcpClient();
                    lock ( mClients ) mClients.Add( new ViewClient( client ) );
                }
            }
            catch
            {
                // Accepting has failed or the server was stopped: either way it is no longer
                // working, so a later Start starts it again.
                Stop();
            }
        }

        //----------------------------------------------------------------------------------
        public static void AddEvent( string data )
        {
            mEvents.Add( new ViewEvent( data ) );
        }
        //----------------------------------------------------------------------------------
    }

    public class ViewClient
    {
        private TcpClient mClient = null;
        private NetworkStream mStream = null;
        /// <summary>
        /// Replies are read in chunks of up to 1024 bytes and decoded as ASCII.
        /// </summary>
        private byte[] mBuffer = new byte[1024];
        private int mBytesRead = 0;
        private StringBuilder mMessage = new StringBuilder();
        private Thread mThread = null;
        /// <summary>
        /// Position in ViewServer.mEvents; null until the list has a first event.
        /// </summary>
        public ListSmart<ViewEvent>.Node mEvent = null;
        /// <summary>
        /// Set after the current event is acknowledged; the client then waits until a next node
        /// exists before advancing.
        /// </summary>
        private bool mMoveNext = false;
        private bool mWorking = false;
        //----------------------------------------------------------------------------------
        public ViewClient( TcpClient client )
        {
            mClient = client;
            mStream = mClient.GetStream();
            mEvent = ViewServer.mEvents.mFirst;
            mWorking = true;
            mThread = new Thread( Working );
            mThread.Start();
        }
        //----------------------------------------------------------------------------------
        public void Working()
        {
            try
            {
                while ( mWorking )
                {
                    // A client that connected before any event existed picks up the first one once
                    // it appears.
                    if ( mEvent == null ) mEvent = ViewServer.mEvents.mFirst;
                    if ( mEvent != null )
                    {
                        // After an acknowledged send the loop continues without sleeping while a
                        // next event is ready; otherwise it sleeps 100 ms. A failed send while
                        // still connected retries the same event.
                        if ( mMoveNext )
                        {
                            if ( mEvent.mNext != null )
                            {
                                mEvent = mEvent.mNext;
                                mMoveNext = false;
                                continue;
                            }
                        }
                        else if ( Send( mEvent.mData ) )
                        {
                            mMoveNext = true;
                            continue;
                        }
                        else if ( !mClient.Connected )
                        {
                            // The client has gone: it leaves the server's list and its connection
                            // and thread end.
                            lock ( ViewServer.mClients ) ViewServer.mClients.Remove( this );
                            Stop();
                        }
                    }
                    Thread.Sleep( 100 );
                }
            }
            catch
            {
            }
        }
        //----------------------------------------------------------------------------------
        public bool Send( ViewEvent evt )
        {
            // Writes the event's bytes, then blocks reading until a reply arrives, gathering
            // further reads while data is available. Only an exact "OK" counts as success, and any
            // exception counts as failure.
            try
            {
                if ( mClient != null && mClient.Connected )
                {
                    if ( mStream.CanWrite )
                        mStream.Write( evt.mData, 0, evt.mData.Length );

                    if ( mStream.CanRead )
                    {
                        mMessage.Clear();
                        do
                        {
                            mBytesRead = mStream.Read( mBuffer, 0, mBuffer.Length );
                            mMessage.Append( Encoding.ASCII.GetString( mBuffer, 0, mBytesRead ) );
                        }
                        while ( mStream.DataAvailable );
                        if ( mMessage.ToString() == "OK" ) return true;
                    }
                }
            }
            catch
            {
            }
            return false;
        }
        //----------------------------------------------------------------------------------
        public void Stop()
        {
            // The stream and client are closed before the abort, which also ends a Read still
            // waiting on the socket.
            if ( !mWorking ) return;

            mWorking = false;

            if ( mStream != null ) mStream.Close();
            if ( mClient != null && mClient.Connected ) mClient.Close();
            if ( mThread != null ) mThread.Abort();
        }
        //----------------------------------------------------------------------------------
    }
    //----------------------------------------------------------------------------------
    public class ViewEvent
    {
        /// <summary>
        /// Set when the event is created.
        /// </summary>
        public DateTime mDateTime = DateTime.Now;
        public byte[] mData = null;
        //----------------------------------------------------------------------------------
        public ViewEvent( string data )
        {
            // Encoded with the system default encoding; Send writes these bytes unchanged.
            mData = Encoding.Default.GetBytes( data );
        }
    }
}
