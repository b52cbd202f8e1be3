using System;
using System.IO;
using System.Security;
using System.Text;
using System.Windows.Forms;

namespace PelviRel
{
    /// <summary>
    /// Export of a screen's table to a file the user picks: an Excel XML spreadsheet (opened by
    /// Excel and LibreOffice) with the screen's title, its filter lines and the table. The file
    /// name is also where Template saves its PDF.
    /// </summary>
    public class Export
    {
        public static string mFilename = "";
        private static StringBuilder mColumns = null;
        private static StringBuilder mRows = null;

        public const string mFilterExcel = "Arkusz XML programu Excel (*.xml)|*.xml";
        public const string mFilterPdf = "Dokument PDF (*.pdf)|*.pdf";

        /// <summary>
        /// A screen's export: its table as a spreadsheet, or its active template as a PDF, which
        /// is made here, so false tells the screen to write no spreadsheet.
        /// </summary>
        public static bool ShowSaveFileDialog()
        {
            if (!ShowSaveFileDialog(mFilterExcel + "|" + mFilterPdf)) return false;
            if (!mFilename.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase)) return true;
            try
            {
                Template.MakePdf(FormMain.mModule.GetTemplateActiveFullname());
            }
            catch (Exception e)
            {
                MessageBox.Show(FormMain.mInstance, "Nie można zapisać pliku \"" + mFilename + "\"!\n" + e.Message, "PDF", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
            return false;
        }

        public static bool ShowSaveFileDialog(string filter)
        {
            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = filter;
            dialog.OverwritePrompt = true;
            dialog.Title = "Zapisz jako";
            if (dialog.ShowDialog(FormMain.mInstance) != DialogResult.OK)
                return false;
            mFilename = dialog.FileName;
            return true;
        }

        //----------------------------------------------------------------------------------
        /* EXCEL */
        //----------------------------------------------------------------------------------
        public static void ExcelBegin()
        {
            mColumns = new StringBuilder();
            mRows = new StringBuilder();
        }

        /// <summary>
        /// Columns as wide as on the screen (pixels to points).
        /// </summary>
        public static void ExcelSetColumnsSize(ControlDataView dataView)
        {
            foreach (DataViewColumn column in dataView.mColumns)
                mColumns.Append("<Column ss:Width=\"" + ( column.mSize * 3 / 4 ) + "\"/>\r\n");
        }

        public static void ExcelTitle(string title)
        {
            ExcelRow("Title", new string[] { title });
            ExcelRow(null, new string[0]);
        }

        public static void ExcelText(string text)
        {
            ExcelRow(null, new string[] { text });
        }

        /// <summary>
        /// The table after an empty line: headers, every row, and the summary row when the
        /// table has one.
        /// </summary>
        public static void ExcelDataView(ControlDataView dataView)
        {
            ExcelRow(null, new string[0]);
            string[] texts = new string[dataView.mColumns.Count];
            for (int i = 0; i < texts.Length; i++) texts[i] = dataView.mColumns[i].mName;
            ExcelRow("Header", texts);
            foreach (DataViewRow row in dataView.mRows)
                ExcelRow(null, GetTexts(row));
            if (dataView.mRowSummary != null)
                ExcelRow("Header", GetTexts(dataView.mRowSummary));
        }

        private static string[] GetTexts(DataViewRow row)
        {
            string[] texts = new string[row.mCells.Count];
            for (int i = 0; i < texts.Length; i++) texts[i] = row.mCells[i].mText;
            return texts;
        }

        private static void ExcelRow(string style, string[] texts)
        {
            mRows.Append("<Row>");
            foreach (string text in texts)
            {
                mRows.Append(style == null ? "<Cell>" : "<Cell ss:StyleID=\"" + style + "\">");
                mRows.Append("<Data ss:Type=\"String\">" + SecurityElement.Escape(text ?? "").Replace("\n", "&#10;") + "</Data></Cell>");
            }
            mRows.Append("</Row>\r\n");
        }

        public static void ExcelEnd()
        {
            StringBuilder text = new StringBuilder();
            text.Append("<?xml version=\"1.0\" encoding=\"utf-8\"?>\r\n");
            text.Append("<?mso-application progid=\"Excel.Sheet\"?>\r\n");
            text.Append("<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\">\r\n");
            text.Append("<Styles>\r\n");
            text.Append("<Style ss:ID=\"Title\"><Font ss:Bold=\"1\" ss:Size=\"14\"/></Style>\r\n");
            text.Append("<Style ss:ID=\"Header\"><Font ss:Bold=\"1\"/><Interior ss:Color=\"#D9D9D9\" ss:Pattern=\"Solid\"/></Style>\r\n");
            text.Append("</Styles>\r\n");
            text.Append("<Worksheet ss:Name=\"Eksport\">\r\n<Table>\r\n");
            text.Append(mColumns);
            text.Append(mRows);
            text.Append("</Table>\r\n</Worksheet>\r\n</Workbook>\r\n");
            try
            {
                File.WriteAllText(mFilename, text.ToString(), new UTF8Encoding(false));
            }
            catch (Exception e)
            {
                MessageBox.Show(FormMain.mInstance, "Nie można zapisać pliku \"" + mFilename + "\"!\n" + e.Message, "Eksport", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
        }
    }
}
