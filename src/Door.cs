namespace PelviRel
{
    /// <summary>
    /// Door keeper module: while the system runs, the events of the passages marked "Moduł
    /// portiera" are handed to the view server, whose clients show them at the door.
    /// </summary>
    public class Door
    {
        private static bool mWorking = false;

        public static void Start()
        {
            mWorking = true;
        }

        public static void Stop()
        {
            mWorking = false;
        }

        public static void AddEvent(ScannerEvent evt)
        {
            if (mWorking && evt.mItem != null && evt.mItem.mDoorExpert)
                ViewServer.AddEvent(evt.ToView());
        }
    }
}
