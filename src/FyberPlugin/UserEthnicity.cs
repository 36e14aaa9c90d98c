/*
 * Lists ethnicity values for a user profile, with other as the last value.
 */
namespace FyberPlugin
{
    public enum UserEthnicity
    {
        asian,
        black,
        hispanic,
        indian,
        middle_eastern,
        native_american,
        pacific_islander,
        white,
        other
    }
}
