namespace selneRo.Project.UIScript
{
    /// <summary>
    /// One award a gift or sign-in item shows: the item, how many, and its time limit if it has
    /// one.
    /// </summary>
    public struct AwardContentParam
    {
        public int ItemID;
        public int ItemCount;
        public bool HasTimeLimit;
        public string TimeLimit;
    }
}
