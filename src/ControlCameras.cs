/*
 * Manages the list of cameras: each Camera in Camera.mList gets a ControlCamera view in
 * panelCameras and a row in cDataView whose tag is that view, so a selected row leads to both the
 * view and its camera. Adding, editing and removing go through the context menu and the FormCamera
 * dialog. While the module is shown, timerPhoto asks every active camera for a photo once a
 * second, and hiding the module stops it.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;

namespace PelviRel
{
	public partial class ControlCameras : ControlModule
	{
		public ControlCameras()
		{
			InitializeComponent();

			mName = "Cameras";
			mTitle = "Kamery";
		}

		public override void Init()
		{
			// The columns are added before any row, so each row's three cells line up with
			// Aktywna, URL and Opis in that order.
			cDataView.AddColumn( "Aktywna", 50, DataType.Bool, SortType.Text, 0, true, true, false, Align.Center );
			cDataView.AddColumn( "URL", 250, DataType.Text, SortType.Text, 0, true, false, false, Align.Left );
			cDataView.AddColumn( "Opis", 160, DataType.Text, SortType.Text, 0, true, false, false, Align.Left );
			// EventEdit is given the same Edit method that the Edit menu item calls.
			cDataView.EventEdit = Edit;

			foreach( Camera camera in Camera.mList )
				AddCamera( camera );
			cDataView.SortRows();
			cDataView.UpdateData();
		}

		public override void ShowModule()
		{
			base.ShowModule();

			FormMain.mInstance.SetModule( this );
			FormMain.mInstance.toolStripModulePrint.Enabled = false;
			FormMain.mInstance.toolStripModulePrintPreview.Enabled = false;

			timerPhoto.Enabled = true;
		}

		public override void HideModule()
		{
			base.HideModule();

			timerPhoto.Enabled = false;
		}

		/// <summary>
		/// The view is built and added to the panel before its row is created, and the row is
		/// tagged with the view, which is how Edit and the remove handler find the camera again.
		/// </summary>
		private void AddCamera( Camera camera )
		{
			ControlCamera cCamera = new ControlCamera();
			cCamera.Set( camera );
			panelCameras.Controls.Add( cCamera );
			AddRow( cCamera );
		}

		private void AddRow( ControlCamera cCamera )
		{
			DataViewRow row = new DataViewRow( cCamera );
			row.Add( Helper.ToBool( cCamera.mCamera.mActive ) );
			row.Add( cCamera.mCamera.mUrl );
			row.Add( cCamera.mCamera.mDescription );
			cDataView.AddRow( row );
		}

		private void UpdateRow( DataViewRow row, ControlCamera camera )
		{
			row.mCells[ 0 ].mText = Helper.ToBool( camera.mCamera.mActive );
			row.mCells[ 1 ].mText = camera.mCamera.mUrl;
			row.mCells[ 2 ].mText = camera.mCamera.mDescription;
		}

		/// <summary>
		/// FormCamera gets the selected camera itself; after OK the row text, the camera view and
		/// the redrawn row are all refreshed from that object, and nothing is refreshed on Cancel.
		/// </summary>
		private void Edit( object sender, EventArgs e )
		{
			if( cDataView.mSelectedItem == null )
				return;

			ControlCamera cCamera = ( ControlCamera )cDataView.mSelectedItem.mTag;
			FormCamera dlg = new FormCamera( cCamera.mCamera );
			if( dlg.ShowDialog( this ) == DialogResult.OK ) {
				UpdateRow( ( DataViewRow )cDataView.mSelectedItem, cCamera );
				cCamera.Set( cCamera.mCamera );
				cDataView.DrawRow( ( DataViewRow )cDataView.mSelectedItem );
			}
		}

		private void contextMenuStrip_Opening( object sender, CancelEventArgs e )
		{
			menuItemEdit.Enabled = cDataView.mSelection.Count > 0;
			menuItemRemove.Enabled = cDataView.mSelection.Count > 0;
		}

		private void menuItemAdd_Click( object sender, EventArgs e )
		{
			FormCamera dlg = new FormCamera( new Camera() );
			if( dlg.ShowDialog() == DialogResult.OK ) {
				AddCamera( dlg.mCamera );

				cDataView.SortRows();
				cDataView.UpdateData();
			}
		}

		private void menuItemEdit_Click( object sender, EventArgs e )
		{
			Edit( sender, e );
		}

		private void menuItemRemove_Click( object sender, EventArgs e )
		{
			if( MessageBox.Show( this, "Czy na pewno chcesz usunąć kamerę?", "Kamera", MessageBoxButtons.YesNo, MessageBoxIcon.Question ) == DialogResult.Yes ) {

				// Each selected row's camera is deleted, its view is taken off the panel and
				// disposed, and the row is removed; the selection is cleared only after the loop.
				foreach( DataViewRow row in cDataView.mSelection ) {
					ControlCamera cCamera = ( ControlCamera )row.mTag;
					cCamera.mCamera.Delete();
					panelCameras.Controls.Remove( cCamera );
					cCamera.Dispose();
					cDataView.RemoveRow( row );
				}

				cDataView.ClearSelections();
				cDataView.UpdateData();
			}
		}

		/// <summary>
		/// Only cameras with mActive set are asked for a photo on each tick.
		/// </summary>
		private void timerPhoto_Tick(object sender, EventArgs e)
		{
			foreach( Camera camera in Camera.mList )
				if( camera.mActive )
					camera.GetPhoto();
		}
	}
}
