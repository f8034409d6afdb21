using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Cysafen.Knight.Core;
using Cysafen.Knight.Core.Common.Utility.IPsec;
using Cysafen.Knight.Entity;

namespace Cysafen.Knight.WebServicesHelp
{
    public partial class IS
    {
        public ArrayList OsSvrList() { throw new NotImplementedException("System tools: services, processes, installed software, monitors, firewall, remote desktop"); }
        public bool OsSvrStart(string name) { throw new NotImplementedException("System tools: services, processes, installed software, monitors, firewall, remote desktop"); }
        public bool OsSvrStop(string name) { throw new NotImplementedException("System tools: services, processes, installed software, monitors, firewall, remote desktop"); }
        public ArrayList ProcList() { throw new NotImplementedException("System tools: services, processes, installed software, monitors, firewall, remote desktop"); }
        public bool ProcKill(int pid) { throw new NotImplementedException("System tools: services, processes, installed software, monitors, firewall, remote desktop"); }
        public ArrayList OsSoftList() { throw new NotImplementedException("System tools: services, processes, installed software, monitors, firewall, remote desktop"); }
        public string CpuUsage() { throw new NotImplementedException("System tools: services, processes, installed software, monitors, firewall, remote desktop"); }
        public string PhyMemoryRecord() { throw new NotImplementedException("System tools: services, processes, installed software, monitors, firewall, remote desktop"); }
        public string VirtualMemoryRecord() { throw new NotImplementedException("System tools: services, processes, installed software, monitors, firewall, remote desktop"); }
        public string DiskReadRecord() { throw new NotImplementedException("System tools: services, processes, installed software, monitors, firewall, remote desktop"); }
        public string DiskWriteRecord() { throw new NotImplementedException("System tools: services, processes, installed software, monitors, firewall, remote desktop"); }
        public string NetSentRecord() { throw new NotImplementedException("System tools: services, processes, installed software, monitors, firewall, remote desktop"); }
        public string NetRecvRecord() { throw new NotImplementedException("System tools: services, processes, installed software, monitors, firewall, remote desktop"); }
        public string GetDiskUsedChart() { throw new NotImplementedException("System tools: services, processes, installed software, monitors, firewall, remote desktop"); }
        public bool FirewallEnable() { throw new NotImplementedException("System tools: services, processes, installed software, monitors, firewall, remote desktop"); }
        public bool FirewallConfig(bool enable) { throw new NotImplementedException("System tools: services, processes, installed software, monitors, firewall, remote desktop"); }
        public bool RemoteDesktopState() { throw new NotImplementedException("System tools: services, processes, installed software, monitors, firewall, remote desktop"); }
        public int RemoteDesktopPort() { throw new NotImplementedException("System tools: services, processes, installed software, monitors, firewall, remote desktop"); }
        public bool RemoteDesktopConfig(bool enable) { throw new NotImplementedException("System tools: services, processes, installed software, monitors, firewall, remote desktop"); }
        public bool RemoteDesktopPortEdt(int port) { throw new NotImplementedException("System tools: services, processes, installed software, monitors, firewall, remote desktop"); }
    }
}
