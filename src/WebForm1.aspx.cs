/*
 * Lists every row of the Orders table in a DataGrid and lets the user change one order's ShipVia
 * through a drop-down in the grid's fifth column. The first request binds the grid. On postbacks
 * the edit, cancel and update handlers change EditItemIndex and then call BindGrid themselves,
 * because Page_Load does not rebind then. Those handlers run only once a grid has been assigned
 * through the DataGrid1 property.
 */
namespace UseCustomColumn {
	using System;
	using System.Collections;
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
	/// Summary description for WebForm1.
	/// </summary>
	public class WebForm1 : System.Web.UI.Page {

		/// <summary>
		/// Holds the grid behind the DataGrid1 property; assigning this field directly would skip
		/// the handler wiring done in the setter.
		/// </summary>
		[AccessedThroughProperty("DataGrid1")]
		private DataGrid _DataGrid1;

		/// <summary>
		/// Read when each page instance is constructed; if the configuration has no Northwind entry
		/// the indexer yields null and constructing the page throws.
		/// </summary>
		public string ConnStr = System.Configuration.ConfigurationManager.ConnectionStrings["Northwind"].ConnectionString;

		public WebForm1() {
			this.Init += new EventHandler(Page_Init);
			this.Load += new EventHandler(Page_Load);
		}

		protected virtual DataGrid DataGrid1 {
			get {
				return _DataGrid1;
			}
			// Detaches the three command handlers from the old grid before attaching them to the
			// new one, so reassigning never doubles a subscription; Synchronized locks the page
			// instance during the swap.
			[MethodImpl(MethodImplOptions.Synchronized)]
			set {
				if (_DataGrid1 != null) {
					_DataGrid1.UpdateCommand -= new DataGridCommandEventHandler(DataGrid1_UpdateCommand);
					_DataGrid1.CancelCommand -= new DataGridCommandEventHandler(DataGrid1_CancelCommand);
					_DataGrid1.EditCommand -= new DataGridCommandEventHandler(DataGrid1_EditCommand);
				}
				_DataGrid1 = value;
				if (_DataGrid1 != null) {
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
		/// On postbacks the grid restores its rows from view state, so the command handlers do
		/// their own rebinding after changing EditItemIndex.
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
			// Get a reference to our DropDownColumn
			DropDownColumn dropdown = (DropDownColumn)DataGrid1.Columns[4];
			// Create a custom arraylist for the dropdown list. Name of
			// shipping companies.
			ArrayList items = new ArrayList();
			// The cast above requires the grid's fifth column to be a DropDownColumn. Its item
			// list is rebuilt on every bind, before DataGrid1.DataBind, so the list is present
			// whenever a row renders in edit mode.
			items.Add("Shipping Company A");
			items.Add("Shipping Company B");
			items.Add("Shipping Company C");
			// Set the DataSource property
			dropdown.DataSource = items;
			
			string strSQL = "SELECT OrderID, ShipName, ShipCountry, ShipVia FROM Orders";
			// Create the data adapter.
			SqlDataAdapter myComm = new SqlDataAdapter(strSQL, ConnStr);
			
			// Create DataSet and fill it
			DataSet ds = new DataSet();
			myComm.Fill(ds, "Orders");

			// Bind the DataGrid
			DataGrid1.DataSource = ds.Tables["Orders"].DefaultView;
			// The row whose index equals EditItemIndex renders with edit controls; -1 renders
			// every row read-only.
			DataGrid1.DataBind();
		}

		private void DataGrid1_EditCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e) {
			// ItemIndex is the clicked row's position among the grid's items, for example 2 for
			// the third row; it must be set before BindGrid so that row renders in edit mode.
			DataGrid1.EditItemIndex = e.Item.ItemIndex;
			this.BindGrid();
		}

		private void DataGrid1_CancelCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e) {
			// -1 matches no row, so the rebind shows every row read-only and drops any unsaved
			// change.
			DataGrid1.EditItemIndex = -1;
			this.BindGrid();
		}

		/// <summary>
		/// Expects the drop-down as the first control of cell 4 and the OrderID as plain text in
		/// cell 1; Int32.Parse throws if that cell is empty or not a number.
		/// </summary>
		private void DataGrid1_UpdateCommand(object source, System.Web.UI.WebControls.DataGridCommandEventArgs e) {
			// Get the DropDownList in the DropDownColumn
			DropDownList list = (DropDownList)e.Item.Cells[4].Controls[0];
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
			
			// Both values go in as parameters rather than being joined into the SQL text; an
			// OrderID with no match updates zero rows without error.
			myComm.Parameters.Add(new SqlParameter("@ID", rowid));
			
			// Open connection, update, close connection
			myConn.Open();
			try {
				// If the UPDATE throws, finally still closes the connection, but the exception
				// propagates, so the EditItemIndex reset and rebind below are skipped.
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
