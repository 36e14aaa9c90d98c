/*
 * Lists three gender values for a user profile, with male as the zero default.
 */
namespace FyberPlugin
{
    public enum UserGender
    {
        male,
        female,
        other
    }
}
