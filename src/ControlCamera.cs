/*
 * Shows one camera's picture inside a frame with a title bar, drag handles and a bottom-right
 * resize grip. Set copies the camera's position, size, title and active flag onto the control.
 * Dragging the title or move handle moves the control and the grip resizes it at a fixed
 * height-to-width ratio. Releasing the left button writes the new position and picture width back
 * to the camera and calls its Update.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
namespace PelviRel
{
public class ControlCamera:UserControl
{
public Camera mCamera;
private PictureBox pictureBox;
private Label labelTitle;
private PictureBox pictureBoxMove;
private PictureBox pictureBoxLeft;
private PictureBox pictureBoxWE;
private PictureBox pictureBoxNS;
private PictureBox pictureBoxNWSE;

int mMouseX = 0;
int mMouseY = 0;
/// <summary>
/// Height-to-width ratio of the designer size, 277/338, used so resizing keeps the frame's
/// proportions.
/// </summary>
float mAspect = 1;

private IContainer components = null;

public ControlCamera()
  {
  InitializeComponent();
  mAspect = (float)Height/ Width;
  }

public void Set(Camera camera)
  {
  mCamera = camera;
  mCamera.mPictureBox = pictureBox;
  labelTitle.Text = mCamera.Description;
  Left = mCamera.mX;
  Top = mCamera.mY;
  // The picture box stretches with the control, so this makes its width equal mSize.
  Width += mCamera.mSize-pictureBox.Width;
  Height = (int)(Width * mAspect);
  Visible = mCamera.mActive;
  }

/// <summary>
/// When no button is held, this records the pointer as the drag anchor. Resizing then grows the
/// width by the horizontal offset from that anchor.
/// </summary>
void resize(object sender, MouseEventArgs e)
  {
  if(e.Button==MouseButtons.Left)
    {
    Width += e.X - mMouseX;
    Height = (int)(Width * mAspect);
    }
  else
    {
    mMouseX = e.X;
    mMouseY = e.Y;
    }
  }

void move(object sender, MouseEventArgs e)
  {
  if(e.Button==MouseButtons.Left)
    {
    int x = Left + e.X - mMouseX;
    int y = Top + e.Y - mMouseY;
    // Clamping resets the anchor so that dragging back starts from the clamped edge rather than
    // jumping.
    if (x < 0)
      {
      x = 0;
      mMouseX = e.X;
      }
    if (y < 0)
      {
      y = 0;
      mMouseY = e.Y;
      }
    Left = x;
    Top = y;
    }
  else
    {
    mMouseX = e.X;
    mMouseY = e.Y;
    }
  }

void mouseUp(object sender, MouseEventArgs e)
  {
  if(e.Button==MouseButtons.Left)
    {
    mCamera.mX = Left;
    mCamera.mY = Top;
    mCamera.mSize = pictureBox.Width;
    mCamera.Update();
    }
  }

protected override void Dispose(bool disposing)
  {
  if(disposing && components!=null)
    components.Dispose();
  base.Dispose(disposing);
  }

private void InitializeComponent()
  {
  labelTitle = new Label();
  pictureBoxNWSE = new PictureBox();
  pictureBoxNS = new PictureBox();
  pictureBoxWE = new PictureBox();
  pictureBoxLeft = new PictureBox();
  pictureBoxMove = new PictureBox();
  pictureBox = new PictureBox();
  ((ISupportInitialize)pictureBoxNWSE).BeginInit();
  ((ISupportInitialize)pictureBoxNS).BeginInit();
  ((ISupportInitialize)pictureBoxWE).BeginInit();
  ((ISupportInitialize)pictureBoxLeft).BeginInit();
  ((ISupportInitialize)pictureBoxMove).BeginInit();
  ((ISupportInitialize)pictureBox).BeginInit();
  SuspendLayout();
  // labelTitle
  labelTitle.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
  labelTitle.BackColor = Color.FromArgb(140, 140, 140);
  labelTitle.Cursor = Cursors.SizeAll;
  labelTitle.Font = new Font("Microsoft Sans Serif", 10F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(238)));
  labelTitle.ForeColor = SystemColors.Control;
  labelTitle.Location = new Point(9, 0);
  labelTitle.Margin = new Padding(0);
  labelTitle.Name = "labelTitle";
  labelTitle.Size = new Size(320, 28);
  labelTitle.TabIndex = 0;
  labelTitle.TextAlign = ContentAlignment.MiddleCenter;
  labelTitle.MouseMove += new MouseEventHandler(move);
  labelTitle.MouseUp += new MouseEventHandler(mouseUp);
  // pictureBoxNWSE
  pictureBoxNWSE.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
  pictureBoxNWSE.BackColor = Color.FromArgb(140, 140, 140);
  pictureBoxNWSE.BackgroundImage = Properties.Resources.ResizeNWSE;
  pictureBoxNWSE.BackgroundImageLayout = ImageLayout.Center;
  pictureBoxNWSE.Cursor = Cursors.SizeNWSE;
  pictureBoxNWSE.Location = new Point(329, 268);
  pictureBoxNWSE.Margin = new Padding(0);
  pictureBoxNWSE.Name = "pictureBoxNWSE";
  pictureBoxNWSE.Size = new Size(9, 9);
  pictureBoxNWSE.TabIndex = 24;
  pictureBoxNWSE.TabStop = false;
  pictureBoxNWSE.MouseMove += new MouseEventHandler(resize);
  pictureBoxNWSE.MouseUp += new MouseEventHandler(mouseUp);
  // pictureBoxNS
  pictureBoxNS.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
  pictureBoxNS.BackColor = Color.FromArgb(140, 140, 140);
  pictureBoxNS.BackgroundImageLayout = ImageLayout.Center;
  pictureBoxNS.Cursor = Cursors.Default;
  pictureBoxNS.Location = new Point(0, 268);
  pictureBoxNS.Margin = new Padding(0);
  pictureBoxNS.Name = "pictureBoxNS";
  pictureBoxNS.Size = new Size(329, 9);
  pictureBoxNS.TabIndex = 23;
  pictureBoxNS.TabStop = false;
  // pictureBoxWE
  pictureBoxWE.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Right;
  pictureBoxWE.BackColor = Color.FromArgb(140, 140, 140);
  pictureBoxWE.BackgroundImageLayout = ImageLayout.Center;
  pictureBoxWE.Cursor = Cursors.Default;
  pictureBoxWE.Location = new Point(329, 0);
  pictureBoxWE.Margin = new Padding(0);
  pictureBoxWE.Name = "pictureBoxWE";
  pictureBoxWE.Size = new Size(9, 268);
  pictureBoxWE.TabIndex = 22;
  pictureBoxWE.TabStop = false;
  // pictureBoxLeft
  pictureBoxLeft.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
  pictureBoxLeft.BackColor = Color.FromArgb(140, 140, 140);
  pictureBoxLeft.Cursor = Cursors.SizeAll;
  pictureBoxLeft.Location = new Point(0, 9);
  pictureBoxLeft.Margin = new Padding(0);
  pictureBoxLeft.Name = "pictureBoxLeft";
  pictureBoxLeft.Size = new Size(9, 259);
  pictureBoxLeft.TabIndex = 21;
  pictureBoxLeft.TabStop = false;
  // pictureBoxMove
  pictureBoxMove.BackColor = Color.FromArgb(140, 140, 140);
  pictureBoxMove.BackgroundImage = Properties.Resources.Move;
  pictureBoxMove.BackgroundImageLayout = ImageLayout.Center;
  pictureBoxMove.Cursor = Cursors.SizeAll;
  pictureBoxMove.Location = new Point(0, 0);
  pictureBoxMove.Margin = new Padding(0);
  pictureBoxMove.Name = "pictureBoxMove";
  pictureBoxMove.Size = new Size(9, 9);
  pictureBoxMove.TabIndex = 20;
  pictureBoxMove.TabStop = false;
  pictureBoxMove.MouseMove += new MouseEventHandler(move);
  pictureBoxMove.MouseUp += new MouseEventHandler(mouseUp);
  // pictureBox
  pictureBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
  pictureBox.BackColor = SystemColors.ControlDark;
  pictureBox.BorderStyle = BorderStyle.FixedSingle;
  pictureBox.Location = new Point(9, 28);
  pictureBox.Margin = new Padding(0);
  pictureBox.Name = "pictureBox";
  pictureBox.Size = new Size(320, 240);
  pictureBox.SizeMode = PictureBoxSizeMode.Zoom;
  pictureBox.TabIndex = 19;
  pictureBox.TabStop = false;
  // ControlCamera
  AutoScaleDimensions = new SizeF(6F, 13F);
  AutoScaleMode = AutoScaleMode.Font;
  Controls.Add(pictureBoxNWSE);
  Controls.Add(pictureBoxNS);
  Controls.Add(pictureBoxWE);
  Controls.Add(pictureBoxLeft);
  Controls.Add(pictureBoxMove);
  Controls.Add(labelTitle);
  Controls.Add(pictureBox);
  DoubleBuffered = true;
  Name = "ControlCamera";
  Size = new Size(338, 277);
  ((ISupportInitialize)pictureBoxNWSE).EndInit();
  ((ISupportInitialize)pictureBoxNS).EndInit();
  ((ISupportInitialize)pictureBoxWE).EndInit();
  ((ISupportInitialize)pictureBoxLeft).EndInit();
  ((ISupportInitialize)pictureBoxMove).EndInit();
  ((ISupportInitialize)pictureBox).EndInit();
  ResumeLayout(false);
  }
}
}
