namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    /// <summary>
    /// Room (29) sub-commands of the observer tournament requests (OBRecordSystem).
    /// </summary>
    enum eMessageOutSide
    {
        OUTSIDE_OBLIST_REQ = (int)ERoomSubProtcol.RequestTourmentInfo,
        OUTSIDE_OBTOURNAMENT_REQ = (int)ERoomSubProtcol.RequestTourmentStepInfo,
    }
}
