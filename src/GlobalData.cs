namespace QCC_TOOL
{
    /// <summary>
    /// Set once by Program.Main before Form_Main is created: SystemLanguage names the language
    /// file, GlobalLanguage holds its texts.
    /// </summary>
    public static class GlobalData
    {
        public static string SystemLanguage;
        public static Language GlobalLanguage;
    }
}
