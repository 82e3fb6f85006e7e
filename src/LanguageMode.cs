// 言語モード
public enum LanguageMode
{
    Jp,
    En,
}
