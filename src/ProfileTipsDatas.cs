/*
 * Supplies a random loading tip from a JSON array of strings. The array is read from Resources on
 * the first request and kept in a static list for later calls.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using LitJson;

/// <summary>
/// 加载时Tips信息配置文件。
/// </summary>
public class ProfileTipsDatas
{
    /// <summary>
    /// 所有Tips Datas
    /// </summary>
    public static List<string> datas = new List<string>();
    private static string editorDir = Application.dataPath 
        + "/Resources/GameData/Configs/";
    private static string gameDir = "GameData/Configs/";
    private static string configsFileName = "TipsConfigs";
    private static string extension = ".json";
    private static bool isInited = false;
    /// <summary>
    /// 随机获取一条Tips
    /// </summary>
    /// <returns>The random tip.</returns>
    public static string GetRandomTip()
    {
        // If the asset is missing, isInited stays false, so each later call retries the load and
        // logs the error again.
        if (!isInited)
        {
            LoadFromResources();
        }
        if (datas.Count == 0)
        {
            return string.Empty;
        }
        // The integer overload of Random.Range excludes its maximum, so with 3 tips the index is
        // 0, 1 or 2.
        int index = Random.Range(0, datas.Count);
        return datas[index];
    }
    private static void LoadFromResources()
    {
        TextReader reader = null;
        string path = gameDir + configsFileName;
        // Resources.Load takes a path relative to a Resources folder, without the file extension.
        TextAsset textAsset = Resources.Load(path, typeof(TextAsset)) as TextAsset;
        if (textAsset == null)
        {
            Debug.LogError("Not Exist TextAsset Resource : " + path);
            return;
        }
        reader = new StringReader(textAsset.text);
        // Clearing first keeps entries from being added twice if a load runs again.
        datas.Clear();
        JsonData jsondata = JsonMapper.ToObject(reader);
        for (int i = 0; i < jsondata.Count; ++i)
        {
            // The root JSON value must be an array whose elements are strings.
            datas.Add((string)jsondata[i]);
        }
        isInited = true;
    }
}
