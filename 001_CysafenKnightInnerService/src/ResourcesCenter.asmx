<%@ WebService Language="C#" CodeBehind="ResourcesCenter.asmx.cs" Class="Cysafen.Knight.InnerService.ResourcesCenter" %>
