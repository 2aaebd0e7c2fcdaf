namespace selneRo.RemoteScript.Struct.Inscription.Receive
{
    /// <summary>
    /// 升级，分解 参数
    /// </summary>
   public struct GemIDParam
   {
       /// <summary>
       /// Identifies the owned instance, while itemID below names the item kind.
       /// </summary>
       public int instanceID;
       /// <summary>
       /// The item type id.
       /// </summary>
       public int   itemID;
   }
}
