<%@ Page Language="C#" AutoEventWireup="true" CodeBehind="AddBackup.aspx.cs" Inherits="Cysafen.Knight.KnightWeb.DataBackup.AddBackup" %>
<%@ Register TagPrefix="knight" Namespace="Cysafen.Knight.KnightWeb.Controls" Assembly="Cysafen.Knight.KnightWeb" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>添加自动备份</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Panel ID="pnlNav" runat="server">
            <a href="Index.aspx">数据备份</a> &gt; <a href="BackupList.aspx">自动备份列表</a> &gt; 添加自动备份
        </asp:Panel>
        <p>数据库类型:
            <asp:DropDownList ID="drDbType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="drDbType_SelectedIndexChanged" /></p>
        <p>数据库: <asp:DropDownList ID="drDbList" runat="server" /></p>
        <p>备份周期:
            <asp:DropDownList ID="drBackupType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="drBackupType_SelectedIndexChanged">
                <asp:ListItem>每天</asp:ListItem>
                <asp:ListItem>每周</asp:ListItem>
                <asp:ListItem>指定某个时间</asp:ListItem>
            </asp:DropDownList>
            <knight:Calendar ID="txtExeTime" runat="server" />
            <asp:DropDownList ID="drSelect" runat="server">
                <asp:ListItem Value="1">星期一</asp:ListItem>
                <asp:ListItem Value="2">星期二</asp:ListItem>
                <asp:ListItem Value="3">星期三</asp:ListItem>
                <asp:ListItem Value="4">星期四</asp:ListItem>
                <asp:ListItem Value="5">星期五</asp:ListItem>
                <asp:ListItem Value="6">星期六</asp:ListItem>
                <asp:ListItem Value="0">星期日</asp:ListItem>
            </asp:DropDownList>
            <asp:DropDownList ID="drHour" runat="server">
                <asp:ListItem>00</asp:ListItem>
                <asp:ListItem>01</asp:ListItem>
                <asp:ListItem>02</asp:ListItem>
                <asp:ListItem>03</asp:ListItem>
                <asp:ListItem>04</asp:ListItem>
                <asp:ListItem>05</asp:ListItem>
                <asp:ListItem>06</asp:ListItem>
                <asp:ListItem>07</asp:ListItem>
                <asp:ListItem>08</asp:ListItem>
                <asp:ListItem>09</asp:ListItem>
                <asp:ListItem>10</asp:ListItem>
                <asp:ListItem>11</asp:ListItem>
                <asp:ListItem>12</asp:ListItem>
                <asp:ListItem>13</asp:ListItem>
                <asp:ListItem>14</asp:ListItem>
                <asp:ListItem>15</asp:ListItem>
                <asp:ListItem>16</asp:ListItem>
                <asp:ListItem>17</asp:ListItem>
                <asp:ListItem>18</asp:ListItem>
                <asp:ListItem>19</asp:ListItem>
                <asp:ListItem>20</asp:ListItem>
                <asp:ListItem>21</asp:ListItem>
                <asp:ListItem>22</asp:ListItem>
                <asp:ListItem>23</asp:ListItem>
            </asp:DropDownList>
            <asp:Label ID="lblHour" runat="server" Text="时" />
            <asp:DropDownList ID="DropDownList1" runat="server">
                <asp:ListItem>00</asp:ListItem>
                <asp:ListItem>05</asp:ListItem>
                <asp:ListItem>10</asp:ListItem>
                <asp:ListItem>15</asp:ListItem>
                <asp:ListItem>20</asp:ListItem>
                <asp:ListItem>25</asp:ListItem>
                <asp:ListItem>30</asp:ListItem>
                <asp:ListItem>35</asp:ListItem>
                <asp:ListItem>40</asp:ListItem>
                <asp:ListItem>45</asp:ListItem>
                <asp:ListItem>50</asp:ListItem>
                <asp:ListItem>55</asp:ListItem>
            </asp:DropDownList>
            <asp:Label ID="lblMinit" runat="server" Text="分" />
        </p>
        <p>备份目录: <asp:TextBox ID="txtPath" runat="server" />
            <input id="btnScan" runat="server" type="button" value="浏览" onclick="var t = document.getElementById('txtPath'), p = prompt('服务器上的备份目录', t.value); if (p) t.value = p;" /></p>
        <p><asp:CheckBox ID="chkLocal" runat="server" Text="备份后由客户端下载到本地" /></p>
        <p><asp:Button ID="btnAdd" runat="server" Text="添加" OnClick="btnAdd_Click" />
            <asp:Button ID="btnCancel" runat="server" Text="取消" OnClick="btnCancel_Click" /></p>
        <p><asp:Literal ID="liAddtip" runat="server" Text="提示: 备份文件写入服务器上的备份目录; 每天的备份在所选时分之后执行, 每周的在所选的星期几, 指定日期的在当天." /></p>
    </form>
</body>
</html>
