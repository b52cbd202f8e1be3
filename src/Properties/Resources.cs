/*
 * Supplies the bitmaps and the tray icon that the screens ask for, all built at run time rather
 * than loaded from files. Each bitmap property calls Blank with the size it is shown at: 32 for
 * the larger images, 16 for menu items and small glyphs. AppSmall writes a one-image icon file
 * into a memory stream and lets Icon parse it. No state is shared, so each read returns a separate
 * object.
 */
using System.Drawing;
using System.IO;

namespace PelviRel.Properties
{
    /// <summary>
    /// Images and the icon the screens name. Each one is a blank placeholder of the size it is
    /// shown in; every call gives a new object, as a resource lookup does.
    /// </summary>
    public class Resources
    {
        /// <summary>
        /// Gives a square bitmap of the given edge length that nothing is drawn on.
        /// </summary>
        static Bitmap Blank(int size)
        {
            return new Bitmap(size, size);
        }

        /// <summary>
        /// Tray icon: a blank 16x16 icon, built as an icon file in memory.
        /// </summary>
        public static Icon AppSmall
        {
            get
            {
                const int size = 16;
                // Byte count of the image data: the 40-byte bitmap header, 4 bytes per pixel of
                // colour (16*16*4 = 1024) and the mask, whose one-bit rows of 16 pixels are padded
                // to 4 bytes each (16*4 = 64), so 40 + 1024 + 64 = 1128.
                int image = 40 + size * size * 4 + size * 4;
                using (MemoryStream stream = new MemoryStream())
                using (BinaryWriter writer = new BinaryWriter(stream))
                {
                    // Icon directory with one entry.
                    writer.Write((short)0);
                    // Type 1 marks an icon rather than a cursor, and the next 1 is the number of
                    // images in the file.
                    writer.Write((short)1);
                    writer.Write((short)1);
                    // Width and height are single bytes in the directory entry, so the size must
                    // fit a byte.
                    writer.Write((byte)size);
                    writer.Write((byte)size);
                    // No palette (0 colours) and a reserved 0 byte, as a 32-bit image needs.
                    writer.Write((byte)0);
                    writer.Write((byte)0);
                    writer.Write((short)1);
                    writer.Write((short)32);
                    // The image byte count, then its offset: the 6-byte directory header plus this
                    // one 16-byte entry puts the image at byte 22.
                    writer.Write(image);
                    writer.Write(6 + 16);
                    // Bitmap header (height counts the colour and the mask rows), then the
                    // transparent pixels and the mask.
                    writer.Write(40);
                    writer.Write(size);
                    // The height is doubled to 32 because an icon image stacks the colour rows and
                    // the mask rows.
                    writer.Write(size * 2);
                    writer.Write((short)1);
                    writer.Write((short)32);
                    // Compression 0 means uncompressed; the next value repeats the 1088 bytes of
                    // pixels and mask.
                    writer.Write(0);
                    writer.Write(size * size * 4 + size * 4);
                    // Resolution and palette counts are left at 0.
                    writer.Write(0);
                    writer.Write(0);
                    writer.Write(0);
                    writer.Write(0);
                    // All-zero 32-bit pixels have alpha 0, so the icon is fully transparent; the
                    // zero mask bytes follow.
                    writer.Write(new byte[size * size * 4]);
                    writer.Write(new byte[size * 4]);
                    writer.Flush();
                    // Rewinds so that Icon reads the file from its first byte instead of from the
                    // end of the written data.
                    stream.Position = 0;
                    return new Icon(stream);
                }
            }
        }

        public static Bitmap AccessControlSet { get { return Blank(32); } }
        public static Bitmap Active { get { return Blank(32); } }
        public static Bitmap BaseCreate { get { return Blank(16); } }
        public static Bitmap BaseLogin { get { return Blank(16); } }
        public static Bitmap Cameras { get { return Blank(32); } }
        public static Bitmap Cards { get { return Blank(32); } }
        public static Bitmap Deactive { get { return Blank(32); } }
        public static Bitmap Employes { get { return Blank(32); } }
        public static Bitmap Events { get { return Blank(32); } }
        public static Bitmap MenuItemAdd { get { return Blank(16); } }
        public static Bitmap MenuItemCardFree { get { return Blank(16); } }
        public static Bitmap MenuItemChecked { get { return Blank(16); } }
        public static Bitmap MenuItemEdit { get { return Blank(16); } }
        public static Bitmap MenuItemExport { get { return Blank(16); } }
        public static Bitmap MenuItemHelp { get { return Blank(16); } }
        public static Bitmap MenuItemImport { get { return Blank(16); } }
        public static Bitmap MenuItemNext { get { return Blank(16); } }
        public static Bitmap MenuItemPrev { get { return Blank(16); } }
        public static Bitmap MenuItemPrint { get { return Blank(16); } }
        public static Bitmap MenuItemPrintPreview { get { return Blank(16); } }
        public static Bitmap MenuItemRemove { get { return Blank(16); } }
        public static Bitmap MenuItemTask { get { return Blank(16); } }
        public static Bitmap MenuItemTemplateEdit { get { return Blank(16); } }
        public static Bitmap MenuItemTemplateNew { get { return Blank(16); } }
        public static Bitmap MenuItemTemplates { get { return Blank(16); } }
        public static Bitmap MenuItemUpdate { get { return Blank(16); } }
        public static Bitmap Move { get { return Blank(16); } }
        public static Bitmap ResizeNWSE { get { return Blank(16); } }
        public static Bitmap ScannerLogs { get { return Blank(32); } }
        public static Bitmap Scanners { get { return Blank(32); } }
        public static Bitmap Service { get { return Blank(32); } }
        public static Bitmap Settings { get { return Blank(32); } }
        public static Bitmap SystemActive { get { return Blank(32); } }
        public static Bitmap SystemDeactive { get { return Blank(32); } }
        public static Bitmap Teltalix { get { return Blank(16); } }
    }
}
