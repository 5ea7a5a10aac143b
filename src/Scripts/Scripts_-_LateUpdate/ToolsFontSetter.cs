// The font each language uses for a UI text that was authored with a Latin font: Latin languages keep the
// authored font; the others switch to the fonts the Manager holds (Font_JP, Font_KR, Font_SC, Font_TC,
// Font_General), looked up by name in TMP_Settings.fallbackFontAssets by Dialog_Display.
public static class ToolsFontSetter
{
    public class LanguageFonts
    {
        private readonly string languageFontName;

        public LanguageFonts(string languageFontName)
        {
            this.languageFontName = languageFontName;
        }

        //defaultFontName: the name of the font asset the text was authored with
        public bool TryGetValue(string defaultFontName, out string fontName)
        {
            fontName = null;
            if (string.IsNullOrEmpty(defaultFontName))
                return false;

            fontName = languageFontName ?? defaultFontName;
            return true;
        }
    }

    //Indexed by (int)AvailableLanguages
    public static readonly LanguageFonts[] FontDictionary = BuildFontDictionary();

    private static LanguageFonts[] BuildFontDictionary()
    {
        System.Array languages = System.Enum.GetValues(typeof(AvailableLanguages));
        LanguageFonts[] fonts = new LanguageFonts[languages.Length];

        foreach (AvailableLanguages language in languages)
        {
            string fontName = null;
            switch (language)
            {
                case AvailableLanguages.Japanese: fontName = "Font_JP"; break;
                case AvailableLanguages.Korean: fontName = "Font_KR"; break;
                case AvailableLanguages.Chinese_Simplified: fontName = "Font_SC"; break;
                case AvailableLanguages.Chinese_Traditional: fontName = "Font_TC"; break;
                case AvailableLanguages.Russian:
                case AvailableLanguages.Polish:
                case AvailableLanguages.Turkish: fontName = "Font_General"; break;
            }
            fonts[(int)language] = new LanguageFonts(fontName);
        }

        return fonts;
    }
}
