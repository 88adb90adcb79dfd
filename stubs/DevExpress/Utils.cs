// Stand-in for part of the DevExpress WinForms suite (DevExpress.Utils and its
// sub-namespaces), written only from what this project's own callers use.
// Style settings are accepted and stored but otherwise ignored.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.Utils
{
    public enum DefaultBoolean { False }

    public enum HorzAlignment { Default }

    public enum ToolTipAnchor { Default, Object }

    public enum FormatType { DateTime }

    /// <summary>Which appearance settings are in use (style only, ignored).</summary>
    public class AppearanceOptions
    {
        public bool UseForeColor { get; set; }
        public bool UseBackColor { get; set; }
        public bool UseImage { get; set; }
        public bool UseTextOptions { get; set; }
    }

    /// <summary>Colours and image of an element (style only, ignored).</summary>
    public class AppearanceObject
    {
        public Color ForeColor { get; set; }
        public Color BackColor { get; set; }
        public Image Image { get; set; }
        public AppearanceOptions Options { get; } = new AppearanceOptions();
    }

    public class SerializableAppearanceObject : AppearanceObject
    {
    }

    public class KeyShortcut
    {
        public KeyShortcut(Keys key) { }
    }

    /// <summary>Display or edit format of a value.</summary>
    public class FormatInfo
    {
        public string FormatString { get; set; } = "";
        public FormatType FormatType { get; set; }
    }

    /// <summary>One shared WinForms tooltip that shows the ToolTip strings of the editors.</summary>
    internal static class ToolTips
    {
        static readonly ToolTip tip = new ToolTip();
        public static void Set(Control control, string text) => tip.SetToolTip(control, text);
    }
}

namespace DevExpress.Utils.Drawing
{
    public enum TextOrientation { Horizontal }
}

namespace DevExpress.Utils.CommonDialogs
{
    public enum FolderBrowserStyle { Default }
}

namespace DevExpress.Utils.Behaviors
{
    /// <summary>Something that adds a piece of behaviour to a control.</summary>
    public abstract class Behavior
    {
        internal abstract void Attach(Control target);
    }

    /// <summary>Attaches behaviours to controls.</summary>
    public class BehaviorManager : Component, ISupportInitialize
    {
        public BehaviorManager(IContainer container)
        {
            container?.Add(this);
        }

        public void SetBehaviors(Control target, Behavior[] behaviors)
        {
            foreach (var behavior in behaviors)
                behavior?.Attach(target);
        }

        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace DevExpress.Utils.Behaviors.Common
{
    using DevExpress.Utils.CommonDialogs;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;

    public enum FileIconSize { Large }

    public enum CompletionMode { ViewItems }

    /// <summary>
    /// The buttons of a ButtonEdit open a folder picker; the chosen folder is written
    /// into the box.
    /// </summary>
    public sealed class OpenFolderBehavior : Behavior
    {
        OpenFolderBehavior() { }

        public static Behavior Create(Type sourceType, bool showIcon, FileIconSize iconSize,
            object folderImage, object fileImage, CompletionMode completionMode,
            object filter, FolderBrowserStyle style)
            => new OpenFolderBehavior();

        internal override void Attach(Control target)
        {
            if (target is ButtonEdit edit)
                edit.ButtonClick += OnButtonClick;
        }

        static void OnButtonClick(object sender, ButtonPressedEventArgs e)
        {
            var edit = (ButtonEdit)sender;
            using (var dialog = new FolderBrowserDialog())
            {
                string current = edit.Text.Trim();
                if (current.Length > 0 && System.IO.Directory.Exists(current))
                    dialog.SelectedPath = current;
                if (dialog.ShowDialog(edit.FindForm()) == DialogResult.OK && dialog.SelectedPath.Length > 0)
                    edit.Text = dialog.SelectedPath;
            }
        }
    }

    /// <summary>While a path is typed into a TextEdit, folders on disk are suggested.</summary>
    public sealed class FilePathBehavior : Behavior
    {
        FilePathBehavior() { }

        public static Behavior Create(Type sourceType, FileIconSize iconSize, object folderImage,
            object fileImage, CompletionMode completionMode, object filter)
            => new FilePathBehavior();

        internal override void Attach(Control target)
        {
            if (target is TextEdit edit)
                edit.SuggestFolders();
        }
    }
}
