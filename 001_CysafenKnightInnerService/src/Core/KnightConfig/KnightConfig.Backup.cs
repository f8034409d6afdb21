/*
 * Stores timed-backup and mutual-backup records as child elements of two sections in the config
 * XML, one attribute per public property. All reads a section and fills new objects by reflection.
 * Insert and Change load the file, edit it and save it under _Lock. The public methods are filters
 * or one-attribute edits built on these three. Every call reloads the file, so each sees the last
 * saved state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml;
using Cysafen.Knight.Core.Database;

namespace Cysafen.Knight.Core.KnightConfig
{
    /// <summary>
    /// 自动备份 (节点 TimingBackups/Backup) 与双机备份 (节点 MutualBackups/MutualBackup), 每个属性存为一个 XML 属性
    /// </summary>
    public partial class KnightConfig
    {
        private const string Timing = "TimingBackups";
        private const string Mutual = "MutualBackups";

        public List<TimingBackupInfo> GetBackUpList()
        {
            return All<TimingBackupInfo>(Timing);
        }

        /// <summary>
        /// 按条件取自动备份, -1 表示不限
        /// </summary>
        public List<TimingBackupInfo> GetBackUpList(int dbType, int isBackUp, int state, int localBackup)
        {
            // Each argument of -1 turns its test off. For example (1, -1, 0, -1) keeps records
            // with DbType 1 and State 0, whatever IsBackUp and LocalBackup are.
            return GetBackUpList().Where(m => (dbType == -1 || m.DbType == dbType) && (isBackUp == -1 || m.IsBackUp == isBackUp)
                && (state == -1 || m.State == state) && (localBackup == -1 || m.LocalBackup == localBackup)).ToList();
        }

        public bool UpdateBackupIsBakup(int id)
        {
            // Returns false when no record has this Id; nothing is saved then.
            return Change(Timing, id, el => el.SetAttribute("IsBackUp", "2"));
        }

        public bool UpdateBackupState(int id)
        {
            return Change(Timing, id, el => el.SetAttribute("State", "1"));
        }

        public bool UpdateBackupInfo(TimingBackupInfo model)
        {
            // Write rewrites every property, Id included, so the element keeps model.Id.
            return Change(Timing, model.Id, el => Write(el, model));
        }

        public bool DeleteBackup(int id)
        {
            // Change stops at the first element whose Id matches, so only that one is removed.
            return Change(Timing, id, el => el.ParentNode.RemoveChild(el));
        }

        public List<TimingBackupInfo> GetSingleInfo(int id)
        {
            return GetBackUpList().Where(m => m.Id == id).ToList();
        }

        public TimingBackupInfo GetSingle(int id)
        {
            return GetSingleInfo(id).FirstOrDefault();
        }

        /// <summary>
        /// 数据库管理员改密码后, 更新保存的连接设置 (MyConfig)
        /// </summary>
        public bool UpdateConfigDBUserName(string type, string userName, string password)
        {
            // Only the exact text "MySQL" updates the stored settings. Any other type returns
            // false and changes nothing.
            if (type != "MySQL")
            {
                return false;
            }
            SqlHelper.setAppSettings("MySqlUser", userName, "MySqlPwd", password);
            return true;
        }

        /// <summary>
        /// 新增一条双机备份记录, model.Id 为其新 Id
        /// </summary>
        public bool InsertMutualBack(MutualBackupInfo model)
        {
            // Insert writes model's properties, then overwrites the Id attribute with the new
            // value, so any Id already in model is ignored.
            model.Id = Insert(Mutual, "MutualBackup", model);
            return model.Id > 0;
        }

        public bool DeleteMutualBackup(int id)
        {
            return Change(Mutual, id, el => el.ParentNode.RemoveChild(el));
        }

        public bool UpdateState(int id, int state)
        {
            return Change(Mutual, id, el => el.SetAttribute("State", state.ToString()));
        }

        public bool UpdateUploadTime(int id, string datetime)
        {
            return Change(Mutual, id, el => el.SetAttribute("UploadTime", datetime));
        }

        /// <summary>
        /// 双机备份记录: State 为 states 的 (-1 不限); isBack 时最新的在前
        /// </summary>
        public List<MutualBackupInfo> GetBackTable(int states, bool isBack)
        {
            // Records sit in append order, so reversing puts the last appended first.
            List<MutualBackupInfo> list = All<MutualBackupInfo>(Mutual).Where(m => states == -1 || m.State == states).ToList();
            if (isBack)
            {
                list.Reverse();
            }
            return list;
        }

        /// <summary>
        /// 最新一条双机备份记录的 Id, 没有为 0
        /// </summary>
        public int GetMaxId()
        {
            // DefaultIfEmpty yields 0 for an empty section instead of Max throwing.
            return All<MutualBackupInfo>(Mutual).Select(m => m.Id).DefaultIfEmpty(0).Max();
        }

        /// <summary>
        /// 新增一条记录, Id 为已有最大值加一; 返回新 Id
        /// </summary>
        internal static int Insert(string section, string tag, object model)
        {
            // The lock spans load to save, so two inserts cannot read the same maximum and reuse
            // an Id. Load and Save take the same lock again, which Monitor allows on the same
            // thread.
            lock (_Lock)
            {
                XmlDocument doc = Load();
                XmlElement sec = Section(doc, section);
                int id = 1;
                foreach (XmlElement el in sec.ChildNodes.OfType<XmlElement>())
                {
                    // The new Id is one above the largest existing one, and at least 1: Ids 1, 4,
                    // 2 give 5. An element without a numeric Id makes int.Parse throw.
                    id = Math.Max(id, int.Parse(el.GetAttribute("Id")) + 1);
                }
                XmlElement node = doc.CreateElement(tag);
                Write(node, model);
                node.SetAttribute("Id", id.ToString());
                sec.AppendChild(node);
                Save(doc);
                return id;
            }
        }

        private static List<T> All<T>(string section) where T : new()
        {
            List<T> list = new List<T>();
            foreach (XmlElement el in Section(Load(), section).ChildNodes.OfType<XmlElement>())
            {
                T model = new T();
                foreach (PropertyInfo p in typeof(T).GetProperties())
                {
                    string v = el.GetAttribute(p.Name);
                    // Int properties read a missing or empty attribute as 0. Every other property
                    // gets the raw text, so only int and string properties fit.
                    p.SetValue(model, p.PropertyType == typeof(int) ? (object)(v == "" ? 0 : int.Parse(v)) : v);
                }
                list.Add(model);
            }
            return list;
        }

        private static bool Change(string section, int id, Action<XmlElement> change)
        {
            lock (_Lock)
            {
                XmlDocument doc = Load();
                foreach (XmlElement el in Section(doc, section).ChildNodes.OfType<XmlElement>())
                {
                    // Ids compare as text, so an attribute written as "01" would not match 1.
                    if (el.GetAttribute("Id") == id.ToString())
                    {
                        change(el);
                        Save(doc);
                        return true;
                    }
                }
                return false;
            }
        }

        private static void Write(XmlElement el, object model)
        {
            foreach (PropertyInfo p in model.GetType().GetProperties())
            {
                // Convert.ToString turns null into empty text, which All reads back as 0 for int
                // properties.
                el.SetAttribute(p.Name, Convert.ToString(p.GetValue(model)));
            }
        }
    }
}
