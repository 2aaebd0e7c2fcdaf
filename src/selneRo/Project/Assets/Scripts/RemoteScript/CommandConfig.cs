/*
 * Named integer error codes 1 to 6 for duplicate names or summoners, a password failure, a missing
 * account and account creation.
 */
namespace selneRo.Project.Assets.Scripts.RemoteScript
{
    class CommandConfig
    {
        public const int ERROR_DuplicateName = 1;
        public const int ERROR_DuplicateSummoner = 2;
        public const int ERROR_PWDError = 3;
        public const int ERROR_NoAccount = 4;
        public const int ERROR_NeedCreateSum = 5;
        public const int ERROR_CreateAccount = 6;
    }
}
