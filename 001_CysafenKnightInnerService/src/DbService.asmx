<%@ WebService Language="C#" CodeBehind="DbService.asmx.cs" Class="Cysafen.Knight.InnerService.DbService" %>
