<%@ Page Language="C#" Inherits="UseCustomColumn.WebForm2" AutoEventWireup="false" %>
<html>
<body>
	<form runat="server">
		<asp:DataGrid id="DataGrid1" runat="server" AutoGenerateColumns="false">
			<Columns>
				<asp:EditCommandColumn EditText="Edit" UpdateText="Update" CancelText="Cancel" />
				<asp:BoundColumn DataField="OrderID" HeaderText="OrderID" ReadOnly="true" />
				<asp:BoundColumn DataField="ShipName" HeaderText="ShipName" ReadOnly="true" />
				<asp:BoundColumn DataField="ShipCountry" HeaderText="ShipCountry" ReadOnly="true" />
				<asp:TemplateColumn HeaderText="ShipVia">
					<ItemTemplate><asp:Label runat="server" Text='<%# DataBinder.Eval(Container.DataItem, "ShipVia") %>' /></ItemTemplate>
					<EditItemTemplate><asp:Label runat="server" Text='<%# DataBinder.Eval(Container.DataItem, "ShipVia") %>' /><asp:DropDownList runat="server" /></EditItemTemplate>
				</asp:TemplateColumn>
			</Columns>
		</asp:DataGrid>
	</form>
</body>
</html>
