/*
 * Models a multiplayer participant as a plain user profile with no members of its own.
 */
namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Player : PlayGamesUserProfile
    {
        /// <summary>
        /// Internal, so only code in this assembly can create players; all three values pass
        /// unchanged to the base profile.
        /// </summary>
        internal Player(string displayName, string playerId, string avatarUrl)
            : base(displayName, playerId, avatarUrl)
        {
        }
    }
}
