<%@ Page Language="C#" Inherits="UseCustomColumn.WebForm1" AutoEventWireup="false" %>
<%@ Register TagPrefix="mcc" Namespace="MyCustomColumn" Assembly="UseCustomColumn" %>
<html>
<body>
	<form runat="server">
		<asp:DataGrid id="DataGrid1" runat="server" AutoGenerateColumns="false">
			<Columns>
				<asp:EditCommandColumn EditText="Edit" UpdateText="Update" CancelText="Cancel" />
				<asp:BoundColumn DataField="OrderID" HeaderText="OrderID" ReadOnly="true" />
				<asp:BoundColumn DataField="ShipName" HeaderText="ShipName" ReadOnly="true" />
				<asp:BoundColumn DataField="ShipCountry" HeaderText="ShipCountry" ReadOnly="true" />
				<mcc:DropDownColumn DataField="ShipVia" HeaderText="ShipVia" />
			</Columns>
		</asp:DataGrid>
	</form>
</body>
</html>
