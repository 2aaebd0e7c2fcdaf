/*
 * Reads a test user name lazily from StreamingAssets/TestUserName.xml. The first read of
 * UseDefault or UserName runs _Init. _Init scans the root's children for one whose Attr attribute
 * is "UserName" and takes its Value attribute. UseDefault stays true unless a name other than
 * "default" is found.
 */
using System;
using System.IO;
using System.Xml;
using UnityEngine;

public class TestUserName
{
    private const string DefaultUserName = "default";

    public TestUserName()
    {

    }

    private static bool init = false;
    private static bool mUseDefault = true;
    private static string mUserName = string.Empty;
    private static string FileName = "TestUserName";

    /// <summary>
    /// 是否使用默认用户名
    /// </summary>
    public static bool UseDefault
    {
        get {
            if( !init )
            {
                _Init();
            }
            return mUseDefault; 
        }
    }

    /// <summary>
    /// 当使用用户名登陆的情况下的用户名
    /// </summary>
    public static string UserName
    {
        get {
            if( !init )
            {
                _Init();
            }
            return mUserName; 
        }
    }

    private static void _Init()
    {
        // Set before loading, so a failed load is not retried; the values then keep their initial
        // true and empty string.
        init = true;
        XmlDocument xmlDoc = new XmlDocument();
        StreamReader streamReader;
        XmlReader reader;

        try
        {
            streamReader = new StreamReader(string.Format(Application.dataPath + "/StreamingAssets/{0}.xml", FileName));
            reader = XmlReader.Create(streamReader);
            xmlDoc.Load(reader);
        }
        catch (Exception exp)
        {
            Debug.LogError("Can not load xml. " + exp);
            return;
        }

        XmlElement xmlRoot = xmlDoc.DocumentElement;
        if (null == xmlRoot)
        {
            return;
        }

        XmlNodeList nodeList = xmlRoot.ChildNodes;
        if (null == nodeList)
        {
            return;
        }

        // The scan does not stop at the first match, so the last matching child with a Value wins.
        // A matching child without a Value ends the scan.
        for (int childIndex = 0; childIndex < nodeList.Count; ++childIndex)
        {
            XmlAttribute attrId = nodeList[childIndex].Attributes["Attr"];
            if (null == attrId)
            {
                continue;
            }
            if (!attrId.Value.Equals("UserName"))
            {
                continue;
            }

            attrId = nodeList[childIndex].Attributes["Value"];

            if (null == attrId)
            {
                break;
            }

            mUserName = attrId.Value;
            // The comparison is exact and case-sensitive, so "Default" counts as a custom name.
            mUseDefault = mUserName.Equals(DefaultUserName);
        }
    }
}
