/*
 * Names two connection kinds, wifi and three_g, for a user profile.
 */
namespace FyberPlugin
{
    public enum UserConnection
    {
        wifi,
        three_g
    }
}
