/*
 * Lists education levels for a user profile, with other as the zero default.
 */
namespace FyberPlugin
{
    public enum UserEducation
    {
        other,
        none,
        high_school,
        in_college,
        some_college,
        associates,
        bachelors,
        masters,
        doctorate
    }
}
