using System;
using System.Collections.Generic;

namespace Cysafen.Knight.Core.KnightConfig
{
    public partial class KnightConfig
    {
        private const string T6 = "Scheduled backups, mutual backups and the backup client's pages";
        public List<TimingBackupInfo> GetBackUpList() { throw new NotImplementedException(T6); }
        public List<TimingBackupInfo> GetBackUpList(int dbType, int isBackUp, int state, int localBackup) { throw new NotImplementedException(T6); }
        public bool UpdateBackupIsBakup(int id) { throw new NotImplementedException(T6); }
        public bool UpdateBackupState(int id) { throw new NotImplementedException(T6); }
        public bool UpdateBackupInfo(TimingBackupInfo model) { throw new NotImplementedException(T6); }
        public bool DeleteBackup(int id) { throw new NotImplementedException(T6); }
        public List<TimingBackupInfo> GetSingleInfo(int id) { throw new NotImplementedException(T6); }
        public TimingBackupInfo GetSingle(int id) { throw new NotImplementedException(T6); }
        public bool UpdateConfigDBUserName(string type, string userName, string password) { throw new NotImplementedException(T6); }
        public bool InsertMutualBack(MutualBackupInfo model) { throw new NotImplementedException(T6); }
        public bool DeleteMutualBackup(int id) { throw new NotImplementedException(T6); }
        public bool UpdateState(int id, int state) { throw new NotImplementedException(T6); }
        public bool UpdateUploadTime(int id, string datetime) { throw new NotImplementedException(T6); }
        public List<MutualBackupInfo> GetBackTabel(int states, bool isBack) { throw new NotImplementedException(T6); }
        public int GetMaxId() { throw new NotImplementedException(T6); }
    }
}
