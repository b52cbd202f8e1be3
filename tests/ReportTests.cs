/*
 * Report tests: a screen's answers to template fields printed into a PDF, and a grid exported as
 * an XML spreadsheet. ReportModule answers the fields and table rows of the template that
 * MakeTemplate builds; MakePdf writes to Export.mFilename, which PdfReader opens and PdfText turns
 * back into text. The editor test drives a text item's context menu through WndProc, and the
 * export test reads the cells written by the Export calls with LINQ to XML. Each file test writes
 * to a new temporary file named with a GUID and deletes it at the end.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Xml.Linq;
using PdfSharp.Pdf;
using PdfSharp.Pdf.Advanced;
using PdfSharp.Pdf.IO;
using Xunit;

namespace PelviRel.Tests
{
    /// <summary>
    /// Reports: a screen's data printed by a template into a PDF, and a screen's grid exported.
    /// </summary>
    public class ReportTests
    {
        /// <summary>
        /// A screen answering the template as the real screens do, from its own rows.
        /// </summary>
        class ReportModule : ControlModule
        {
            /// <summary>
            /// One entry per table row: employee name at index 0, card at index 1.
            /// </summary>
            public List<string[]> mRows = new List<string[]>();

            /// <summary>
            /// Only the group field has a value here; any other field gets an empty string from
            /// this module.
            /// </summary>
            public override string GetTemplateData(string data) { return data == "[#grupa]" ? "Magazyn" : ""; }
            /// <summary>
            /// Returns column 0 for #pracownik and column 1 for #karta; any other column field gets
            /// an empty string from here.
            /// </summary>
            public override string GetTemplateTableData(string table, string data, int row) { return data == "#pracownik" ? mRows[row][0] : data == "#karta" ? mRows[row][1] : ""; }
            /// <summary>
            /// A row exists only for an index from 0 to mRows.Count - 1; with two rows, index 2 is
            /// the first one refused.
            /// </summary>
            public override bool CheckTemplateTableRow(string table, int index) { return index >= 0 && index < mRows.Count; }
        }

        /// <summary>
        /// Builds one text item in the top part and one table in the main part, each from its own
        /// DataStream group, in the given page orientation.
        /// </summary>
        static Template MakeTemplate(ReportModule module, PageOrientation orientation)
        {
            Template template = new Template(module);
            template.mPageOrientation = orientation;
            DataStream stream = new DataStream();
            stream.AddGroup("Text");
            stream.AddData("Position", 0, 0, 700, 30);
            stream.AddData("Text", "Grupa: [#grupa] strona [#strona]", 0);
            stream.EndGroup();
            stream.AddGroup("Table");
            stream.AddData("Position", 0, 10, 700, 60);
            // Table columns, each naming the field passed to GetTemplateTableData and its header
            // text.
            stream.AddData("Column", "#lp", "Lp.", 30, 2);
            stream.AddData("Column", "#pracownik", "Pracownik", 200, 0);
            stream.AddData("Column", "#karta", "Karta", 100, 1);
            stream.EndGroup();
            // mItems[0] and mItems[1] are the two groups in the order they were added: text first,
            // table second.
            template.mTop.Add(new ControlTemplateText((DataStreamGroup)stream.mRoot.mItems[0], template));
            template.mMain.Add(new ControlTemplateTable((DataStreamGroup)stream.mRoot.mItems[1], template));
            return template;
        }

        /// <summary>
        /// The text shown by the PDF's pages: glyph codes read back through the fonts' ToUnicode
        /// maps.
        /// </summary>
        static string PdfText(PdfDocument document)
        {
            // Maps a glyph code, as four hex digits, to the character it shows; it is filled from
            // every object stream, so the maps of all fonts end up in one table.
            Dictionary<string, string> glyphs = new Dictionary<string, string>();
            // Example: a range <0003><0005><0041> maps 0003 to A, 0004 to B and 0005 to C. A code
            // mapped in two fonts keeps the last mapping read.
            foreach (PdfDictionary dictionary in document.Internals.GetAllObjects().OfType<PdfDictionary>())
            {
                if (dictionary.Stream == null) continue;
                // Code page 28591 is ISO-8859-1, which turns each byte into one char, so hex text
                // and stream bytes come through unchanged.
                string map = Encoding.GetEncoding(28591).GetString(dictionary.Stream.UnfilteredValue);
                // bfrange lines: <first glyph><last glyph><first character>
                foreach (Match match in Regex.Matches(map, @"<([0-9A-Fa-f]{4})>\s*<([0-9A-Fa-f]{4})>\s*<([0-9A-Fa-f]{4})>"))
                    for (int glyph = Convert.ToInt32(match.Groups[1].Value, 16); glyph <= Convert.ToInt32(match.Groups[2].Value, 16); glyph++)
                        glyphs[glyph.ToString("X4")] = ((char)(Convert.ToInt32(match.Groups[3].Value, 16) + glyph - Convert.ToInt32(match.Groups[1].Value, 16))).ToString();
            }
            // Text is read only from hex strings shown with Tj; every four hex digits are one
            // glyph, and a code with no mapping becomes a question mark.
            StringBuilder text = new StringBuilder();
            foreach (PdfPage page in document.Pages)
            {
                // CreateSingleContent joins the page's content streams into one, so text spread
                // over several streams is read too.
                string content = Encoding.GetEncoding(28591).GetString(page.Contents.CreateSingleContent().Stream.UnfilteredValue);
                foreach (Match match in Regex.Matches(content, @"<([0-9A-Fa-f]+)>\s*Tj"))
                    for (int i = 0; i + 4 <= match.Groups[1].Value.Length; i += 4)
                        text.Append(glyphs.TryGetValue(match.Groups[1].Value.Substring(i, 4).ToUpper(), out string c) ? c : "?");
                // One line per page, so a value split by a page break does not match.
                text.Append('\n');
            }
            return text.ToString();
        }

        [Fact]
        public void TemplatePdfHoldsTheScreensData()
        {
            ReportModule module = new ReportModule();
            module.mRows.Add(new[] { "Kowalski", "KARTA0042" });
            module.mRows.Add(new[] { "Nowak", "KARTA0043" });
            // Export.mFilename decides where MakePdf writes; a GUID name keeps each run to its own
            // file.
            Export.mFilename = Path.Combine(Path.GetTempPath(), "report-" + Guid.NewGuid() + ".pdf");

            MakeTemplate(module, PageOrientation.Vertical).MakePdf();

            // Import mode opens the file for reading its pages and objects.
            PdfDocument document = PdfReader.Open(Export.mFilename, PdfDocumentOpenMode.Import);
            Assert.Equal(1, document.PageCount);
            string text = PdfText(document);
            foreach (string value in new[] { "Magazyn", "Pracownik", "Kowalski", "KARTA0042", "Nowak", "KARTA0043" })
                Assert.Contains(value, text);
            File.Delete(Export.mFilename);
        }

        /// <summary>
        /// 150 rows on landscape pages must run over more than two pages.
        /// </summary>
        [Fact]
        public void LongTableGoesOnOverPages()
        {
            ReportModule module = new ReportModule();
            // The names Pracownik1 to Pracownik150 are distinct, so counting them shows each row
            // printed once; the header Pracownik has no digits and is not counted.
            for (int i = 1; i <= 150; i++) module.mRows.Add(new[] { "Pracownik" + i, "K" + i });
            Export.mFilename = Path.Combine(Path.GetTempPath(), "report-" + Guid.NewGuid() + ".pdf");

            MakeTemplate(module, PageOrientation.Horizontal).MakePdf();

            PdfDocument document = PdfReader.Open(Export.mFilename, PdfDocumentOpenMode.Import);
            Assert.True(document.PageCount > 2);
            // A first page wider than it is tall shows that Horizontal gives landscape.
            Assert.True(document.Pages[0].Width.Point > document.Pages[0].Height.Point);
            string text = PdfText(document);
            Assert.Contains("Pracownik150", text);
            // Every row once, and the page number counts the pages.
            Assert.Equal(150, Regex.Matches(text, @"Pracownik\d+").Count);
            // The last page's header carries its page number, which equals the page count.
            Assert.Contains("strona" + document.PageCount, text);
            File.Delete(Export.mFilename);
        }

        /// <summary>
        /// A right click on the template editor's text item opens the item's own menu (fields,
        /// alignments, font, remove), not the text box's edit menu.
        /// </summary>
        [Fact]
        public void TextItemRightClickOpensItsOwnMenu()
        {
            // Both fields are private instance fields, one of the item and one of its base class
            // ControlTemplateItem.
            const BindingFlags field = BindingFlags.Instance | BindingFlags.NonPublic;
            ControlTemplateText item = new ControlTemplateText(new Template(new ReportModule()));
            TextBox box = (TextBox)typeof(ControlTemplateText).GetField("textBox", field).GetValue(item);
            ContextMenuStrip menu = (ContextMenuStrip)typeof(ControlTemplateItem).GetField("contextMenuStrip", field).GetValue(item);
            // Set by the strip's Opening event and checked after the form is disposed.
            bool opened = false;
            menu.Opening += (sender, e) => opened = true;
            using (Form form = new Form())
            {
                form.Controls.Add(item);
                // Showing the form creates the handles the message needs.
                form.Show();
                // A right click (WM_CONTEXTMENU) opens the control's ContextMenu, where there is
                // one, before its strip; Mono keeps the text box's own edit menu there, hidden from
                // the property, and would hold the click in that menu's loop.
                Assert.Null(typeof(Control).GetField("context_menu", field).GetValue(box));
                // 0x7B goes straight to the box's WndProc with the box's own handle as the window;
                // an lParam of -1 marks the menu as asked for from the keyboard, with no mouse
                // position.
                typeof(Control).GetMethod("WndProc", field).Invoke(box, new object[] { Message.Create(box.Handle, 0x7B, box.Handle, (IntPtr)(-1)) });
                // Closes the strip the message opened, before the form is disposed.
                menu.Close();
            }
            Assert.True(opened);
        }

        [Fact]
        public void ExportHoldsTheGridsRows()
        {
            // Two columns and two rows; the second name has an ampersand, which must come back as
            // written once the XML is loaded.
            ControlDataView dataView = new ControlDataView();
            dataView.AddColumn("Pracownik", 160, DataType.Text, SortType.Text);
            dataView.AddColumn("Karta", 100, DataType.Text, SortType.Text);
            foreach (string[] values in new[] { new[] { "Kowalski", "0042" }, new[] { "Nowak & Syn", "0043" } })
            {
                DataViewRow row = new DataViewRow();
                row.Add(values[0]);
                row.Add(values[1]);
                dataView.AddRow(row);
            }
            Export.mFilename = Path.Combine(Path.GetTempPath(), "export-" + Guid.NewGuid() + ".xml");

            // The calls run in this order between ExcelBegin and ExcelEnd, and the rows come back
            // in the same order: title, text line, header, then one row per grid row.
            Export.ExcelBegin();
            Export.ExcelSetColumnsSize(dataView);
            Export.ExcelTitle("Karty");
            Export.ExcelText("Grupa: Wszyscy");
            Export.ExcelDataView(dataView);
            Export.ExcelEnd();

            // SpreadsheetML namespace; Row, Cell and Column elements are looked up in it.
            XNamespace ss = "urn:schemas-microsoft-com:office:spreadsheet";
            // Rows with no cells are dropped, so the indexes below count only rows with content.
            List<string[]> rows = XDocument.Load(Export.mFilename).Descendants(ss + "Row")
                .Select(row => row.Elements(ss + "Cell").Select(cell => cell.Value).ToArray()).Where(row => row.Length > 0).ToList();
            Assert.Equal(new[] { "Karty" }, rows[0]);
            Assert.Equal(new[] { "Grupa: Wszyscy" }, rows[1]);
            Assert.Equal(new[] { "Pracownik", "Karta" }, rows[2]);
            Assert.Equal(new[] { "Kowalski", "0042" }, rows[3]);
            Assert.Equal(new[] { "Nowak & Syn", "0043" }, rows[4]);
            // One Column element per grid column, from ExcelSetColumnsSize.
            Assert.Equal(2, XDocument.Load(Export.mFilename).Descendants(ss + "Column").Count());
            File.Delete(Export.mFilename);
        }
    }
}
