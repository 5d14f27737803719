/*
 * Builds one row per property: a label, then an input, with rows stacked 27 pixels apart, and
 * keeps each property paired with its input. Numeric and NumericDouble properties get a
 * NumericUpDown limited to the property's range; every other type gets a TextBox.
 * GetItemsWithValue reads every input back, in the original order, as name and value pairs, the
 * same pair type that SELNOZOListViewItem.Values holds.
 */
using LandaTo.Core.Models;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace LandaTo.Forms.UserControls
{
    /// <summary>
    /// One labelled input per property: a TextBox for text, a NumericUpDown for numbers.
    /// </summary>
    public class ucProperty : UserControl
    {
        private const int RowHeight = 27;
        private readonly List<KeyValuePair<SELNOZOPropertyItem, Control>> inputs = new List<KeyValuePair<SELNOZOPropertyItem, Control>>();

        public ucProperty(List<SELNOZOPropertyItem> properties, int width)
        {
            // Layout is suspended while the controls are added and resumed once at the end, so the
            // control does not lay itself out again after every row.
            SuspendLayout();
            Name = "ucProperty";
            AutoScroll = true;
            // The height fits all rows plus a small margin; for example, four properties give 4 *
            // 27 + 6 = 114. AutoScroll shows scroll bars if the container makes the control
            // smaller than its content.
            Size = new Size(width, properties.Count * RowHeight + 6);

            // Labels take two fifths of the width. For example, width 300 gives labels 120 wide
            // and inputs that start at 126 and are 300 - 126 - 3 = 171 wide.
            int labelWidth = width * 2 / 5;
            int inputLeft = labelWidth + 6;
            int y = 3;

            foreach (var property in properties)
            {
                var label = new Label
                {
                    Name = "lbl" + property.Name,
                    Text = property.DisplayName ?? property.Name,
                    TextAlign = ContentAlignment.MiddleLeft,
                    Location = new Point(3, y),
                    Size = new Size(labelWidth, 20)
                };

                Control input;
                if (property.Type == SELNOZOPropertyTypes.Numeric || property.Type == SELNOZOPropertyTypes.NumericDouble)
                {
                    // Maximum is raised to at least Minimum because setting a lower Maximum would
                    // pull Minimum down with it. For example, a minimum of 10 and a maximum of 0
                    // give a fixed range of 10 to 10.
                    var numeric = new NumericUpDown
                    {
                        DecimalPlaces = property.Type == SELNOZOPropertyTypes.NumericDouble ? 2 : 0,
                        Minimum = (decimal)property.MinimumSize,
                        Maximum = (decimal)Math.Max(property.MinimumSize, property.MaximumSize)
                    };
                    // The default is clamped into range because setting Value outside
                    // Minimum..Maximum throws. For example, a default of 0 with a range of 10..50
                    // starts at 10.
                    numeric.Value = Math.Min(numeric.Maximum, Math.Max(numeric.Minimum, (decimal)property.DefaultSize));
                    input = numeric;
                }
                else
                {
                    input = new TextBox { Text = property.TextValue ?? "" };
                }

                // The input takes the bare property name as its Name, while its label gets the
                // "lbl" prefix.
                input.Name = property.Name;
                input.Enabled = property.Enabled;
                input.Location = new Point(inputLeft, y);
                input.Size = new Size(width - inputLeft - 3, 23);
                input.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;

                Controls.Add(label);
                Controls.Add(input);
                // Keeping the property next to its input lets GetItemsWithValue pick the read
                // method from the property type without looking up controls by name.
                inputs.Add(new KeyValuePair<SELNOZOPropertyItem, Control>(property, input));
                y += RowHeight;
            }

            ResumeLayout(false);
        }

        public List<KeyValuePair<string, object>> GetItemsWithValue()
        {
            var values = new List<KeyValuePair<string, object>>();
            foreach (var input in inputs)
            {
                object value;
                switch (input.Key.Type)
                {
                    case SELNOZOPropertyTypes.Numeric:
                        // The cast to int truncates toward zero, so a held value of 2.7 gives 2.
                        value = (int)((NumericUpDown)input.Value).Value;
                        break;
                    case SELNOZOPropertyTypes.NumericDouble:
                        // NumericDouble values come back as double, rounded to the two decimal
                        // places the control allows.
                        value = (double)((NumericUpDown)input.Value).Value;
                        break;
                    default:
                        // Text inputs, and any type that is not numeric, return the control's
                        // Text.
                        value = input.Value.Text;
                        break;
                }
                values.Add(new KeyValuePair<string, object>(input.Key.Name, value));
            }
            return values;
        }
    }
}
