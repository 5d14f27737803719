/*
 * Builds the read-only grids the forms share and applies a form's localized resources. Forms call
 * CreateGrid while they build their controls, then call ApplyResources after every control has
 * been added. Only controls already in form.Controls at that point receive their resources.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace LandaTo.Forms
{
    /// <summary>
    /// Small helpers shared by the plug-in's code-built forms.
    /// </summary>
    internal static class FormsHelper
    {
        /// <summary>
        /// Every grid gets the same settings: read-only, single full-row selection, no add, delete
        /// or row-header features, and columns that fill the width.
        /// </summary>
        public static DataGridView CreateGrid(string name, Point location, Size size, params string[] columns)
        {
            var grid = new DataGridView
            {
                Name = name,
                Location = location,
                Size = size,
                Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right,
                ReadOnly = true,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                RowHeadersVisible = false,
                MultiSelect = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
                AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
                BackgroundColor = SystemColors.Window
            };
            foreach (var column in columns)
            {
                // The column name doubles as the header text, which lets ApplyResources find the
                // column by that name and set a localized header.
                grid.Columns.Add(column, column);
            }
            return grid;
        }

        /// <summary>
        /// Applies the form's neutral resources to the form, its controls and its grid columns.
        /// </summary>
        public static void ApplyResources(ComponentResourceManager resources, Form form)
        {
            resources.ApplyResources(form, "$this");
            // Only direct children of the form are visited; controls nested inside panels or other
            // containers are not reached.
            foreach (Control control in form.Controls)
            {
                resources.ApplyResources(control, control.Name);
                if (control is DataGridView grid)
                {
                    // Grid columns are not controls, so they are walked separately to receive
                    // their header resources.
                    foreach (DataGridViewColumn column in grid.Columns)
                        resources.ApplyResources(column, column.Name);
                }
            }
        }
    }
}
