<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="Default.aspx.cs" Inherits="WebApplication3.Default" %>

<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Empleados</title>
</head>
<body>
    <form id="form1" runat="server">
        <div>
            <asp:Button ID="btnEliminar" runat="server" Text="Eliminar" OnClick="btnEliminar_Click" />
        </div>
        <div>
            <asp:Label ID="Label1" runat="server" Text="Clave" AssociatedControlID="txID" />
            <asp:TextBox ID="txID" runat="server" />
            <asp:Button ID="Button1" runat="server" Text="Buscar" OnClick="Button1_Click" />
        </div>
        <div>
            <asp:Label ID="Label2" runat="server" Text="Nombre" AssociatedControlID="Nombre" />
            <asp:TextBox ID="Nombre" runat="server" />
        </div>
        <div>
            <asp:Label ID="Label3" runat="server" Text="Apellido paterno" AssociatedControlID="ApPaterno" />
            <asp:TextBox ID="ApPaterno" runat="server" />
        </div>
        <div>
            <asp:Label ID="Label4" runat="server" Text="Apellido materno" AssociatedControlID="ApMaterno" />
            <asp:TextBox ID="ApMaterno" runat="server" />
        </div>
        <div>
            <asp:Label ID="Label5" runat="server" Text="Sueldo" AssociatedControlID="Money" />
            <asp:TextBox ID="Money" runat="server" />
        </div>
        <div>
            <asp:Label ID="Label7" runat="server" Text="Departamento" AssociatedControlID="DropDownList1" />
            <asp:DropDownList ID="DropDownList1" runat="server" />
        </div>
        <div>
            <asp:Label ID="Label6" runat="server" Text="Fecha de nacimiento" />
            <asp:Calendar ID="Calendar1" runat="server" />
        </div>
        <div>
            <asp:Button ID="btnCrear" runat="server" Text="Crear" OnClick="btnCrear_Click" />
            <asp:Button ID="btnModificar" runat="server" Text="Modificar" OnClick="btnModificar_Click" />
            <asp:Button ID="btnCancelar" runat="server" Text="Cancelar" OnClick="btnCancelar_Click" />
            <asp:Button ID="btnNuevo" runat="server" Text="Nuevo" OnClick="btnNuevo_Click" />
        </div>
        <asp:GridView ID="gvDatos" runat="server" AutoGenerateColumns="False" OnRowCommand="gvDatos_RowCommand"
            EmptyDataText="No hay empleados registrados.">
            <Columns>
                <asp:BoundField DataField="Clave_Emp" HeaderText="Clave" />
                <asp:BoundField DataField="Nombre" HeaderText="Nombre" />
                <asp:BoundField DataField="ApPaterno" HeaderText="Apellido paterno" />
                <asp:BoundField DataField="ApMaterno" HeaderText="Apellido materno" />
                <asp:BoundField DataField="Sueldo" HeaderText="Sueldo" />
                <asp:BoundField DataField="FecNac" HeaderText="Fecha de nacimiento" DataFormatString="{0:d}" />
                <asp:BoundField DataField="Departamento" HeaderText="Departamento" />
                <asp:TemplateField>
                    <ItemTemplate>
                        <asp:Button runat="server" Text="Editar" CommandName="Editar" />
                    </ItemTemplate>
                </asp:TemplateField>
                <asp:TemplateField>
                    <ItemTemplate>
                        <asp:Button runat="server" Text="Eliminar" CommandName="Eliminar" />
                    </ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
        <asp:Label ID="lblResultado" runat="server" />
    </form>
</body>
</html>
