/*
 * Shows every Orders row in a DataGrid and lets the user change one order's ShipVia through a
 * drop-down inside a template column, filled from the Shippers table. Each bind raises
 * ItemDataBound per row. For the row in edit mode, DataGrid1_ItemDataBound queries the shippers,
 * binds them to that row's list and preselects the entry matching the order's current ShipVia. The
 * update handler reads the chosen ShipperID back from the same control, writes it to the order and
 * returns the grid to read-only mode.
 */
namespace UseCustomColumn {
	using System;
	using System.Data;
	using System.Data.SqlClient;
	using System.Runtime.CompilerServices;
	using System.Web;
	using System.Web.UI;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	using MyCustomColumn;
	using Microsoft.VisualBasic;
	using Microsoft.VisualBasic.CompilerServices;

	/// <summary>
	/// Summary description for WebForm2.
	/// </summary>
	public class WebForm2 : System.Web.UI.Page {
		[AccessedThroughProperty("DataGrid1")]
		private DataGrid _DataGrid1;

		/// <summary>
		/// Read when each page instance is constructed; a missing Northwind entry makes the indexer
		/// yield null and construction throw.
		/// </summary>
		public string ConnStr = System.Configuration.ConfigurationManager.ConnectionStrings["Northwind"].ConnectionString;

		private object designerPlaceholderDeclaration;

		public WebForm2() {
			this.Init += new EventHandler(Page_Init);
			this.Load += new EventHandler(Page_Load);
		}

		protected virtual DataGrid DataGrid1 {
			get {
				return _DataGrid1;
			}
			// Besides the three command handlers, the setter attaches ItemDataBound, without which
			// the edit row's drop-down would stay empty.
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				if (_DataGrid1 != null) {
					_DataGrid1.ItemDataBound -= new DataGridItemEventHandler(DataGrid1_ItemDataBound);
					_DataGrid1.UpdateCommand -= new DataGridCommandEventHandler(DataGrid1_UpdateCommand);
					_DataGrid1.CancelCommand -= new DataGridCommandEventHandler(DataGrid1_CancelCommand);
					_DataGrid1.EditCommand -= new DataGridCommandEventHandler(DataGrid1_EditCommand);
				}
				_DataGrid1 = value;
				if (_DataGrid1 != null) {
					_DataGrid1.ItemDataBound += new DataGridItemEventHandler(DataGrid1_ItemDataBound);
					_DataGrid1.UpdateCommand += new DataGridCommandEventHandler(DataGrid1_UpdateCommand);
					_DataGrid1.CancelCommand += new DataGridCommandEventHandler(DataGrid1_CancelCommand);
					_DataGrid1.EditCommand += new DataGridCommandEventHandler(DataGrid1_EditCommand);
				}
			}
		}
		#region Web Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		[System.Diagnostics.DebuggerStepThrough()]
		private void InitializeComponent() {    

		}
		
		private void Page_Init(object sender, EventArgs e) {
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
		}
		#endregion

		/// <summary>
		/// Postbacks rely on view state; the edit, cancel and update handlers rebind after changing
		/// EditItemIndex.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e) {
			// Bind only on the first request.
			if (!this.IsPostBack) {
				this.BindGrid();
			}
		}

		///<summary>
		/// Gets data to bind to the DataGrid
		///</summary>
		public void BindGrid() {
			// ShipVia must stay in this select list, because DataGrid1_ItemDataBound reads it from
			// each bound row to choose the preselected shipper.
			string strSQL = "SELECT OrderID, ShipName, ShipCountry, ShipVia FROM Orders";
			// Create the data adapter.
			SqlDataAdapter myComm = new SqlDataAdapter(strSQL, ConnStr);
			
			// Create DataSet and fill it
			DataSet ds = new DataSet();
			myComm.Fill(ds, "Orders");

			// Bind the DataGrid
			DataGrid1.DataSource = ds.Tables["Orders"].DefaultView;
			// DataBind raises ItemDataBound once for every row, which is where the edit row's
			// drop-down gets filled.
			DataGrid1.DataBind();
		}

		/// <summary>
		/// Only the single row at EditItemIndex passes the type check, so the Shippers query runs
		/// at most once per bind.
		/// </summary>
		private void DataGrid1_ItemDataBound(object sender, DataGridItemEventArgs e) {
		    // Our TemplateColumn has a Label first and then a DropDownList
			// so go by the index of the Controls collection
			if (e.Item.ItemType == ListItemType.EditItem) {
				// Get a reference to the current bound row
				DataRowView view = (DataRowView)e.Item.DataItem;
				// Cast the value to a string so we can match it against the
				// drop down list
				string shipvia = Conversions.ToString(view["ShipVia"]);
				
				// Get a reference to DropDownList in the TemplateColumn
				DropDownList list = (DropDownList)e.Item.Cells[4].Controls[1];

				// Create a new SQL call to get the shipper names.
				string strSQL2 = "SELECT ShipperID, CompanyName FROM Shippers ORDER BY ShipperID";
				// A fresh adapter and DataSet per call; Fill opens and closes the connection on
				// its own.
				SqlDataAdapter myComm2 = new SqlDataAdapter(strSQL2, ConnStr);
				// Fill the dataset
				DataSet ds2 = new DataSet();
				myComm2.Fill(ds2, "Shippers");
				// Bind the data to the dropdown list
				list.DataSource = ds2.Tables["Shippers"].DefaultView;
				list.DataTextField = "CompanyName";
				// ShipperID becomes each item's value, which the update handler later reads
				// through SelectedValue and converts to int.
				list.DataValueField = "ShipperID";
				list.DataBind();
				// Grab a reference to the default ListItem
				// based on the ShipVia value
				ListItem item = list.Items.FindByValue(shipvia);
				// Ensure there is not a null value before setting
				if (item != null) {
					// FindByValue compares strings, so a ShipVia of 3 matches the item whose
					// ShipperID is "3"; with no match the list keeps its default selection.
					item.Selected = true;
				}
			}
		}

		private void DataGrid1_EditCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e) {
			// Setting the index before BindGrid makes that row render in edit mode and triggers
			// the drop-down fill in DataGrid1_ItemDataBound.
			DataGrid1.EditItemIndex = e.Item.ItemIndex;
			this.BindGrid();
		}

		private void DataGrid1_CancelCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e) {
			// -1 matches no row, so every row renders read-only again.
			DataGrid1.EditItemIndex = -1;
			this.BindGrid();
		}

		/// <summary>
		/// Control index 1 must match the one DataGrid1_ItemDataBound uses, or the cast throws;
		/// Int32.Parse below throws if cell 1 is empty or not a number.
		/// </summary>
		private void DataGrid1_UpdateCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e) {
			// Get the TemplateColumn that has the DropDownList in it
			DropDownList list = (DropDownList)e.Item.Cells[4].Controls[1];
			// Get the selected ID
			int id = Conversions.ToInteger(list.SelectedValue);
			// Get the ID of the row
			int rowid = Int32.Parse(e.Item.Cells[1].Text);
			
			// Create SQL to update
			string strUpdateSQL = "UPDATE Orders SET ShipVia=@Ship WHERE OrderID=@ID";
			SqlConnection myConn = new SqlConnection(ConnStr);
			SqlCommand myComm = new SqlCommand(strUpdateSQL, myConn);
			
			// Add parameters
			myComm.Parameters.Add(new SqlParameter("@Ship", id));
			
			// Both values are passed as parameters, not joined into the SQL text; an unmatched
			// OrderID updates zero rows without error.
			myComm.Parameters.Add(new SqlParameter("@ID", rowid));
			
			// Open connection, update, close connection
			myConn.Open();
			try {
				// On failure finally closes the connection, but the exception propagates, so the
				// row stays in edit mode and no rebind happens.
				myComm.ExecuteNonQuery();
			} finally {
				myConn.Close();
			}

			// Set the EditItemIndex to a negative value
			DataGrid1.EditItemIndex = -1;
			// Rebind the Grid
			this.BindGrid();
		}

	}
}
