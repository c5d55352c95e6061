/*
 * Keeps every DevExpress editor string except the toggle button's default content, which becomes
 * "<Default>".
 */
using DevExpress.Xpf.Editors;

namespace Quest.Tuning.SQLSvr.Presentation.Main
{
    public class QEditorLocalizer : EditorLocalizer
    {
        protected override void PopulateStringTable()
        {
            base.PopulateStringTable();
            AddString(EditorStringId.ToggleButtonDefaultContent, "<Default>");
        }
    }
}
