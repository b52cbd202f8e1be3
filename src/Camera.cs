using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Net;
using System.Threading;
using System.Windows.Forms;

namespace PelviRel
{
    /// <summary>
    /// IP camera stored in the Cameras table: mUrl gives one snapshot image over HTTP. mX, mY and
    /// mSize place its picture on the cameras panel; mPictureBox is that picture, set by the panel.
    /// </summary>
    public class Camera : SqlBase
    {
        public bool mActive = true;
        public string mUrl = "";
        public string mDescription = "";
        public int mX = 0;
        public int mY = 0;
        public int mSize = 320;
        public PictureBox mPictureBox = null;

        /// <summary>
        /// Set while a snapshot for the panel is being read, so a slow camera is not asked again
        /// before it answers.
        /// </summary>
        private bool mReading = false;
        private static int mTimeout = 3000;

        public string Description { get { return mDescription != "" ? mDescription : mUrl; } }

        private static string mTable = "Cameras";
        private static string[] mFields = new string[]
        {
            "Url",
            "Description",
            "Active",
            "X",
            "Y",
            "Size"
        };
        public static List<Camera> mList = new List<Camera>();

        public enum Base
        {
            Url,
            Description,
            Active,
            X,
            Y,
            Size
        }

        public Camera()
        {
            mBase = new string[mFields.Length];
            mData = new string[mFields.Length];
        }

        protected override void SetData(int index)
        {
            switch ((Base)index)
            {
                case Base.Url: mData[index] = mUrl; break;
                case Base.Description: mData[index] = mDescription; break;
                case Base.Active: mData[index] = Helper.ToBool(mActive); break;
                case Base.X: mData[index] = mX.ToString(); break;
                case Base.Y: mData[index] = mY.ToString(); break;
                case Base.Size: mData[index] = mSize.ToString(); break;
            }
        }

        /// <summary>
        /// Reads the snapshot; null when the camera does not answer in time.
        /// </summary>
        private byte[] ReadPhoto()
        {
            try
            {
                HttpWebRequest request = (HttpWebRequest)WebRequest.Create(mUrl);
                request.Timeout = mTimeout;
                request.ReadWriteTimeout = mTimeout;
                using (WebResponse response = request.GetResponse())
                using (Stream stream = response.GetResponseStream())
                using (MemoryStream memory = new MemoryStream())
                {
                    stream.CopyTo(memory);
                    return memory.ToArray();
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Shows a new snapshot in mPictureBox. The image is read on a pool thread and put in the
        /// picture on its own thread, so a slow camera does not hold up the window.
        /// </summary>
        public void GetPhoto()
        {
            if (mPictureBox == null || mReading) return;
            mReading = true;
            ThreadPool.QueueUserWorkItem(delegate
            {
                byte[] data = ReadPhoto();
                mReading = false;
                if (data == null) return;
                try
                {
                    Image image = Image.FromStream(new MemoryStream(data));
                    mPictureBox.BeginInvoke(new MethodInvoker(delegate
                    {
                        Image old = mPictureBox.Image;
                        mPictureBox.Image = image;
                        if (old != null) old.Dispose();
                    }));
                }
                // Not an image, or the picture is gone with its panel.
                catch (Exception) { }
            });
        }

        /// <summary>
        /// Takes a snapshot for a registration and stores it in the photo database, under the
        /// values AccessControlEvent.GetPhoto finds it by. Runs on the caller's thread.
        /// </summary>
        public void GetPhoto(DateTime dateTime, long cardNumber, int employee, int scanner, int scannerItem)
        {
            byte[] data = ReadPhoto();
            if (data == null) return;
            SqlBase.InsertPhoto("insert into Events (DateTime, CardNumber, Employee, Scanner, ScannerItem, Photo) " +
                "values (@DateTime, @CardNumber, @Employee, @Scanner, @ScannerItem, @Photo)",
                new SqlParameter[]
                {
                    new SqlParameter("@DateTime", dateTime),
                    new SqlParameter("@CardNumber", cardNumber),
                    new SqlParameter("@Employee", employee),
                    new SqlParameter("@Scanner", scanner),
                    new SqlParameter("@ScannerItem", scannerItem),
                    new SqlParameter("@Photo", System.Data.SqlDbType.Image) { Value = data }
                });
        }

        public void Insert()
        {
            Insert(mTable, mFields, SetData());
            mList.Add(this);
        }

        public void Update()
        {
            Update(mTable, mFields, SetData());
        }

        /// <summary>
        /// Passages that took photos with this camera are left without one.
        /// </summary>
        public void Delete()
        {
            Delete(mTable);
            mList.Remove(this);
            foreach (Scanner scanner in Scanner.mList)
                foreach (ScannerItem item in scanner.mItems)
                    if (item.mCamera == this)
                    {
                        item.mCamera = null;
                        item.Update();
                    }
        }

        public static void Select()
        {
            mList.Clear();
            if (SqlBase.Select(mTable, mFields) == false) return;
            while (SqlBase.Read())
            {
                Camera c = new Camera();
                c.mId = SqlBase.GetInt(0);
                c.mUrl = SqlBase.GetString(1);
                c.mDescription = SqlBase.GetString(2);
                c.mActive = SqlBase.GetBool(3);
                c.mX = SqlBase.GetInt(4);
                c.mY = SqlBase.GetInt(5);
                c.mSize = SqlBase.GetInt(6);
                c.SetBase(c.SetData());
                mList.Add(c);
            }
            SqlBase.CloseSelect();
        }

        public static Camera Get(int id)
        {
            foreach (Camera c in mList)
                if (c.mId == id) return c;
            return null;
        }
    }
}
