// Stand-in for the DevExpress WPF suite, which no registry here serves: only the members that the
// program calls. The controls draw nothing of their own; they exist so that their metadata can be set.
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace DevExpress.Xpf.Core
{
    /// <summary>
    /// The theme that the controls of the process use.
    /// </summary>
    public static class ThemeManager
    {
        public static string ApplicationThemeName { get; set; }
    }
}

namespace DevExpress.Utils
{
    public class AppearanceObject
    {
        /// <summary>
        /// The font of every appearance that sets none of its own.
        /// </summary>
        public static System.Drawing.Font DefaultFont { get; set; }
    }
}

namespace DevExpress.Xpf.Editors
{
    public enum EditorStringId
    {
        ToggleButtonDefaultContent
    }

    /// <summary>
    /// The string table that the editors read their texts from, through the active localizer.
    /// </summary>
    public class EditorLocalizer
    {
        private readonly Dictionary<EditorStringId, string> FStrings = new Dictionary<EditorStringId, string>();

        public EditorLocalizer()
        {
            PopulateStringTable();
        }

        public static EditorLocalizer Active { get; set; } = new EditorLocalizer();

        public static string GetString(EditorStringId aId)
        {
            return Active.FStrings[aId];
        }

        protected virtual void PopulateStringTable()
        {
            AddString(EditorStringId.ToggleButtonDefaultContent, "(Default)");
        }

        protected void AddString(EditorStringId aId, string aText)
        {
            FStrings[aId] = aText;
        }
    }
}

namespace DevExpress.Xpf.Grid
{
    public class TableView : Control { }
}

namespace DevExpress.Xpf.Grid.LookUp
{
    public class LookUpEdit : Control { }
}

namespace DevExpress.Xpf.Charts
{
    public class ChartControl : Control { }

    public class ConstantLineTitle : Control { }
}

namespace DevExpress.Xpf.Docking
{
    public class DockLayoutManager : Control { }

    public class BaseLayoutItem : Control
    {
        public static readonly DependencyProperty AppearanceProperty = DependencyProperty.Register(
            "Appearance", typeof(Appearance), typeof(BaseLayoutItem), new FrameworkPropertyMetadata(null));
    }

    public class LayoutPanel : BaseLayoutItem { }

    public class Appearance
    {
        public AppearanceObject Normal { get; set; }
        public AppearanceObject Active { get; set; }
    }

    public class AppearanceObject
    {
        public FontFamily FontFamily { get; set; }
        public double FontSize { get; set; }
    }
}
