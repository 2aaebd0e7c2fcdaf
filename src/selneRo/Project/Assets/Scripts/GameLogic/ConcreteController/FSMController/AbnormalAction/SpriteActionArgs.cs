namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction
{
    using LevelScript.LevelUtility;
    /// <summary>
    /// 地灵 5401
    /// AI控制
    /// </summary>
    internal class SpriteActionArgs : AddAbnormalArgs
    {
        /// <summary>
        /// AI模板
        /// </summary>
        public int AIRoleID;

        /// <summary>
        /// 是否攻击同伴
        /// </summary>
        public int IsAccoss;

        /// <summary>
        /// 是否有附加效果 0不产生 
        /// </summary>
        public int IsEffect = -1;

        /// <summary>
        /// 作用目标 -1为默认值 0为 同伴 
        /// </summary>
        public int IsTartget = -1;

        /// <summary>
        /// The third effect parameter of the sprint (an effect id, or the closest distance to the
        /// target) and the instance id of the caster.
        /// </summary>
        public int Value3;
        public int Value4;
    }
}
