/*
 * Reads the SELNOZOItem stored in the entity's XRecord and lists each settable property as a name
 * and value row. If the entity has no stored item, the grid stays empty.
 */
using Autodesk.AutoCAD.DatabaseServices;
using LandaTo.Core.Extensions;
using LandaTo.Core.Models;
using LandaTo.Core.UserControls;
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace LandaTo.Forms
{
    /// <summary>
    /// Shows, read-only, the SELNOZOItem stored on an entity.
    /// </summary>
    public class FormObjectInspector : DraggableForm
    {
        private DataGridView dgvProperties;

        public FormObjectInspector(ObjectId id)
        {
            InitializeComponent();

            var item = id.GetXRecord<SELNOZOItem>();
            if (item == null)
                return;

            foreach (var property in typeof(SELNOZOItem).GetProperties().Where(c => c.CanWrite))
            {
                var value = property.GetValue(item, null);
                // Finds the type that declares the value's parameterless ToString. A null value
                // leaves this null, and Convert.ToString then gives an empty string.
                var toString = value?.GetType().GetMethod("ToString", Type.EmptyTypes).DeclaringType;
                // A type that does not override ToString would only print its type name, so it is
                // shown as JSON instead. For example, Size, a SELNOZOSize, appears as
                // {"A":…,"B":…,"C":…}, while ObjectBox uses SELNOZOBox's own ToString.
                var text = toString == typeof(object) || toString == typeof(ValueType) ? JsonConvert.SerializeObject(value) : Convert.ToString(value);
                dgvProperties.Rows.Add(property.Name, text);
            }
        }

        private void InitializeComponent()
        {
            var resources = new ComponentResourceManager(typeof(FormObjectInspector));
            ClientSize = new Size(500, 600);
            dgvProperties = FormsHelper.CreateGrid("dgvProperties", new Point(12, 12), new Size(476, 576), "colProperty", "colValue");
            dgvProperties.Columns["colProperty"].FillWeight = 50;
            dgvProperties.Columns["colValue"].DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            dgvProperties.AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells;

            Controls.Add(dgvProperties);
            StartPosition = FormStartPosition.CenterScreen;
            FormsHelper.ApplyResources(resources, this);
        }
    }
}
