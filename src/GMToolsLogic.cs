/*
 * Helper commands plus a small on-disk log of the current server ID and saved user name.
 * SaveUserInfo reads the target folder from UserInfoPath, which is persisted in PlayerPrefs. It
 * asks IsContain whether the line is already in the file and appends it through SaveTextInfo only
 * if it is not. SaveTextInfo first creates any missing folder or file via CheckOrCreateFile. All
 * four file helpers build the path by plain string concatenation of folder and file name.
 */
using System;
using UnityEngine;
using xGameUtility;
using selneRo.Project.Assets.Scripts.DataManager;
using System.IO;
using System.Text;

public class GMToolsLogic : TSingleton<GMToolsLogic>, IDisposable
{

    /// <summary>
    /// Empty means not yet loaded; the UserInfoPath getter checks this on each read.
    /// </summary>
    private string mUserInfoPath = string.Empty;
    /// <summary>
    /// Starts with a slash because it is appended directly to the folder string, with no separator
    /// added by the helpers.
    /// </summary>
    private string UserInfoFile = "/UserInfo.txt";

    public GMToolsLogic()
    {
    }

    #region GM指令

    /// <summary>
    /// Routes the value through UserData's server-notify handler for the battle-time property, so
    /// it takes the same path as a value pushed by the server.
    /// </summary>
    public void ModifyBattleCount(int num)
    {
        UserData.GetInstance().OnServerNotifyUpdateUserProperty((int)UserData.USERDATETYPE.CHAR_BATTLE_TIME, num);
    }

    public void OnCommand(string cmd)
    {
    }

    /// <summary>
    /// Does nothing when no GameObject has that name, and does not add a second component of a type
    /// already present; the type is given by its name string.
    /// </summary>
    private void CMD_AddComponent(string componentName, string goName)
    {
        GameObject go = GameObject.Find(goName);
        if (go != null)
        {
            Component comp = go.GetComponent(componentName);
            if (comp != null)
            {
                return;
            }
            go.AddComponent(componentName);
        }
    }

    #endregion

    #region Log

    /// <summary>
    /// 用户信息保存路径
    /// </summary>
    public string UserInfoPath
    {
        get {
            // Loaded once from PlayerPrefs, with a built-in default folder when the key is unset;
            // the setter writes back only on change, so the folder survives restarts.
            if (mUserInfoPath == string.Empty)
            {
                mUserInfoPath = PlayerPrefs.GetString("GM_UserInfoPath" , "C:/Users/Administrator/Desktop");
            }

            return mUserInfoPath;
        }
        set {
            if (mUserInfoPath != value)
            {
                mUserInfoPath = value;
                PlayerPrefs.SetString("GM_UserInfoPath" , mUserInfoPath);
            }
        }
    }

    public void SaveUserInfo()
    {
        string userName = PlayerPrefs.GetString(GlobalDefine.GAME_USER_NAME_STRING, string.Empty);

        // The server ID is zero-padded to three digits, e.g. server 7 and name abc give 007:abc;
        // with no saved name the line is 007: alone.
        string content = UserData.GetInstance().serverId.ToString("D3") + ":" + userName;
        // Appending only unseen lines keeps each server and name pair once in the file, however
        // often this runs.
        if (!IsContain(UserInfoPath, UserInfoFile, content))
        {
            SaveTextInfo(UserInfoPath, UserInfoFile, content);
        }
    }


    /// <summary>
    /// 判断文件是否存在(不存在则创建) 
    /// 对文件夹进行写入操作(s对目录文件不存在进行创建)
    /// </summary>
    /// <param name="dir">目录         e.g. C:\MyDir\</param>
    /// <param name="fileName">文件名  e.g. SaveFile.txt</param>
    /// <param name="content">文本内容</param>
    /// <returns>成功返回：true, 失败返回：false</returns>
    public bool SaveTextInfo(string dir, string fileName, string content)
    {
        CheckOrCreateFile(dir, fileName);

        string strFilePath = dir + fileName;
        try
        {
            // close previous file
            FileStream fileStream = new FileStream(strFilePath, FileMode.OpenOrCreate, FileAccess.Write, FileShare.ReadWrite, 2048);
            fileStream.Close();

            // save again.
            StreamWriter streamWriter = new StreamWriter(strFilePath, true, new UTF8Encoding(false));
            streamWriter.WriteLine(content);
            streamWriter.Close();

            return true;
        }
        catch (IOException e)
        {
            // Only IOException is turned into false; other exceptions reach the caller.
            Debug.LogError(e);

            return false;
        }

    }

    public void CheckOrCreateFile(string dir, string fileName)
    {
        if (string.IsNullOrEmpty(dir) || string.IsNullOrEmpty(fileName))
        {
            Debug.LogError("The Path is Error");
            return;
        }

        if (!Directory.Exists(dir))//判断是否存在
        {
            Directory.CreateDirectory(dir); //创建新路径                
        }

        string strFilePath = dir + fileName;
        if (!File.Exists(strFilePath))//判断文件是否存在
        {
            // File.Create returns an open stream; closing it at once leaves an empty file and
            // releases the handle before writing.
            FileStream fs = File.Create(strFilePath);
            fs.Close();
        }


    }

    /// <summary>
    /// 判断文件是否包含指定文本行
    /// </summary>
    /// <param name="dir">目录         e.g. C:\MyDir\</param>
    /// <param name="fileName">文件名  e.g. SaveFile.txt</param>
    /// <param name="content">文本内容</param>
    /// <returns>包含返回：true, 否则返回：false</returns>
    public bool IsContain(string dir, string fileName , string content)
    {
        string strFilePath = dir + fileName;
        if (!File.Exists(strFilePath))//判断文件是否存在
        {
            return false;
        }

        try
        {
            // close previous File
            FileStream fileStream = new FileStream(strFilePath, FileMode.Open, FileAccess.Read);
            fileStream.Close();

            StreamReader reader = new StreamReader(strFilePath, new UTF8Encoding(false));
            // Removing carriage returns first makes CRLF and LF files split alike; a trailing
            // newline yields a final empty element, which matches only empty content.
            string[] lines = reader.ReadToEnd().Replace("\r", string.Empty).Split('\n');
            if (lines != null)
            {
                for (int i = 0, count = lines.Length; i < count; i++)
                {
                    if (content == lines[i])
                    {
                        reader.Close();
                        return true;
                    }
                }
            }

            reader.Close();
        }
        catch (IOException e)
        {
            // A read failure counts as not contained, so SaveUserInfo then appends the line.
            Debug.LogError(e);
        }

        return false;
    }

    #endregion

    #region implement IDisposable

    public void Dispose()
    {
    }

    #endregion
}
