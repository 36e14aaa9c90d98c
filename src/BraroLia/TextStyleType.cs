/*
 * Names text style categories, from big titles to big buttons.
 */
namespace BraroLia
{
    public enum TextStyleType
    {
        TitleBig,
        TitleContent,
        Text,
        Button,
        BigContent,
        BigButton
    }
}
