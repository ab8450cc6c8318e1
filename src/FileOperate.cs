/*
 * Loads a text asset from Resources once at start and draws it as a label on every GUI pass. It
 * also has helpers that create or append to, read line by line, and delete a text file given as a
 * directory plus a file name.
 */
using UnityEngine;
using System.Collections;
using System;
using System.IO;
public class FileOperate : MonoBehaviour
{
    ArrayList infoall;//初始化一个ArrayList类型变量
    /// <summary>
    /// Holds the resource text loaded in Start, which OnGUI redraws each GUI event.
    /// </summary>
    string resourceText;
    public GUISkin skin;

    // Use this for initialization
    void Start()
    {
        resourceText = ReadFromResource("Datas/TestData");
    }

    /// <summary>
    /// 生成文件
    /// </summary>
    /// <param name="path">要创建到的目录，如 c:\\dir</param>
    /// <param name="name">文件名</param>
    /// <param name="info">文件内容</param>
    void CreateFile(string path, string name, string info)
    {
        StreamWriter sw;
        // The full path is path, then "//", then name; for example, "c:\\dir" and "a.txt" give
        // "c:\\dir//a.txt". LoadFile and DeleteFile build the path the same way.
        FileInfo t = new FileInfo(path + "//" + name);
        // A missing file is created fresh, while an existing file keeps its contents and gets info
        // as a new line at its end.
        if (!t.Exists)
        {
            sw = t.CreateText();
        }
        else
        {
            sw = t.AppendText();
        }
        sw.WriteLine(info);
        sw.Close();
        sw.Dispose();
    }
    /// <summary>
    /// 读取文件
    /// </summary>
    /// <param name="path">目录</param>
    /// <param name="name">文件名</param>
    ArrayList LoadFile(string path, string name)
    {
        StreamReader sr = null;
        try
        {
            // Any failure to open the file is logged and turns into a null result, so callers must
            // check for null.
            sr = File.OpenText(path + "//" + name);
        }
        catch (Exception e)
        {
            //路径与名称未找到文件则直接返回空
            Debug.LogError("Load File Error:" + e.Message);
            return null;
        }
        string line;
        ArrayList arrlist = new ArrayList();
        // Each line is stored without its terminator, and an empty file gives an empty list rather
        // than null.
        while ((line = sr.ReadLine()) != null)
        {
            //一行一行的读取
            //将每一行的内容存入数组链表容器中
            arrlist.Add(line);
        }
        //关闭流
        sr.Close();
        //销毁流
        sr.Dispose();

        return arrlist;
    }

    /// <summary>
    /// 从resources文件夹中读取文件
    /// 注意：该方法只能在Resources（资源）文件夹中读取
    /// </summary>
    /// <param name="name"></param>
    /// <returns></returns>
    string ReadFromResource(string name)
    {
        // If nothing exists at that path under Resources, Load returns null and ToString throws.
        return Resources.Load(name).ToString();
    }
    /// <summary>
    /// 删除文件
    /// </summary>
    /// <param name="path">目录</param>
    /// <param name="name">文件名</param>
    void DeleteFile(string path, string name)
    {
        // File.Delete does nothing when the file itself does not exist.
        File.Delete(path + "//" + name);
    }

    void OnGUI()
    {
        //读取数据
        GUILayout.Label(resourceText);
    }
}
