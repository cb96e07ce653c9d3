/// <summary>
/// The languages that have a string bag.
/// </summary>
public enum SupportLanguage
{
    kEnglish,
    kKorean,
}
