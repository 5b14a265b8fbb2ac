// Stand-in for the ERP client's UI API (SAPbouiCOM): what the client shows of its forms, as text
// (the "show" and "forms" commands).
using System.Linq;
using System.Text;

namespace SAPbouiCOM
{
    /// <summary>
    /// Renders the application as plain text: Forms gives one line per form with id, type, quoted
    /// title, mode and a hidden marker, or "(no forms)" when there are none. Form prints a header,
    /// then one line per visible item with its type and its caption or value. Matrices and grids
    /// get a table of their visible columns, with selected rows starred. Mode and type names are
    /// the enum names with the first three characters cut off, lowercased.
    /// </summary>
    internal static class Display
    {
        public static string Forms(Application application)
        {
            var text = new StringBuilder();
            foreach (var form in application.Forms.All)
                text.AppendLine(form.UniqueID + " " + form.TypeEx + " \"" + form.Title + "\" " + ModeName(form.Mode) + (form.Visible ? "" : " (hidden)"));
            return text.Length == 0 ? "(no forms)" : text.ToString().TrimEnd();
        }

        public static string Form(Form form)
        {
            var text = new StringBuilder();
            text.Append("form ").Append(form.UniqueID).Append(" type=").Append(form.TypeEx).Append(" \"").Append(form.Title).Append("\" mode=")
                .Append(ModeName(form.Mode)).Append(" pane=").Append(form.PaneLevel).AppendLine();
            foreach (var item in form.Items.All)
            {
                if (!item.Visible) continue;
                text.Append("  ").Append(item.UniqueID).Append(' ').Append(TypeName(item.Type));
                if (!item.Enabled) text.Append(" (disabled)");
                switch (item.Type)
                {
                    case BoFormItemTypes.it_STATIC:
                    case BoFormItemTypes.it_BUTTON:
                    case BoFormItemTypes.it_FOLDER:
                        text.Append(" \"").Append(item.Caption).Append('"');
                        if (item.Type == BoFormItemTypes.it_FOLDER && item.FolderSelected) text.Append(" [selected]");
                        break;
                    case BoFormItemTypes.it_CHECK_BOX:
                        text.Append(" \"").Append(item.Caption).Append("\" ").Append(((CheckBox)item.Specific).Checked ? "[x]" : "[ ]");
                        break;
                    case BoFormItemTypes.it_OPTION_BUTTON:
                        text.Append(" \"").Append(item.Caption).Append("\" ").Append(((OptionBtn)item.Specific).Selected ? "(o)" : "( )");
                        break;
                    case BoFormItemTypes.it_MATRIX:
                        Matrix(text, (Matrix)item.Specific);
                        continue;
                    case BoFormItemTypes.it_GRID:
                        Grid(text, (Grid)item.Specific);
                        continue;
                    case BoFormItemTypes.it_RECTANGLE:
                    case BoFormItemTypes.it_LINKED_BUTTON:
                        break;
                    default:
                        text.Append(" = \"").Append(item.Value).Append('"');
                        if (item.ValidValues.Count > 0)
                            text.Append(" (").Append(string.Join(", ", item.ValidValues.Cast<ValidValue>().Select(v => v.Value + "=" + v.Description))).Append(')');
                        break;
                }
                if (item.Description.Length > 0) text.Append("  // ").Append(item.Description);
                text.AppendLine();
            }
            return text.ToString().TrimEnd();
        }

        private static void Matrix(StringBuilder text, Matrix matrix)
        {
            var columns = matrix.Columns.All.Where(c => c.Visible).ToList();
            text.Append(" rows=").Append(matrix.RowCount).AppendLine();
            text.Append("    # | ").AppendLine(string.Join(" | ", columns.Select(c => c.UniqueID + (c.Title.Length > 0 && c.Title != c.UniqueID ? " \"" + c.Title + "\"" : ""))));
            for (int row = 1; row <= matrix.RowCount; row++)
                text.Append("    ").Append(row).Append(matrix.IsRowSelected(row) ? "*" : "").Append(" | ")
                    .AppendLine(string.Join(" | ", columns.Select(c => c.ShownCell(row - 1))));
        }

        private static void Grid(StringBuilder text, Grid grid)
        {
            var table = grid.DataTable;
            text.Append(" rows=").Append(grid.Rows.Count).AppendLine();
            if (table == null) return;
            var columns = table.Columns.All.Where(c => grid.State(c.Name).Visible).ToList();
            text.Append("    # | ").AppendLine(string.Join(" | ", columns.Select(c => c.Name)));
            for (int row = 0; row < grid.Rows.Count; row++)
                text.Append("    ").Append(row).Append(grid.Rows.SelectedRows.IsSelected(row) ? "*" : "").Append(" | ")
                    .AppendLine(string.Join(" | ", columns.Select(c => table.GetString(c.Name, row))));
        }

        public static string ModeName(BoFormMode mode)
        {
            return mode.ToString().Substring(3).Replace("_MODE", "").ToLowerInvariant();
        }

        private static string TypeName(BoFormItemTypes type)
        {
            return type.ToString().Substring(3).ToLowerInvariant().Replace("_", "");
        }
    }
}
