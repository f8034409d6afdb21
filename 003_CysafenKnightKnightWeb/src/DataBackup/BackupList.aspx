<%@ Page Language="C#" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>自动备份列表</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><a href="Index.aspx">数据备份</a> &gt; 自动备份列表 | <a href="AddBackup.aspx">添加自动备份</a></p>
        <asp:ObjectDataSource ID="dsBackup" runat="server" TypeName="Cysafen.Knight.WebServicesHelp.DB"
            SelectMethod="GetBackupList" DeleteMethod="DeleteBackup">
            <DeleteParameters>
                <asp:Parameter Name="id" Type="Int32" />
            </DeleteParameters>
        </asp:ObjectDataSource>
        <asp:GridView ID="gvBackup" runat="server" DataSourceID="dsBackup" DataKeyNames="Id" AutoGenerateColumns="false"
            EmptyDataText="还没有自动备份">
            <Columns>
                <asp:BoundField DataField="Name" HeaderText="名称" />
                <asp:BoundField DataField="DBName" HeaderText="数据库" />
                <asp:BoundField DataField="ExecTime" HeaderText="执行时间" />
                <asp:BoundField DataField="Command" HeaderText="备份目录/文件" />
                <asp:BoundField DataField="EndTime" HeaderText="上次备份" />
                <asp:TemplateField HeaderText="状态">
                    <ItemTemplate><%# (int)Eval("IsBackUp") == 2 ? "已备份" : "未备份" %></ItemTemplate>
                </asp:TemplateField>
                <asp:CommandField ShowDeleteButton="true" DeleteText="删除" />
            </Columns>
        </asp:GridView>
    </form>
</body>
</html>
