namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /**
     * 网络发包接口
     */
    public interface ISender
    {
        /**
         * 组织数据
         * @param send 发送包
         */
        bool Write( BaseStructSend send );

        /**
         * 发送条件是否满足
         * @param datas 输入参数
         */
        bool ShouldSend( object[] datas );

        /**
         * 发送前初始化操作
         * @param datas 输入参数
         */
        bool Init( object[] datas );
    }
}
