/// <summary>
/// Language setting, saved as an int under the PlayerPrefs key "lang". auto (0) follows the device language.
/// The values are contiguous and max is the last, so LangPanel can loop from auto to max.
/// </summary>
public enum kLangId
{
    auto = 0,
    chn_s = 1,
    chn_t = 2,
    en = 3,
    span = 4,
    por = 5,
    fr = 6,
    ger = 7,
    it = 8,
    jp = 9,
    kr = 10,
    max = 11
}
