/*
 * Loads a text resource by name and returns its lines split on '\n'; a trailing newline yields an
 * empty last entry.
 */
using UnityEngine;

/*
 * 部分文件以文本文件格式存储到Resources
 * 下面为简单的读取方式
 * 
 * 实例应用:
 * 地图生存掉落物品的坐标
 * */
public class TxtReadUtil {
	
	/*
	 * 描述: 读取资源文件文本文件内容
	 * */
	public static string[] ReadFromFileInResources(string fileName)
	{	
		string content = Resources.Load(fileName).ToString();
		return content.Split('\n');
	}
}
