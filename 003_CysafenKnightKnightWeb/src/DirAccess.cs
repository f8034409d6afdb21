using System;
using System.IO;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Cysafen.Knight.Entity;
using System.Collections.Generic;

/// <summary>
/// Lists folders on the server: GetDirs collects full child paths into a shared list, and GetList
/// builds tree nodes, with logical drives at the top level and immediate subfolders below.
/// </summary>
public class DirAccess
{
    //调用类 实现功能 
    private ArrayList dirs;
    /// <summary>
    /// The list is created once per instance and never cleared, so repeated GetDirs calls on one
    /// instance return the paths of every call so far.
    /// </summary>
    public DirAccess()
    {
        dirs = new ArrayList();
    }
    /// <summary>
    /// 获取目录的时候是我们想得到的是目录的名字（带路径），而不是完整的目录名
    /// </summary>
    /// <param name="dirPath">目录地址</param>
    public ArrayList GetDirs(string dirPath)
    {
        // Only immediate children are added, not deeper levels. A missing or inaccessible path
        // throws here, because GetDirs has no catch.
        if (Directory.GetDirectories(dirPath).Length > 0)
        {
            //如果目录下还有文件夹 就将所有子文件夹加到数组中返回
            foreach (string childDirPath in Directory.GetDirectories(dirPath))
            {
                dirs.Add(childDirPath);
            }
        }
        return dirs;
    }

    /// <summary>
    /// Each node's Id holds the full path to request the next level, and its Text holds the label
    /// shown.
    /// </summary>
    public IList<Node> GetList(string path)
    {
        IList<Node> nodes = new List<Node>();
        try
        {
            // Null, empty or "root" means the top level: one node per logical drive, with a path
            // such as "C:\" as both Id and Text.
            if (string.IsNullOrEmpty(path) || "root".Equals(path))
            {
                string[] drives = Directory.GetLogicalDrives();

                foreach (string drive in drives)
                {
                    Node node = new Node();
                    node.Id = drive;
                    node.Leaf = false;
                    node.Text = drive;
                    nodes.Add(node);
                }
            }
            else
            {
                string[] driDirectories = Directory.GetDirectories(path);
                foreach (string subDir in driDirectories)
                {
                    Node node = new Node();
                    node.Id = subDir;
                    node.Leaf = false;
                    // For a path without a trailing separator this yields the last folder, e.g.
                    // "C:\www\site1" gives "site1".
                    node.Text = Path.GetFileName(subDir);
                    nodes.Add(node);
                }
            }
        }
        catch (Exception)
        {
        }
        // Any error, such as denied access or a missing path, is swallowed and the nodes gathered
        // so far are returned, possibly none.
        return nodes;
    }
}
