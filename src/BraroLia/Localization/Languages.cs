/*
 * Lists the localization language codes as two-letter identifiers; EN comes first, so it is the
 * enum's default value zero.
 */
namespace BraroLia.Localization
{
    public enum Languages
    {
        EN,
        RU,
        AL,
        AR,
        CN,
        DE,
        DK,
        ES,
        FL,
        FR,
        ID,
        IL,
        IN,
        IT,
        JP,
        KR,
        MY,
        NL,
        PH,
        PL,
        PT,
        RO,
        SE,
        TH,
        TR,
        UA,
        VN
    }
}
