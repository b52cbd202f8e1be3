using System.Drawing;
using System.Windows.Forms;

#nullable disable

namespace PelviRel;

partial class ControlEmployees
{
    private Label                labelGroup;
    private ContextMenuStrip     contextMenuStrip;
    private ToolStripMenuItem    menuItemAdd;
    private ToolStripMenuItem    menuItemEdit;
    private ToolStripMenuItem    menuItemRemove;
    private ControlDataView      cDataView;
    private Button               buttonGroup;
    private ToolStripSeparator   menuItemSeparatorOne;
    private ToolStripMenuItem    menuItemPrint;
    private ToolStripMenuItem    menuItemPrintPreview;
    private ToolStripMenuItem    menuItemExport;
    private ToolStripSeparator   toolStripSeparatorTwo;
    private Label                labelQuantityEmployees;
    private Label                labelSearch;
    private Button               buttonSearchClear;
    private TextBox              textBoxSearch;

    private System.ComponentModel.IContainer components = null;

    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
        components             = new System.ComponentModel.Container();
        contextMenuStrip       = new ContextMenuStrip(components);
        menuItemAdd            = new ToolStripMenuItem();
        menuItemEdit           = new ToolStripMenuItem();
        menuItemRemove         = new ToolStripMenuItem();
        menuItemSeparatorOne   = new ToolStripSeparator();
        menuItemExport         = new ToolStripMenuItem();
        toolStripSeparatorTwo  = new ToolStripSeparator();
        menuItemPrintPreview   = new ToolStripMenuItem();
        menuItemPrint          = new ToolStripMenuItem();
        labelGroup             = new Label();
        cDataView              = new ControlDataView();
        buttonGroup            = new Button();
        labelQuantityEmployees = new Label();
        labelSearch            = new Label();
        buttonSearchClear      = new Button();
        textBoxSearch          = new TextBox();
        contextMenuStrip.SuspendLayout();
        SuspendLayout();
        // 
        // contextMenuStrip
        // 
        contextMenuStrip.Items.AddRange(new ToolStripItem[] {
            menuItemAdd,
            menuItemEdit,
            menuItemRemove,
            menuItemSeparatorOne,
            menuItemExport,
            toolStripSeparatorTwo,
            menuItemPrintPreview,
            menuItemPrint});
        contextMenuStrip.Name     = "contextMenuStrip";
        contextMenuStrip.Size     = new Size(168, 148);
        contextMenuStrip.Opening += contextMenuStrip_Opening;
        // 
        // menuItemAdd
        // 
        menuItemAdd.Image        = global::PelviRel.Properties.Resources.MenuItemAdd;
        menuItemAdd.Name         = "menuItemAdd";
        menuItemAdd.ShortcutKeys = Keys.Insert;
        menuItemAdd.Size         = new Size(167, 22);
        menuItemAdd.Text         = "Dodaj";
        menuItemAdd.Click       += menuItemAdd_Click;
        // 
        // menuItemEdit
        // 
        menuItemEdit.Image  = global::PelviRel.Properties.Resources.MenuItemEdit;
        menuItemEdit.Name   = "menuItemEdit";
        menuItemEdit.Size   = new Size(167, 22);
        menuItemEdit.Text   = "Edytuj";
        menuItemEdit.Click += menuItemEdit_Click;
        // 
        // menuItemRemove
        // 
        menuItemRemove.Image        = global::PelviRel.Properties.Resources.MenuItemRemove;
        menuItemRemove.Name         = "menuItemRemove";
        menuItemRemove.ShortcutKeys = Keys.Delete;
        menuItemRemove.Size         = new Size(167, 22);
        menuItemRemove.Text         = "Usuń";
        menuItemRemove.Click       += menuItemRemove_Click;
        // 
        // menuItemSeparatorOne
        // 
        menuItemSeparatorOne.Name = "menuItemSeparatorOne";
        menuItemSeparatorOne.Size = new Size(164, 6);
        // 
        // menuItemExport
        // 
        menuItemExport.Image        = global::PelviRel.Properties.Resources.MenuItemExport;
        menuItemExport.Name         = "menuItemExport";
        menuItemExport.ShortcutKeys = Keys.Control | Keys.E;
        menuItemExport.Size         = new Size(167, 22);
        menuItemExport.Text         = "Eksportuj";
        menuItemExport.Click       += menuItemExport_Click;
        // 
        // toolStripSeparatorTwo
        // 
        toolStripSeparatorTwo.Name = "toolStripSeparatorTwo";
        toolStripSeparatorTwo.Size = new Size(164, 6);
        // 
        // menuItemPrintPreview
        // 
        menuItemPrintPreview.Image        = global::PelviRel.Properties.Resources.MenuItemPrintPreview;
        menuItemPrintPreview.ImageScaling = ToolStripItemImageScaling.None;
        menuItemPrintPreview.Name         = "menuItemPrintPreview";
        menuItemPrintPreview.Size         = new Size(167, 22);
        menuItemPrintPreview.Text         = "Podgląd wydruku";
        menuItemPrintPreview.Click       += menuItemPrintPreview_Click;
        // 
        // menuItemPrint
        // 
        menuItemPrint.Image        = global::PelviRel.Properties.Resources.MenuItemPrint;
        menuItemPrint.ImageScaling = ToolStripItemImageScaling.None;
        menuItemPrint.Name         = "menuItemPrint";
        menuItemPrint.ShortcutKeys = Keys.Control | Keys.P;
        menuItemPrint.Size         = new Size(167, 22);
        menuItemPrint.Text         = "Drukuj";
        menuItemPrint.Click       += menuItemPrint_Click;
        // 
        // labelGroup
        // 
        labelGroup.Location  = new Point(5, 13);
        labelGroup.Margin    = new Padding(5);
        labelGroup.Name      = "labelGroup";
        labelGroup.Size      = new Size(60, 13);
        labelGroup.TabIndex  = 4;
        labelGroup.Text      = "Grupa";
        labelGroup.TextAlign = ContentAlignment.MiddleRight;
        // 
        // cDataView
        // 
        cDataView.Anchor           = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        cDataView.BorderStyle      = BorderStyle.FixedSingle;
        cDataView.ContextMenuStrip = contextMenuStrip;
        cDataView.Location         = new Point(3, 39);
        cDataView.Margin           = new Padding(3, 3, 3, 0);
        cDataView.Name             = "cDataView";
        cDataView.Size             = new Size(634, 254);
        cDataView.TabIndex         = 6;
        // 
        // buttonGroup
        // 
        buttonGroup.Location                = new Point(70, 8);
        buttonGroup.Margin                  = new Padding(0);
        buttonGroup.Name                    = "buttonGroup";
        buttonGroup.Size                    = new Size(180, 23);
        buttonGroup.TabIndex                = 8;
        buttonGroup.TextAlign               = ContentAlignment.MiddleLeft;
        buttonGroup.UseVisualStyleBackColor = true;
        // 
        // labelQuantityEmployees
        // 
        labelQuantityEmployees.Anchor    = AnchorStyles.Top | AnchorStyles.Right;
        labelQuantityEmployees.Location  = new Point(480, 13);
        labelQuantityEmployees.Margin    = new Padding(5);
        labelQuantityEmployees.Name      = "labelQuantityEmployees";
        labelQuantityEmployees.Size      = new Size(155, 13);
        labelQuantityEmployees.TabIndex  = 9;
        labelQuantityEmployees.Text      = "Liczba pracowników: 100";
        labelQuantityEmployees.TextAlign = ContentAlignment.MiddleRight;
        // 
        // labelSearch
        // 
        labelSearch.Anchor    = AnchorStyles.Bottom | AnchorStyles.Left;
        labelSearch.Location  = new Point(6, 300);
        labelSearch.Margin    = new Padding(5, 5, 0, 5);
        labelSearch.Name      = "labelSearch";
        labelSearch.Size      = new Size(60, 13);
        labelSearch.TabIndex  = 15;
        labelSearch.Text      = "Wyszukaj";
        labelSearch.TextAlign = ContentAlignment.MiddleRight;
        // 
        // buttonSearchClear
        // 
        buttonSearchClear.Anchor                  = AnchorStyles.Bottom | AnchorStyles.Right;
        buttonSearchClear.Enabled                 = false;
        buttonSearchClear.Image                   = global::PelviRel.Properties.Resources.MenuItemRemove;
        buttonSearchClear.Location                = new Point(616, 296);
        buttonSearchClear.Name                    = "buttonSearchClear";
        buttonSearchClear.Size                    = new Size(22, 22);
        buttonSearchClear.TabIndex                = 14;
        buttonSearchClear.UseVisualStyleBackColor = true;
        buttonSearchClear.Click                  += buttonSearchClear_Click;
        // 
        // textBoxSearch
        // 
        textBoxSearch.Anchor       = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
        textBoxSearch.BackColor    = SystemColors.Control;
        textBoxSearch.Font         = new Font("Microsoft Sans Serif", 8.25F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
        textBoxSearch.Location     = new Point(69, 297);
        textBoxSearch.Margin       = new Padding(3, 3, 0, 3);
        textBoxSearch.Name         = "textBoxSearch";
        textBoxSearch.Size         = new Size(544, 20);
        textBoxSearch.TabIndex     = 13;
        textBoxSearch.TextChanged += textBoxSearch_TextChanged;
        // 
        // ControlEmployees
        // 
        AutoScaleDimensions = new SizeF(6F, 13F);
        Controls.Add(labelSearch);
        Controls.Add(buttonSearchClear);
        Controls.Add(textBoxSearch);
        Controls.Add(labelQuantityEmployees);
        Controls.Add(buttonGroup);
        Controls.Add(cDataView);
        Controls.Add(labelGroup);
        Name = "ControlEmployees";
        Size = new Size(640, 320);
        contextMenuStrip.ResumeLayout(false);
        ResumeLayout(false);
        PerformLayout();
    }
}
