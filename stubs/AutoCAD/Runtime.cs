// Stand-in for AutoCAD's .NET API (Runtime, Windows, Colors, Internal), written from the plug-in's calls.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.AutoCAD.DatabaseServices;

namespace Autodesk.AutoCAD.Runtime
{
    public enum CommandFlags
    {
        Modal = 0
    }

    [AttributeUsage(AttributeTargets.Method, AllowMultiple = true)]
    public sealed class CommandMethodAttribute : Attribute
    {
        public CommandMethodAttribute(string globalName)
        {
            GlobalName = globalName;
        }

        /// <summary>
        /// The flags argument is ignored and not kept, unlike AutoCAD's attribute, which exposes it
        /// as a property.
        /// </summary>
        public CommandMethodAttribute(string globalName, CommandFlags flags) : this(globalName)
        {
        }

        public string GlobalName { get; }
    }

    public interface IExtensionApplication
    {
        void Initialize();

        void Terminate();
    }

    public class RXClass
    {
        internal RXClass(string name)
        {
            Name = name;
        }

        public string Name { get; }
    }
}

namespace Autodesk.AutoCAD.Windows
{
    public enum DockSides
    {
        Left = 0x1000
    }

    public enum StateEventIndex
    {
        Hide = 0,
        Show = 1
    }

    public delegate void PaletteSetStateEventHandler(object sender, PaletteSetStateEventArgs e);

    public class PaletteSetStateEventArgs : EventArgs
    {
        internal PaletteSetStateEventArgs(StateEventIndex newState)
        {
            NewState = newState;
        }

        public StateEventIndex NewState { get; }
    }

    public class Window
    {
        /// <summary>
        /// This is always zero here, where AutoCAD gives the window's real native handle.
        /// </summary>
        public IntPtr Handle => IntPtr.Zero;
    }

    public class Palette
    {
        internal Palette(PaletteSet paletteSet, string name, Control control)
        {
            PaletteSet = paletteSet;
            Name = name;
            Control = control;
        }

        public PaletteSet PaletteSet { get; }
        internal string Name { get; }
        internal Control Control { get; }
    }

    // A tool window that holds the added controls; closing it hides it, as AutoCAD's palettes do.
    public class PaletteSet : Form
    {
        private readonly List<Palette> palettes = new List<Palette>();

        /// <summary>
        /// The tool id is ignored here; AutoCAD uses it to keep the palette set's size and position
        /// between sessions.
        /// </summary>
        public PaletteSet(string name, Guid toolId)
        {
            Text = name;
            FormBorderStyle = FormBorderStyle.SizableToolWindow;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
        }

        public int Count => palettes.Count;

        public Palette this[int index] => palettes[index];

        /// <summary>
        /// The value is only stored; setting it does not dock the form, unlike AutoCAD.
        /// </summary>
        public new DockSides Dock { get; set; }

        public event PaletteSetStateEventHandler StateChanged;

        public Palette Add(string name, Control control)
        {
            if (control is Form form)
                form.TopLevel = false;
            control.Dock = DockStyle.Fill;
            Controls.Add(control);
            var palette = new Palette(this, name, control);
            palettes.Add(palette);
            return palette;
        }

        public void Remove(int index)
        {
            Controls.Remove(palettes[index].Control);
            palettes.RemoveAt(index);
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            StateChanged?.Invoke(this, new PaletteSetStateEventArgs(Visible ? StateEventIndex.Show : StateEventIndex.Hide));
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            if (e.CloseReason == CloseReason.UserClosing)
            {
                e.Cancel = true;
                Hide();
            }
            base.OnFormClosing(e);
        }
    }
}

namespace Autodesk.AutoCAD.Colors
{
    public sealed class Color
    {
        private Color(System.Drawing.Color value)
        {
            Value = value;
        }

        internal System.Drawing.Color Value { get; }

        public static Color FromColor(System.Drawing.Color value) => new Color(value);
    }
}

namespace Autodesk.AutoCAD.Internal
{
    public static class Utils
    {
        // Sets the pick-first selection; the stand-in has no screen selection to show.
        public static void SelectObjects(ObjectId[] selection)
        {
        }
    }
}
