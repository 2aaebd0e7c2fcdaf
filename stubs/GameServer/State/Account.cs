// Stand-in for the game's server: a login account of the publish server.
namespace GameServer.State
{
    public class Account
    {
        public int Id;
        public string Name;
        /// <summary>Empty for a guest account, which logs in by name alone.</summary>
        public string Password = string.Empty;
        /// <summary>Set when the account must enter an activation code before it may play.</summary>
        public bool NeedsActivation;
        /// <summary>The 8-character sign handed out on server select, checked at game login.</summary>
        public string Sign = string.Empty;
        public int SelectedServer;
        public bool IsNew;
    }
}
