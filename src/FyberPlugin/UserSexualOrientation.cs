/*
 * Lists four sexual orientation values for a user profile, with unknown last.
 */
namespace FyberPlugin
{
    public enum UserSexualOrientation
    {
        straight,
        bisexual,
        gay,
        unknown
    }
}
