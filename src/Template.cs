/*
 * Holds a page layout made of three bands of items (top, main, bottom) with page size, orientation
 * and margins. It loads and saves that layout as DataStream files in the template folder, and
 * renders it to a printer, a print preview or a PDF. Placeholders and table cells are resolved
 * through the attached ControlModule while items draw. Each render resets state and calls Prepare
 * on every item, runs a ghost pass to count pages, then lays out page by page, keeping the main
 * item that overflowed in mPrinting for the next page. Static helpers open a template by name and
 * build the context menu that lists and handles the module's template files.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using PdfSharp.Pdf;
using PdfSharp.Drawing;
using PdfSharp.Drawing.Layout;

namespace PelviRel
{
    /// <summary>
    /// Created empty by Open (the module then comes from the file) or bound to a module by the
    /// editor; the pagination fields at the bottom are shared by the print and PDF paths and reset
    /// at the start of each run.
    /// </summary>
    public class Template
    {
        /// <summary>
        /// Shared by all templates: MakePdf replaces it, while PrepareOnePdf, MakeOnePdf and
        /// SaveOnePdf let several templates append pages to one document before a single save.
        /// </summary>
        public static PdfDocument mPdfDocument = null;
        /// <summary>
        /// Relative to Settings.mDataPath; Load prefixes mFilename with it, and Save and FillMenu
        /// create or scan the folder at the combined path.
        /// </summary>
        public static string mDirectory = "Szablony\\";
        public ControlModule mModule;
        /// <summary>
        /// Directory prefix plus file name, set by Load; Save writes to this path, so it must be
        /// filled before Save is called.
        /// </summary>
        public string mFilename = "";

        /// <summary>
        /// Stored in portrait terms; landscape swaps width and height through the Get accessors
        /// below rather than changing these fields.
        /// </summary>
        public PageOrientation mPageOrientation = PageOrientation.Vertical;
        public int mPageWidth = 827;
        public int mPageHeight = 1169;
        /// <summary>
        /// Load and Save read and write the margins in the order top, bottom, left, right.
        /// </summary>
        public int mMarginTop = 60;
        public int mMarginBottom = 60;
        public int mMarginLeft = 60;
        public int mMarginRight = 60;
        /// <summary>
        /// Band heights. Items of the main band are given the range from mMarginTop + mTopHeight
        /// down to page height − mMarginBottom − mBottomHeight; with the portrait defaults that is
        /// 60 + 120 = 180 to 1169 − 60 − 120 = 989.
        /// </summary>
        public int mTopHeight = 120;
        public int mMainHeight = 292;
        public int mBottomHeight = 120;
        /// <summary>
        /// mMain is re-sorted by Top before each render, so pagination walks the main band from top
        /// to bottom.
        /// </summary>
        public List<ControlTemplateItem> mTop = new List<ControlTemplateItem>();
        public List<ControlTemplateItem> mMain = new List<ControlTemplateItem>();
        public List<ControlTemplateItem> mBottom = new List<ControlTemplateItem>();

        /// <summary>
        /// Advanced by each [#strona] lookup in GetTextData, reset by BeginPrint and PreparePdf,
        /// and compared with the last requested page in PrintPage.
        /// </summary>
        private int mPageIndex = 0;
        /// <summary>
        /// Set by CountPages to the number of pages the ghost pass produces; Print uses it as the
        /// range offered in the print dialog.
        /// </summary>
        private int mPageCount = 0;
        /// <summary>
        /// Main-band item that did not fit on the previous page, so the next page resumes from it;
        /// null at the start of a run.
        /// </summary>
        private ControlTemplateItem mPrinting = null;
        //----------------------------------------------------------------------------------
        public Template()
        {
        }
        //----------------------------------------------------------------------------------
        public Template( ControlModule module )
        {
            mModule = module;
        }
        //----------------------------------------------------------------------------------
        public string GetTextData( string data )
        {
            // Built-in placeholders are answered here and any other string goes to the module.
            // [#strona] advances the page counter on every call, so one occurrence per page
            // numbers the pages 1, 2, 3, while two on the same page would yield 1 and 2 there.
            switch ( data )
            {
                case "[#data]": return DateTime.Now.ToString( "yyyy-MM-dd" );
                case "[#godzina]": return DateTime.Now.ToString( "HH:mm:ss" );
                case "[#strona]": mPageIndex++; return mPageIndex.ToString();
                case "[#nazwaFirmy]": return Expert.mCompanyName;
                case "[#adresFirmy]": return Expert.mCompanyAddress;
                case "[#wersjaProgramu]": return Helper.GetVersion();
                default: return mModule.GetTemplateData( data );
            }
        }
        //----------------------------------------------------------------------------------
        public string GetTableData( string data, ControlTemplateTable table )
        {
            // Drives a table item's row walk: #init resets it, #nextRow advances and returns "Ok"
            // only if the module accepts the new row (empty otherwise), #lp gives the row number,
            // and any other key is a cell value the module looks up by table and row index.
            switch ( data )
            {
                case "#init":
                    table.Init();
                    return "";
                case "#nextRow":
                    table.NextRow();
                    return CheckTableRow( table ) ? "Ok" : "";
                case "#lp":
                    return table.GetRowNumber();
                default:
                    return mModule.GetTemplateTableData( table.GetTable(), data, table.GetRowIndex() );
            }
        }
        //----------------------------------------------------------------------------------
        public bool CheckTableRow( ControlTemplateTable table )
        {
            // The module's verdict for the table's current row index; it decides whether #nextRow
            // yields "Ok" or an empty string.
            return mModule.CheckTemplateTableRow( table.GetTable(), table.GetRowIndex() );
        }
        //----------------------------------------------------------------------------------
        public bool CheckTableData( string data, ControlTemplateTable table )
        {
            return mModule.CheckTemplateTableData( table.GetTable(), data );
        }
        //----------------------------------------------------------------------------------
        public string GetTableSummary( string data, ControlTemplateTable table )
        {
            return mModule.GetTemplateTableSummary( table.GetTable(), data );
        }
        //----------------------------------------------------------------------------------
        public string[] GetData()
        {
            // One entry for each special case in GetTextData.
            return new string[] {
                "#data",
                "#godzina",
                "#strona",
                "#nazwaFirmy",
                "#adresFirmy",
                "#wersjaProgramu",
            };
        }
        //----------------------------------------------------------------------------------
        public string[] GetTableData()
        {
            // The only listed table key; #init and #nextRow are handled by GetTableData but are
            // not listed here.
            return new string[] {
                "#lp",
            };
        }
        //----------------------------------------------------------------------------------
        public bool HaveTableSummary()
        {
            return mModule.HaveTemplateTableSummary();
        }
        //----------------------------------------------------------------------------------
        public int GetPageWidth() { return mPageOrientation == PageOrientation.Vertical ? mPageWidth : mPageHeight; }
        /// <summary>
        /// Landscape swaps the stored dimensions: the defaults give 827 × 1169 in portrait and 1169
        /// × 827 in landscape.
        /// </summary>
        public int GetPageHeight() { return mPageOrientation == PageOrientation.Vertical ? mPageHeight : mPageWidth; }
        /// <summary>
        /// Area left inside the margins. In landscape the top and bottom margins come off the
        /// height field, which is then the width; the defaults give 827 − 60 − 60 = 707 wide in
        /// portrait and 1169 − 60 − 60 = 1049 in landscape.
        /// </summary>
        public int GetAreaWidth() { return mPageOrientation == PageOrientation.Vertical ? (mPageWidth - mMarginLeft - mMarginRight) : (mPageHeight - mMarginTop - mMarginBottom); }
        public int GetAreaHeight() { return mPageOrientation == PageOrientation.Vertical ? (mPageHeight - mMarginTop - mMarginBottom) : (mPageWidth - mMarginLeft - mMarginRight); }
        //----------------------------------------------------------------------------------
        /* LOAD */
        //----------------------------------------------------------------------------------
        public bool Load( string filename )
        {
            // The stored path keeps the folder prefix so Save writes back to the same file;
            // existence is checked under the data path.
            mFilename = mDirectory + filename;

            if ( !File.Exists( Settings.mDataPath + mFilename ) )
                return false;

            DataStream stream = new DataStream( Settings.mDataPath + mFilename );

            // Unknown entries are ignored, and settings missing from the file keep their field
            // values. Band groups append to the item lists, so loading twice into one instance
            // duplicates items.
            foreach ( DataStreamItem item in stream.mRoot.mItems )
            {
                switch ( item.mName )
                {
                    case "Module":
                        mModule = Module.Get( item.GetString() );
                        break;
                    case "Orientation":
                        // Enum.Parse throws on a name that is not a PageOrientation member, so a
                        // malformed value raises an exception instead of making Load return false.
                        mPageOrientation = (PageOrientation)Enum.Parse( typeof( PageOrientation ), item.GetString() );
                        break;
                    case "Margin":
                        // Same order in which Save writes them.
                        item.Get( ref mMarginTop, ref mMarginBottom, ref mMarginLeft, ref mMarginRight );
                        break;
                    case "Top":
                        LoadTop( (DataStreamGroup)item );
                        break;
                    case "Main":
                        LoadMain( (DataStreamGroup)item );
                        break;
                    case "Bottom":
                        LoadBottom( (DataStreamGroup)item );
                        break;
                }
            }

            // Success needs a non-null module, taken from the file or from the constructor; a
            // template built with new Template() whose file has no Module entry fails here.
            return ( mModule != null ) ? true : false;
        }
        //----------------------------------------------------------------------------------
        /* TOP */
        //----------------------------------------------------------------------------------
        private void LoadTop( DataStreamGroup group )
        {
            // Reads the band height and its item group; LoadMain and LoadBottom do the same for
            // their bands.
            foreach ( DataStreamItem item in group.mItems )
            {
                switch ( item.mName )
                {
                    case "Height":
                        item.Get( ref mTopHeight );
                        break;
                    case "Items":
                        LoadItems( (DataStreamGroup)item, mTop );
                        break;
                }
            }
        }
        //----------------------------------------------------------------------------------
        /* MAIN */
        //----------------------------------------------------------------------------------
        private void LoadMain( DataStreamGroup group )
        {
            foreach ( DataStreamItem item in group.mItems )
            {
                switch ( item.mName )
                {
                    case "Height":
                        item.Get( ref mMainHeight );
                        break;
                    case "Items":
                        LoadItems( (DataStreamGroup)item, mMain );
                        break;
                }
            }
        }
        //----------------------------------------------------------------------------------
        /* BOTTOM */
        //----------------------------------------------------------------------------------
        private void LoadBottom( DataStreamGroup group )
        {
            foreach ( DataStreamItem item in group.mItems )
            {
                switch ( item.mName )
                {
                    case "Height":
                        item.Get( ref mBottomHeight );
                        break;
                    case "Items":
                        LoadItems( (DataStreamGroup)item, mBottom );
                        break;
                }
            }
        }
        //----------------------------------------------------------------------------------
        /* ITEMS */
        //----------------------------------------------------------------------------------
        private void LoadItems( DataStreamGroup group, List<ControlTemplateItem> list )
        {
            // Each recognised child becomes an item bound to this template, which gives it the
            // placeholder resolvers above; children with other names are skipped. File order is
            // kept, although mMain is sorted by Top later.
            foreach ( DataStreamItem item in group.mItems )
            {
                switch ( item.mName )
                {
                    case "Image":
                        list.Add( new ControlTemplateImage( (DataStreamGroup)item, this ) );
                        break;
                    case "Table":
                        list.Add( new ControlTemplateTable( (DataStreamGroup)item, this ) );
                        break;
                    case "Text":
                        list.Add( new ControlTemplateText( (DataStreamGroup)item, this ) );
                        break;
                }
            }
        }
        //----------------------------------------------------------------------------------
        /* SAVE */
        //----------------------------------------------------------------------------------
        public void Save()
        {
            DataStream stream = new DataStream();
            // Writes the same keys Load reads, in a form that reloads to the same settings;
            // mModule must be set, because its name is written first.
            stream.AddData( "Module", mModule.mName );
            stream.AddData( "Orientation", mPageOrientation.ToString() );
            stream.AddData( "Margin", mMarginTop, mMarginBottom, mMarginLeft, mMarginRight );
            SaveTop( stream );
            SaveMain( stream );
            SaveBottom( stream );
            // Creates the template folder on the first save.
            if ( !Directory.Exists( Settings.mDataPath + mDirectory ) ) Directory.CreateDirectory( Settings.mDataPath + mDirectory );
            // The second argument is the bare file name after the last backslash; with mFilename
            // "Szablony\\a.dat" that is "a.dat".
            stream.Save( Settings.mDataPath + mFilename, mFilename.Substring( mFilename.LastIndexOf( '\\' ) + 1 ) );
        }
        //----------------------------------------------------------------------------------
        private void SaveTop( DataStream stream )
        {
            // Each band becomes a group with its height and an Items subgroup, the layout LoadTop,
            // LoadMain and LoadBottom expect.
            stream.AddGroup( "Top" );
            stream.AddData( "Height", mTopHeight );
            SaveItems( stream, mTop );
            stream.EndGroup();
        }
        //----------------------------------------------------------------------------------
        private void SaveMain( DataStream stream )
        {
            stream.AddGroup( "Main" );
            stream.AddData( "Height", mMainHeight );
            SaveItems( stream, mMain );
            stream.EndGroup();
        }
        //----------------------------------------------------------------------------------
        private void SaveBottom( DataStream stream )
        {
            stream.AddGroup( "Bottom" );
            stream.AddData( "Height", mBottomHeight );
            SaveItems( stream, mBottom );
            stream.EndGroup();
        }
        //----------------------------------------------------------------------------------
        private void SaveItems( DataStream stream, List<ControlTemplateItem> list )
        {
            stream.AddGroup( "Items" );
            // Each item writes itself; only groups named Image, Table or Text are read back by
            // LoadItems.
            foreach ( ControlTemplateItem item in list ) item.Save( stream );
            stream.EndGroup();
        }
        //----------------------------------------------------------------------------------
        /* PRINT */
        //----------------------------------------------------------------------------------
        public static bool Print( string name, bool quick )
        {
            Template template = Open( name );
            // Open has already shown a message for an empty or unknown name, so the caller only
            // sees false.
            if ( template == null ) return false;

            template.Print( true, quick );

            return true;
        }
        //----------------------------------------------------------------------------------
        public static bool PrintPreview( string name )
        {
            Template template = Open( name );
            if ( template == null ) return false;

            // Preview path: no printer output and no quick mode.
            template.Print( false, false );

            return true;
        }
        //----------------------------------------------------------------------------------
        public void Print( bool print, bool quick )
        {
            // print picks the printer over the on-screen preview; quick prints at once with the
            // new document's default printer settings and no dialog.
            PrintDocument document = new PrintDocument();
            // A missing or invalid printer stops even the preview, after a message box.
            if ( !IsValid( document ) ) return;
            document.BeginPrint += new PrintEventHandler( BeginPrint );
            document.PrintPage += new PrintPageEventHandler( PrintPage );
            // Orientation and margins are copied into the page settings so printed pages use the
            // template's layout.
            document.DefaultPageSettings.Landscape = mPageOrientation == PageOrientation.Vertical ? false : true;
            document.DefaultPageSettings.Margins.Top = mMarginTop;
            document.DefaultPageSettings.Margins.Bottom = mMarginBottom;
            document.DefaultPageSettings.Margins.Left = mMarginLeft;
            document.DefaultPageSettings.Margins.Right = mMarginRight;
            // The page count must be known before the dialog opens, because it bounds the
            // selectable range; BeginPrint repeats the reset when printing starts.
            CountPages();
            document.PrinterSettings.FromPage = 1;
            document.PrinterSettings.ToPage = mPageCount;
            document.PrinterSettings.MinimumPage = 1;
            document.PrinterSettings.MaximumPage = mPageCount;
            if ( print )
            {
                if ( quick )
                {
                    document.Print();
                }
                else
                {
                    PrintDialog dialog = new PrintDialog();
                    dialog.Document = document;
                    dialog.UseEXDialog = true;
                    // Only a page range can be chosen; current page, selection and print to file
                    // are turned off.
                    dialog.AllowCurrentPage = false;
                    dialog.AllowSomePages = true;
                    dialog.AllowPrintToFile = false;
                    dialog.AllowSelection = false;

                    // document.Print raises BeginPrint once and then PrintPage once per page.
                    if ( dialog.ShowDialog( FormMain.mInstance ) == DialogResult.OK )
                        document.Print();
                    dialog.Dispose();
                }
            }
            else
            {
                // The document, with both handlers attached, is handed to FormPrint for the
                // preview.
                FormPrint preview = new FormPrint();
                preview.Document = document;
                preview.ShowDialog( FormMain.mInstance );
                preview.Dispose();
            }
            document.Dispose();
        }
        //----------------------------------------------------------------------------------
        private void BeginPrint( object sender, PrintEventArgs e )
        {
            // Resets counters and items at the start of each run, so output starts again from the
            // first page.
            BeginPrint();

            // For a range starting at page N, pages 1 to N − 1 are ghosted so that mPrinting and
            // item state match the start of page N; FromPage 3 ghosts pages 1 and 2, stopping
            // early if the content ends first.
            PrintDocument document = (PrintDocument)sender;

            /* Szybkie przejście nie wyświetlonych stron */
            if ( document.PrinterSettings.FromPage > 1 )
                for ( int page = 1; page < document.PrinterSettings.FromPage; page++ )
                    if ( !PrintPageGhost() ) break;
        }
        //----------------------------------------------------------------------------------
        private void BeginPrint()
        {
            // Counters and mPrinting are cleared and the main band is sorted by Top, then Prepare
            // is called on every item of all three bands.
            mPageIndex = 0;
            mPageCount = 0;
            mMain.Sort( new TemplateSort() );
            foreach ( ControlTemplateItem item in mTop ) item.Prepare();
            foreach ( ControlTemplateItem item in mMain ) item.Prepare();
            foreach ( ControlTemplateItem item in mBottom ) item.Prepare();
            mPrinting = null;
        }
        //----------------------------------------------------------------------------------
        private void PrintPage( object sender, PrintPageEventArgs e )
        {
            // The top and bottom bands are drawn whole on every page; the main band fills the
            // space between them and stops at the first item that does not fit.
            int nextRowY = 0;
            foreach ( ControlTemplateItem item in mTop ) item.Print( e.Graphics, mMarginLeft, mMarginTop );
            foreach ( ControlTemplateItem item in mBottom ) item.Print( e.Graphics, mMarginLeft, GetPageHeight() - mMarginBottom - mBottomHeight );
            // An item carried over from the previous page sets nextRowY to 10 − its Top; a Top of
            // 250 gives −240.
            if ( mPrinting != null ) nextRowY = 10 - mPrinting.Top;
            foreach ( ControlTemplateItem item in mMain )
            {
                // Item.Print returns false when it runs past the lower bound; nextRowY is passed
                // by reference from item to item in turn.
                if ( !item.Print( e.Graphics, mMarginLeft, mMarginTop + mTopHeight, GetPageHeight() - mMarginBottom - mBottomHeight, ref nextRowY ) )
                {
                    mPrinting = item;
                    // mPageIndex moves only through [#strona] lookups in GetTextData, so this
                    // check against ToPage counts pages through that placeholder.
                    e.HasMorePages = mPageIndex >= e.PageSettings.PrinterSettings.ToPage ? false : true;
                    return;
                }
            }
            // Every main item fitted, so this is the last page.
            e.HasMorePages = false;
        }
        //----------------------------------------------------------------------------------
        private bool PrintPageGhost()
        {
            // Same walk as PrintPage without drawing: items update their state as if drawn.
            // Returns true while another page is needed, which drives CountPages and the skipping
            // of pages before a range.
            foreach ( ControlTemplateItem item in mTop ) item.Ghost();
            foreach ( ControlTemplateItem item in mBottom ) item.Ghost();
            int nextRowY = 0;
            if ( mPrinting != null ) nextRowY = 10 - mPrinting.Top;
            foreach ( ControlTemplateItem item in mMain )
            {
                if ( !item.Ghost( mMarginTop + mTopHeight, GetPageHeight() - mMarginBottom - mBottomHeight, ref nextRowY ) )
                {
                    mPrinting = item;
                    return true;
                }
            }

            // All main items fitted, so no further page is needed.
            return false;
        }
        //----------------------------------------------------------------------------------
        private void CountPages()
        {
            // The do-while counts the first page before asking whether more follow, so every
            // template has at least one page; two ghost calls returning true and then one
            // returning false give 3. Items are left in their ghosted state, which is why both
            // render paths reset them again afterwards.
            BeginPrint();
            //---
            do
            {
                mPageCount++;
            }
            while ( PrintPageGhost() );
        }
        //----------------------------------------------------------------------------------
        public bool IsValid( PrintDocument document )
        {
            // A new PrintDocument targets the default printer, so this checks that printer.
            if ( document.PrinterSettings.IsValid ) return true;
            MessageBox.Show( FormMain.mInstance, "Sprawdź czy drukarka została poprawnie zainstalowana!", "Błąd drukowania", MessageBoxButtons.OK, MessageBoxIcon.Exclamation );
            return false;
        }
        //----------------------------------------------------------------------------------
        /* PDF */
        //----------------------------------------------------------------------------------
        public static bool MakePdf( string name )
        {
            // Writes a standalone PDF to Export.mFilename.
            Template template = Open( name );
            if ( template == null ) return false;

            template.MakePdf();

            return true;
        }
        //----------------------------------------------------------------------------------
        public static bool MakeOnePdf( string name )
        {
            // Appends to the shared document; PrepareOnePdf must run before and SaveOnePdf after.
            Template template = Open( name );
            if ( template == null ) return false;

            template.MakeOnePdf();

            return true;
        }
        //----------------------------------------------------------------------------------
        public void MakePdf()
        {
            // Replaces the shared document, so any document started by PrepareOnePdf and not yet
            // saved is dropped.
            mPdfDocument = new PdfDocument();
            mPdfDocument.Info.Title = "Created with PDFsharp";

            // CountPages leaves the items ghosted, so PreparePdf resets them before the real pass.
            CountPages();
            PreparePdf();
            PdfPage page;
            XGraphics graphics;
            do
            {
                // A page is added before knowing whether content remains, matching the do-while in
                // CountPages; MakePdfPage returns true when another page is needed.
                page = mPdfDocument.AddPage();
                page.Size = PdfSharp.PageSize.A4;
                // Width and height are the default mPageWidth and mPageHeight values, not the
                // template's fields; orientation is set last from the template.
                page.Width = 827;
                page.Height = 1169;
                page.Orientation = mPageOrientation == PageOrientation.Vertical ? PdfSharp.PageOrientation.Portrait : PdfSharp.PageOrientation.Landscape;
                graphics = XGraphics.FromPdfPage( page );
            }
            while ( MakePdfPage( graphics ) );

            mPdfDocument.Save( Export.mFilename );
        }
        //----------------------------------------------------------------------------------
        public static void PrepareOnePdf()
        {
            // Starts a shared document that MakeOnePdf calls append to.
            mPdfDocument = new PdfDocument();
            mPdfDocument.Info.Title = "Created with PDFsharp";
        }
        //----------------------------------------------------------------------------------
        public static void SaveOnePdf()
        {
            // Needs the document created by PrepareOnePdf or MakePdf.
            mPdfDocument.Save( Export.mFilename );
        }
        //----------------------------------------------------------------------------------
        public void MakeOnePdf()
        {
            CountPages();
            PreparePdf();
            PdfPage page;
            XGraphics graphics;
            do
            {
                page = mPdfDocument.AddPage();
                page.Size = PdfSharp.PageSize.A4;
                page.Width = 827;
                page.Height = 1169;
                page.Orientation = mPageOrientation == PageOrientation.Vertical ? PdfSharp.PageOrientation.Portrait : PdfSharp.PageOrientation.Landscape;
                graphics = XGraphics.FromPdfPage( page );
            }
            while ( MakePdfPage( graphics ) );
        }
        //----------------------------------------------------------------------------------
        private void PreparePdf()
        {
            mPageIndex = 0;
            mPageCount = 0;
            mMain.Sort( new TemplateSort() );
            foreach ( ControlTemplateItem item in mTop ) item.Prepare();
            foreach ( ControlTemplateItem item in mMain ) item.Prepare();
            foreach ( ControlTemplateItem item in mBottom ) item.Prepare();
            mPrinting = null;
        }
        //----------------------------------------------------------------------------------
        private bool MakePdfPage( XGraphics graphics )
        {
            // Same layout as PrintPage, drawn with XGraphics; returns true when an item overflowed
            // and mPrinting holds it for the next page. Unlike PrintPage there is no page-range
            // cut-off.
            int nextRowY = 0;
            foreach ( ControlTemplateItem item in mTop ) item.MakePdf( graphics, mMarginLeft, mMarginTop );
            foreach ( ControlTemplateItem item in mBottom ) item.MakePdf( graphics, mMarginLeft, GetPageHeight() - mMarginBottom - mBottomHeight );
            if ( mPrinting != null ) nextRowY = 10 - mPrinting.Top;
            foreach ( ControlTemplateItem item in mMain )
            {
                if ( !item.MakePdf( graphics, mMarginLeft, mMarginTop + mTopHeight, GetPageHeight() - mMarginBottom - mBottomHeight, ref nextRowY ) )
                {
                    mPrinting = item;
                    return true;
                }
            }
            return false;
        }
        //----------------------------------------------------------------------------------
        public static void DrawPdfText( XGraphics g, Font f, string text, HorizontalAlignment alligment, int x, int y, int width, int height )
        {
            // The WinForms font size is scaled by 1.389f, with Unicode encoding and automatic
            // embedding. Only Bold is carried over; italic and underline become regular.
            XPdfFontOptions options = new XPdfFontOptions( PdfSharp.Pdf.PdfFontEncoding.Unicode, PdfSharp.Pdf.PdfFontEmbedding.Automatic );
            XFont font = new XFont( f.Name, f.Size * 1.389f, f.Bold ? XFontStyleEx.Bold : XFontStyleEx.Regular, options );
            XTextFormatter textFormatter = new XTextFormatter( g );

            switch ( alligment )
            {
                case HorizontalAlignment.Left:
                    textFormatter.Alignment = XParagraphAlignment.Left;
                    break;
                case HorizontalAlignment.Center:
                    textFormatter.Alignment = XParagraphAlignment.Center;
                    break;
                case HorizontalAlignment.Right:
                    textFormatter.Alignment = XParagraphAlignment.Right;
                    break;
            }

            // XTextFormatter wraps the text inside the rectangle, starting at its top-left corner.
            textFormatter.DrawString( text, font, XBrushes.Black, new XRect( x, y, width, height ), XStringFormats.TopLeft );
        }
        //----------------------------------------------------------------------------------
        public static void DrawPdfText( XGraphics g, Font f, string text, StringAlignment alligment, int x, int y, int width, int height )
        {
            // Same font mapping as the overload above, but the text is also centred vertically
            // using a size measured with the WinForms font.
            XPdfFontOptions options = new XPdfFontOptions( PdfSharp.Pdf.PdfFontEncoding.Unicode, PdfSharp.Pdf.PdfFontEmbedding.Automatic );
            XFont font = new XFont( f.Name, f.Size * 1.389f, f.Bold ? XFontStyleEx.Bold : XFontStyleEx.Regular, options );
            XTextFormatter textFormatter = new XTextFormatter( g );
            SizeF textSize = Helper.MeasureText( text, f );

            switch ( alligment )
            {
                case StringAlignment.Near:
                    textFormatter.Alignment = XParagraphAlignment.Left;
                    break;
                case StringAlignment.Center:
                    textFormatter.Alignment = XParagraphAlignment.Center;
                    break;
                case StringAlignment.Far:
                    textFormatter.Alignment = XParagraphAlignment.Right;
                    // Right-aligned text is moved 2 units to the left.
                    x -= 2;
                    break;
            }

            // The measured height is scaled by the same factor and half the spare space is added
            // to y; height 30 and a measured 15 give (30 − 20.835) / 2 = 4.58, truncated to 4.
            y += (int)( ( height - textSize.Height * 1.389f ) / 2 );

            textFormatter.DrawString( text, font, XBrushes.Black, new XRect( x, y, width, height ), XStringFormats.TopLeft );
        }
        //----------------------------------------------------------------------------------
        /* STATIC */
        //----------------------------------------------------------------------------------
        public static Template Open( string name )
        {
            // An empty name means there is no active template. Both failures show a message and
            // return null, which the static print, preview and PDF helpers turn into false.
            if ( name == "" )
            {
                MessageBox.Show( "Brak aktywnego szablonu!", "Szablon", MessageBoxButtons.OK, MessageBoxIcon.Asterisk );
                return null;
            }

            // Built without a module, so Load succeeds only if the file names one.
            Template template = new Template();

            if ( !template.Load( name ) )
            {
                MessageBox.Show( "Szablon \"" + name + "\" nie został znaleziony!", "Szablon", MessageBoxButtons.OK, MessageBoxIcon.Stop );
                return null;
            }

            return template;
        }
        //----------------------------------------------------------------------------------
        /* MENU */
        //----------------------------------------------------------------------------------
        public static void CreateMenu( ControlModule module, ContextMenuStrip contextMenuStrip )
        {
            // Appends a separator and the "Szablony" submenu to an existing context menu.
            contextMenuStrip.Items.Add( CreateSeparator() );
            contextMenuStrip.Items.Add( CreateMenu( module ) );
        }
        //----------------------------------------------------------------------------------
        public static ToolStripSeparator CreateSeparator()
        {
            return new ToolStripSeparator();
        }
        //----------------------------------------------------------------------------------
        public static ToolStripMenuItem CreateMenu( ControlModule module )
        {
            ToolStripMenuItem menuItemTemplate = new ToolStripMenuItem( "Szablony", Properties.Resources.MenuItemTemplates );
            FillMenu( module, menuItemTemplate );
            return menuItemTemplate;
        }
        //----------------------------------------------------------------------------------
        public static void FillMenu( ControlModule module, ToolStripMenuItem menuItemTemplate )
        {
            // The module is kept in Tag so the click handlers can rebuild this menu and change its
            // active template; the list is rebuilt from scratch on each call.
            menuItemTemplate.Tag = module;
            menuItemTemplate.DropDownItems.Clear();
            menuItemTemplate.DropDownItems.Add( "Utwórz nowy", Properties.Resources.MenuItemTemplateNew, New );

            // Without the folder, only "Utwórz nowy" is shown.
            if ( !Directory.Exists( Settings.mDataPath + mDirectory ) ) return;

            int index = 0;
            string name = "";
            int count = 0;
            bool templateActive = false;
            // Only files named "<module template name> - <display name>.dat" are listed, split at
            // the last " - "; "Raport - Wersja - A.dat" belongs to "Raport - Wersja" and is shown
            // as "A".
            FileInfo[] files = new DirectoryInfo( Settings.mDataPath + mDirectory ).GetFiles( "*.dat" );
            foreach ( FileInfo file in files )
            {
                index = file.Name.LastIndexOf( " - " );
                if ( index == -1 || file.Name.Substring( 0, index ) != module.mTemplateName )
                    continue;
                name = file.Name.Substring( index + 3 );

                // Drops the four-character extension for display; Tag keeps the full file name for
                // the handlers.
                ToolStripMenuItem menuItemFile = new ToolStripMenuItem( name.Remove( name.Length - 4 ) );
                menuItemFile.Tag = file.Name;
                // Handlers find the file through OwnerItem.Tag and the module through
                // OwnerItem.OwnerItem.Tag.
                menuItemFile.DropDownItems.Add( "Ustaw", Properties.Resources.MenuItemChecked, new EventHandler( SetActive ) );
                menuItemFile.DropDownItems.Add( "Edytuj", Properties.Resources.MenuItemTemplateEdit, new EventHandler( Edit ) );
                menuItemFile.DropDownItems.Add( "Podgląd wydruku", Properties.Resources.MenuItemPrintPreview, new EventHandler( PrintPreview ) );
                menuItemFile.DropDownItems.Add( "Drukuj", Properties.Resources.MenuItemPrint, new EventHandler( Print ) );
                menuItemFile.DropDownItems.Add( "Usuń", Properties.Resources.MenuItemRemove, new EventHandler( Remove ) );

                // With no active template set, the first matching file becomes active; a stored
                // name that matches no file is cleared after the loop.
                if ( module.mTemplateActive == "" ) module.mTemplateActive = menuItemFile.Text;
                if ( menuItemFile.Text == module.mTemplateActive )
                {
                    templateActive = true;
                    menuItemFile.Image = Properties.Resources.MenuItemChecked;
                    menuItemFile.Image.Tag = "Active";
                }

                menuItemTemplate.DropDownItems.Add( menuItemFile );
                count++;
            }

            if ( !templateActive ) module.mTemplateActive = "";
            // The separator goes right after "Utwórz nowy" at index 1, and only when at least one
            // file is listed.
            if ( count > 0 ) menuItemTemplate.DropDownItems.Insert( 1, new ToolStripSeparator() );
        }
        //----------------------------------------------------------------------------------
        public static void New( object sender, EventArgs e )
        {
            // sender is "Utwórz nowy", so its OwnerItem is the Szablony menu; the menu is refilled
            // afterwards so that a newly saved file appears.
            ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
            ToolStripMenuItem menuItemTemplate = (ToolStripMenuItem)menuItem.OwnerItem;

            FormTemplateNew formTemplateNew = new FormTemplateNew( menuItemTemplate );
            if ( formTemplateNew.ShowDialog() == DialogResult.OK )
                new FormTemplate( formTemplateNew.mTemplate ).ShowDialog();

            FillMenu( (ControlModule)menuItemTemplate.Tag, menuItemTemplate );
        }
        //----------------------------------------------------------------------------------
        public static void SetActive( object sender, EventArgs e )
        {
            ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
            // sender sits two levels down: its owner is the file item, and that item's owner is
            // the Szablony menu.
            ToolStripMenuItem menuItemTemplate = (ToolStripMenuItem)menuItem.OwnerItem.OwnerItem;

            // Only images carrying a Tag are cleared, and that Tag is how the active marker
            // ("Active", set below and in FillMenu) is found.
            foreach ( ToolStripItem item in ( (ToolStripMenuItem)menuItem.OwnerItem.OwnerItem ).DropDownItems )
                if ( item.Image != null && item.Image.Tag != null )
                    item.Image = null;
            menuItem.OwnerItem.Image = Properties.Resources.MenuItemChecked;
            menuItem.OwnerItem.Image.Tag = "Active";

            ControlModule module = (ControlModule)menuItemTemplate.Tag;
            module.mTemplateActive = menuItem.OwnerItem.Text;
        }
        //----------------------------------------------------------------------------------
        public static void Edit( object sender, EventArgs e )
        {
            // Opens the editor with the file name and display name of the parent file item.
            ToolStripItem menuItem = ( (ToolStripMenuItem)sender ).OwnerItem;
            new FormTemplate( menuItem.Tag.ToString(), menuItem.Text ).ShowDialog();
        }
        //----------------------------------------------------------------------------------
        public static void PrintPreview( object sender, EventArgs e )
        {
            // The parent file item's Tag holds the file name that Open expects.
            PrintPreview( ( (ToolStripMenuItem)sender ).OwnerItem.Tag.ToString() );
        }
        //----------------------------------------------------------------------------------
        public static void Print( object sender, EventArgs e )
        {
            // Not quick, so the print dialog is shown.
            Print( ( (ToolStripMenuItem)sender ).OwnerItem.Tag.ToString(), false );
        }
        //----------------------------------------------------------------------------------
        public static void Remove( object sender, EventArgs e )
        {
            ToolStripMenuItem menuItem = (ToolStripMenuItem)sender;
            ToolStripMenuItem menuItemTemplate = (ToolStripMenuItem)menuItem.OwnerItem.OwnerItem;

            // After confirmation the file is deleted, the active template is cleared if it was
            // this one, and the menu is rebuilt.
            if ( MessageBox.Show( "Czy na pewno chcesz usunąć szablon o nazwie \"" + menuItem.OwnerItem.Text + "\"?", "Szablon", MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.Yes )
            {
                File.Delete( Settings.mDataPath + mDirectory + menuItem.OwnerItem.Tag.ToString() );
                ControlModule module = (ControlModule)menuItemTemplate.Tag;
                if ( module.mTemplateActive == menuItem.OwnerItem.Text ) module.mTemplateActive = "";
                FillMenu( module, menuItemTemplate );
            }
        }
        //----------------------------------------------------------------------------------
    }
    //----------------------------------------------------------------------------------
    public class TemplateSort : IComparer<ControlTemplateItem>
    {
        //----------------------------------------------------------------------------------
        public TemplateSort()
        {
        }
        //----------------------------------------------------------------------------------
        public int Compare( ControlTemplateItem x, ControlTemplateItem y )
        {
            // Ascending by Top. List.Sort is not stable, so items with equal Top may change order.
            return x.Top.CompareTo( y.Top );
        }
        //----------------------------------------------------------------------------------
    }
    //----------------------------------------------------------------------------------
}
