/*
 * Base class for rows loaded from XML tables. LoadFromXMLNode rejects any node that lacks the
 * attribute named by the subclass's MainKeyName. It reads that attribute as the integer MainKey
 * that the managers store the row under. It then passes the node to the subclass's
 * LoadAttributesFromXMLNode.
 */
using System.Xml;
using selneRo.Generic.Assets.Scripts.Utility;
using xGameUtility.Helper;
using UnityEngine;
using selneRo.GameLogic.UILogic;
using selneRo.Project.Assets.Scripts.DataManager;

namespace selneRo.DataManager.Others
{
	/// <summary>
	/// 数据基类
	/// </summary>
	public abstract class XmlData
	{
		#region Properties

		/// <summary>
        /// 主键
		/// </summary>
		public int MainKey { get; private set; }

        /// <summary>
        /// 主键名称
        /// </summary>
        protected abstract string MainKeyName { get; }

		#endregion

        #region Methods

        /// <summary>
        /// 从XML文档节点加载数据
        /// </summary>
        /// <param name="node">XML文档节点</param>
        /// <returns>true：加载成功；false：加载失败</returns>
        public bool LoadFromXMLNode(XmlNode node)
        {
            // Non-element nodes such as comments have no attributes and fail here, so the managers
            // drop them instead of storing them.
            if (null == node
                || string.IsNullOrEmpty(MainKeyName)
                || null == node.Attributes
                || null == node.Attributes[MainKeyName])
            {
                return false;
            }

            MainKey = XMLDataHelper.Parse(node, MainKeyName, 0);

            // The subclass's return value decides whether the row is kept.
            return LoadAttributesFromXMLNode(node);
        }

        /// <summary>
        /// 从XML文档节点加载属性
        /// </summary>
        /// <param name="node">XML文档节点</param>
        /// <returns>true：加载成功；false：加载失败</returns>
        protected virtual bool LoadAttributesFromXMLNode(XmlNode node)
        { 
            // The default accepts every node, so a subclass without an override keeps only its
            // key.
            return true; 
        }

        #endregion
    }
}
