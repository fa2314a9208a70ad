<%@ Page Title="Home" Language="C#" MasterPageFile="~/Site.Master" AutoEventWireup="true" Inherits="RequiredBoundFieldDemo._Default" %>
<%@ Register TagPrefix="demo" Namespace="RequiredBoundFieldDemo.Controls" Assembly="RequiredBoundFieldDemo" %>
<asp:Content ID="BodyContent" ContentPlaceHolderID="MainContent" runat="server">
    <asp:GridView ID="sampleGridView" runat="server" AutoGenerateColumns="false" DataKeyNames="Id"
        OnRowEditing="sampleGridView_RowEditing" OnRowUpdating="sampleGridView_RowUpdating"
        OnRowCancelingEdit="sampleGridView_RowCancelingEdit">
        <Columns>
            <asp:CommandField ShowEditButton="true" />
            <asp:BoundField DataField="Id" HeaderText="Id" ReadOnly="true" />
            <demo:RequiredBoundField DataField="RequiredText" HeaderText="RequiredText" />
            <demo:RequiredBoundField DataField="RequiredInteger" HeaderText="RequiredInteger" NumericType="Integer" />
            <demo:RequiredBoundField DataField="RequiredDecimal" HeaderText="RequiredDecimal" NumericType="Decimal" />
            <asp:BoundField DataField="CreatedBy" HeaderText="CreatedBy" ReadOnly="true" />
            <asp:BoundField DataField="CreateTime" HeaderText="CreateTime" ReadOnly="true" />
        </Columns>
    </asp:GridView>
</asp:Content>
