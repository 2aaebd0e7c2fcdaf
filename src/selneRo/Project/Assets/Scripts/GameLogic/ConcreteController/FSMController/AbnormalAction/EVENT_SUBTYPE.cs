namespace selneRo.Project.Assets.Scripts.GameLogic.ConcreteController.FSMController.AbnormalAction
{
    /// <summary>
    /// State ids of a character's state flags, which run from 3001 to 3029 (3001 moving, 3002
    /// turning, 3003 attacking, 3008 using skills, 3009 dead, 3011 can be hit, 3019 hidden,
    /// 3024 switching target by itself, 3025 can be targeted, 3029 under control).
    /// EVSB_MOVEMENT is the moving flag and EVSB_ACTION_CONTROL the under-control flag.
    /// EVSB_FEARRES_SPEED is read as an actor data value, which the actor does not carry. The
    /// other names have no such flag and get ids below that range, so reading them fails and
    /// setting them does nothing.
    /// </summary>
    public static class EVENT_SUBTYPE
    {
        public const int EVSB_MOVEMENT = 3001;
        public const int EVSB_ACTION_CONTROL = 3029;
        public const int EVSB_EFFECT_CONTROL = 1;
        public const int EVSB_UNSTOP = 2;
        public const int EVSB_BEPULL = 3;
        public const int EVSB_TSRLETCD = 4;
        public const int EVSB_FEARRES_SPEED = 5;
    }
}
