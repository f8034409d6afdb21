/*
 * Copies one named file from a source folder to a target folder, overwriting any copy already
 * there, and reports I/O failures as false.
 */
using System.IO;

namespace Cysafen.Knight.Core.Files
{
    public class FileBak
    {
        /// <summary>
        /// 把 frompath 下的文件 strname 复制到 topath
        /// </summary>
        public static bool fileBak(string strname, string frompath, string topath)
        {
            try
            {
                File.Copy(Path.Combine(frompath, strname), Path.Combine(topath, strname), true);
                return true;
            }
            catch (IOException)
            {
                // Only IOException becomes false. Other exceptions, such as denied access, reach
                // the caller.
                return false;
            }
        }
    }
}
