namespace MyCustomColumn {
	using System;
	using System.Collections;
	using System.Web.UI;
	using System.Web.UI.WebControls;

	/// <summary>
	/// A DataGrid column that shows a field, and edits it in a DropDownList
	/// whose entry i stands for the value i+1.
	/// </summary>
	public class DropDownColumn : DataGridColumn {
		///<summary>
		/// The entries of the DropDownList
		///</summary>
		public ICollection DataSource { get; set; }

		///<summary>
		/// The field that the column shows
		///</summary>
		public string DataField { get; set; }

		public override void InitializeCell(TableCell cell, int columnIndex, ListItemType itemType) {
			base.InitializeCell(cell, columnIndex, itemType);
			// The edited row holds the DropDownList as the cell's first control
			if (itemType == ListItemType.EditItem) {
				cell.Controls.Add(new DropDownList());
			}
			// Rows with data get their value while the grid binds
			if (itemType != ListItemType.Header && itemType != ListItemType.Footer) {
				cell.DataBinding += new EventHandler(this.Cell_DataBinding);
			}
		}

		private void Cell_DataBinding(object sender, EventArgs e) {
			TableCell cell = (TableCell)sender;
			DataGridItem item = (DataGridItem)cell.NamingContainer;
			string value = Convert.ToString(DataBinder.Eval(item.DataItem, this.DataField));
			if (item.ItemType != ListItemType.EditItem) {
				cell.Text = value;
				return;
			}
			// Fill the list now, so that view state carries its items to the Update postback
			DropDownList list = (DropDownList)cell.Controls[0];
			int id = 1;
			foreach (object entry in this.DataSource) {
				list.Items.Add(new ListItem(entry.ToString(), (id++).ToString()));
			}
			// Select the item of the row's current value
			ListItem current = list.Items.FindByValue(value);
			if (current != null) {
				current.Selected = true;
			}
		}
	}
}
