namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /**
     * 网络收包接口
     */
    public interface IReceriver
    {
        /**
         * 解析包数据
         */
        bool Read( BaseStructRev mRev );

        /**
         * 执行调用
         */
        void Invoke();

        /**
         * 是否可以执行调用
         */
        bool ShouldInvoke();
    }
}
