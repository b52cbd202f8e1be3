/*
 * Remembers each form's position and size by form Name in the static mList, and persists the list
 * through DataStream as a "Forms" group of "Form" items. Get restores a form as it opens, clamping
 * it onto the virtual screen, or starts tracking the form if it is new. Set copies the current
 * bounds back, so Save writes the latest values.
 */
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;

namespace PelviRel
{
    public class FormData
    {
        public static List<FormData> mList = new List<FormData>();

        public string mName = "";
        public int mLeft = 0;
        public int mTop = 0;
        public int mWidth = 0;
        public int mHeight = 0;

        public FormData() { }

        public FormData(Form form)
        {
            mName = form.Name;
            mLeft = form.Left;
            mTop = form.Top;
            mWidth = form.Width;
            mHeight = form.Height;
        }

        /// <summary>
        /// The order of these values must match the indexes 0 to 4 that LoadData reads.
        /// </summary>
        public void SaveData(DataStream stream)
        {
            stream.AddData("Form");
            stream.AddValue(mName);
            stream.AddValue(mLeft);
            stream.AddValue(mTop);
            stream.AddValue(mWidth);
            stream.AddValue(mHeight);
        }

        /// <summary>
        /// The first entry loaded for a name wins; later entries with the same name are not added.
        /// </summary>
        public void LoadData(DataStreamItem item)
        {
            mName = item.GetString(0);
            mLeft = item.GetInt(1);
            mTop = item.GetInt(2);
            mWidth = item.GetInt(3);
            mHeight = item.GetInt(4);
            foreach (FormData f in mList)
            {
                if (f.mName == mName)
                    return;
            }
            mList.Add(this);
        }

        /// <summary>
        /// Each item registers itself in mList through LoadData.
        /// </summary>
        public static void Load(DataStreamGroup group)
        {
            foreach (DataStreamItem i in group.mItems)
            {
                FormData data = new FormData();
                data.LoadData(i);
            }
        }

        public static void Save(DataStream stream)
        {
            stream.AddGroup("Forms");
            foreach (FormData data in mList)
            {
                data.SaveData(stream);
            }
            stream.EndGroup();
        }

        public static void Get(Form form)
        {
            foreach (FormData data in mList)
            {
                if (data.mName == form.Name)
                {
                    form.StartPosition = FormStartPosition.Manual;
                    // Only sizable forms get their saved size back; fixed forms keep their own
                    // size.
                    if (form.FormBorderStyle == FormBorderStyle.Sizable)
                    {
                        form.Width = data.mWidth;
                        form.Height = data.mHeight;
                    }
                    // The virtual screen spans every monitor; its origin is negative where one
                    // lies left of or above the primary one.
                    if (data.mLeft < SystemInformation.VirtualScreen.Left)
                        form.Left = SystemInformation.VirtualScreen.Left;
                    else if ((data.mLeft + form.Width) > SystemInformation.VirtualScreen.Right)
                        form.Left = SystemInformation.VirtualScreen.Right - form.Width;
                    else
                        form.Left = data.mLeft;
                    if (data.mTop < SystemInformation.VirtualScreen.Top)
                        form.Top = SystemInformation.VirtualScreen.Top;
                    else if ((data.mTop + form.Height) > SystemInformation.VirtualScreen.Bottom)
                        form.Top = SystemInformation.VirtualScreen.Bottom - form.Height;
                    else
                        form.Top = data.mTop;
                    return;
                }
            }
            // A form not yet tracked is added with its current bounds.
            mList.Add(new FormData(form));
        }

        public static void Set(Form form)
        {
            // A minimized form reports placeholder coordinates, so nothing is copied while it is
            // minimized. Forms missing from mList are not added here.
            if (form.WindowState == FormWindowState.Minimized)
                return;
            foreach (FormData data in mList)
            {
                if (data.mName == form.Name)
                {
                    data.mTop = form.Top;
                    data.mLeft = form.Left;
                    data.mWidth = form.Width;
                    data.mHeight = form.Height;
                    return;
                }
            }
        }
    }
}
