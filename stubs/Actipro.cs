// Stand-in for the Actipro WPF themes, which no registry here serves: only the members that the
// program calls.
namespace ActiproSoftware.Windows.Themes
{
    public enum ThemeName
    {
        Office2007Word
    }

    /// <summary>
    /// The theme that the Actipro controls of the process use.
    /// </summary>
    public static class ThemeManager
    {
        public static string CurrentTheme { get; set; }
    }
}
