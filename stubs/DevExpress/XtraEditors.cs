// Stand-in for part of the DevExpress WinForms suite (DevExpress.LookAndFeel, DevExpress.XtraEditors
// and DevExpress.XtraEditors.Controls/Repository/Behaviors), written only from what this
// project's own callers use. Each editor is a plain System.Windows.Forms control;
// look-and-feel, appearance, border and image-layout settings are accepted and ignored.
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.LookAndFeel;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.LookAndFeel
{
    /// <summary>Skin settings (style only, ignored).</summary>
    public class UserLookAndFeel
    {
        public string SkinName { get; set; } = "";
        public Color SkinMaskColor { get; set; }
        public Color SkinMaskColor2 { get; set; }
        public DefaultBoolean TouchUIMode { get; set; }
    }
}

namespace DevExpress.XtraEditors
{
    public enum FormBorderEffect { Shadow }

    public enum ImageAlignToText { LeftCenter, RightCenter }

    /// <summary>A plain Form.</summary>
    public class XtraForm : Form
    {
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
        public FormBorderEffect FormBorderEffect { get; set; }
    }

    /// <summary>Image of a SimpleButton, shown before the caption.</summary>
    public class SimpleButtonImageOptions
    {
        readonly Button owner;
        internal SimpleButtonImageOptions(Button owner) { this.owner = owner; }

        public Image Image
        {
            get => owner.Image;
            set
            {
                owner.Image = value;
                owner.ImageAlign = ContentAlignment.MiddleLeft;
                owner.TextImageRelation = TextImageRelation.ImageBeforeText;
            }
        }

        public ImageAlignToText ImageToTextAlignment { get; set; }
    }

    /// <summary>A plain Button.</summary>
    public class SimpleButton : Button
    {
        public SimpleButton() { ImageOptions = new SimpleButtonImageOptions(this); }

        public BorderStyles ButtonStyle { get; set; }
        public SimpleButtonImageOptions ImageOptions { get; }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }

    /// <summary>A plain Label.</summary>
    public class LabelControl : Label
    {
        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    /// <summary>A single-line text box. Text and EditValue are the same string.</summary>
    public class TextEdit : UserControl
    {
        internal readonly TextBox Box = new TextBox();
        string toolTip;

        public TextEdit() : this(new RepositoryItemTextEdit()) { }

        internal TextEdit(RepositoryItemTextEdit properties)
        {
            Properties = properties;
            properties.Owner = this;
            Box.Dock = DockStyle.Fill;
            Controls.Add(Box);
            Height = Box.PreferredHeight;
            Box.TextChanged += (s, e) =>
            {
                OnTextChanged(e);
                EditValueChanged?.Invoke(this, EventArgs.Empty);
            };
        }

        public RepositoryItemTextEdit Properties { get; }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        public override string Text
        {
            get => Box.Text;
            set => Box.Text = value ?? "";
        }

        public object EditValue
        {
            get => Box.Text;
            set => Box.Text = value?.ToString() ?? "";
        }

        public event EventHandler EditValueChanged;

        public new event KeyPressEventHandler KeyPress
        {
            add => Box.KeyPress += value;
            remove => Box.KeyPress -= value;
        }

        public string ToolTip
        {
            get => toolTip;
            set { toolTip = value; ToolTips.Set(Box, value); }
        }

        public new bool Focus() => Box.Focus();

        internal void SuggestFolders()
        {
            Box.AutoCompleteSource = AutoCompleteSource.FileSystemDirectories;
            Box.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
        }
    }

    /// <summary>
    /// A text box with the buttons of Properties.Buttons on its right; pressing one
    /// raises ButtonClick with that button.
    /// </summary>
    public class ButtonEdit : TextEdit
    {
        public ButtonEdit() : base(new RepositoryItemButtonEdit()) { }

        public new RepositoryItemButtonEdit Properties => (RepositoryItemButtonEdit)base.Properties;

        public event ButtonPressedEventHandler ButtonClick;

        internal void RebuildButtons()
        {
            foreach (Control c in Controls.Find("editorButton", false))
            {
                Controls.Remove(c);
                c.Dispose();
            }
            foreach (EditorButton button in Properties.Buttons)
            {
                var pressed = button;
                var b = new Button { Name = "editorButton", Dock = DockStyle.Right, Width = 24, TabStop = false };
                Image image = button.ImageOptions?.Image ?? button.Appearance?.Image;
                if (image != null)
                    b.Image = image;
                else
                    b.Text = button.Kind == ButtonPredefines.Ellipsis ? "..." : "x";
                b.Click += (s, e) => ButtonClick?.Invoke(this, new ButtonPressedEventArgs(pressed));
                Controls.Add(b);
            }
            Box.BringToFront(); // the docked-fill box takes the room the buttons leave
        }
    }

    /// <summary>A check box whose caption is Properties.Caption; EditValue is Checked.</summary>
    public class CheckEdit : CheckBox
    {
        string toolTip;

        public CheckEdit() { Properties = new RepositoryItemCheckEdit(this); }

        public RepositoryItemCheckEdit Properties { get; }

        public object EditValue
        {
            get => Checked;
            set => Checked = value is bool b && b;
        }

        public string ToolTip
        {
            get => toolTip;
            set { toolTip = value; ToolTips.Set(this, value); }
        }

        public ToolTipAnchor ToolTipAnchor { get; set; }
    }

    /// <summary>
    /// Radio buttons, one per item of Properties.Items, stacked in one column.
    /// EditValue is the value of the chosen item; SelectedIndex is its position.
    /// </summary>
    public class RadioGroup : Panel
    {
        object editValue;
        int lastIndex = -1;
        bool building;

        public RadioGroup()
        {
            Properties = new RepositoryItemRadioGroup(this);
        }

        public RepositoryItemRadioGroup Properties { get; }

        public object EditValue
        {
            get => editValue;
            set { editValue = value; Sync(); }
        }

        public int SelectedIndex
        {
            get
            {
                for (int i = 0; i < Properties.Items.Count; i++)
                    if (Equals(Properties.Items[i].Value, editValue))
                        return i;
                return -1;
            }
            set => EditValue = value >= 0 && value < Properties.Items.Count ? Properties.Items[value].Value : null;
        }

        public event EventHandler SelectedIndexChanged;

        internal void RebuildItems()
        {
            building = true;
            Controls.Clear();
            int n = Properties.Items.Count;
            for (int i = 0; i < n; i++)
            {
                int index = i;
                var radio = new RadioButton
                {
                    Text = Properties.Items[i].Description,
                    AutoSize = true,
                    Location = new Point(4, n > 0 ? i * Math.Max(Height, 20 * n) / n + 2 : 2),
                };
                radio.CheckedChanged += (s, e) =>
                {
                    if (!building && radio.Checked)
                        SelectedIndex = index;
                };
                Controls.Add(radio);
            }
            building = false;
            Sync();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            int n = Controls.Count;
            for (int i = 0; i < n; i++)
                Controls[i].Top = i * Math.Max(Height, 20 * n) / n + 2;
        }

        void Sync()
        {
            int index = SelectedIndex;
            building = true;
            for (int i = 0; i < Controls.Count; i++)
                ((RadioButton)Controls[i]).Checked = i == index;
            building = false;
            if (index != lastIndex)
            {
                lastIndex = index;
                SelectedIndexChanged?.Invoke(this, EventArgs.Empty);
            }
        }
    }

    /// <summary>
    /// A number box with up/down arrows and no range limit of its own. Value is the
    /// decimal number; Text is the same number as typed, e.g. "5". Setting Text parses
    /// it into Value at once, and reading Value first parses what was typed, without Enter.
    /// </summary>
    public class SpinEdit : NumericUpDown
    {
        public SpinEdit()
        {
            Minimum = decimal.MinValue;
            Maximum = decimal.MaxValue;
            Properties = new RepositoryItemSpinEdit();
        }

        public RepositoryItemSpinEdit Properties { get; }

        public object EditValue
        {
            get => Value;
            set => Value = value == null ? 0m : Convert.ToDecimal(value);
        }

        public new decimal Value
        {
            get
            {
                Parse(); // Mono's box does not mark typed text as a user edit
                return base.Value;
            }
            set => base.Value = value;
        }

        [Browsable(true), EditorBrowsable(EditorBrowsableState.Always)]
        public override string Text
        {
            get => base.Text;
            set
            {
                base.Text = value;
                if (!parsing) // parsing writes the tidied text back through here
                    Parse();
            }
        }

        void Parse()
        {
            parsing = true;
            try { ValidateEditText(); }
            finally { parsing = false; }
        }

        bool parsing;
    }

    /// <summary>
    /// A date picker shown with Properties.DisplayFormat.FormatString. DateTime is the
    /// picked date and time; it starts at the current date and time.
    /// </summary>
    public class DateEdit : DateTimePicker
    {
        public DateEdit() { Properties = new RepositoryItemDateEdit(this); }

        public RepositoryItemDateEdit Properties { get; }

        public DateTime DateTime
        {
            get => Value;
            set => Value = value;
        }

        /// <summary>A DateTime; setting null (no date) leaves the shown date as it is.</summary>
        public object EditValue
        {
            get => Value;
            set { if (value != null) Value = Convert.ToDateTime(value); }
        }
    }

    /// <summary>A plain progress bar; Properties.Maximum and Step are the bar's own.</summary>
    public class ProgressBarControl : ProgressBar
    {
        public ProgressBarControl() { Properties = new RepositoryItemProgressBar(this); }

        public RepositoryItemProgressBar Properties { get; }
    }

    /// <summary>A progress bar that keeps moving while visible.</summary>
    public class MarqueeProgressBarControl : ProgressBar
    {
        public MarqueeProgressBarControl() { Style = ProgressBarStyle.Marquee; }

        public RepositoryItemMarqueeProgressBar Properties { get; } = new RepositoryItemMarqueeProgressBar();

        public object EditValue { get; set; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    /// <summary>Settings of an editor; Begin/EndInit bracket the designer's changes.</summary>
    public class RepositoryItem : ISupportInitialize
    {
        public void BeginInit() { }
        public void EndInit() => OnEndInit();
        internal virtual void OnEndInit() { }
    }

    public class RepositoryItemTextEdit : RepositoryItem
    {
        internal TextEdit Owner;

        public char PasswordChar
        {
            get => Owner.Box.PasswordChar;
            set => Owner.Box.PasswordChar = value;
        }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
    }

    public class RepositoryItemButtonEdit : RepositoryItemTextEdit
    {
        public RepositoryItemButtonEdit()
        {
            Buttons = new EditorButtonCollection(() => (Owner as ButtonEdit)?.RebuildButtons());
        }

        public EditorButtonCollection Buttons { get; }
        public BorderStyles ButtonsStyle { get; set; }
        /// <summary>Hint shown in grey while the box is empty (style only, ignored).</summary>
        public string NullText { get; set; } = "";
    }

    public class RepositoryItemCheckEdit : RepositoryItem
    {
        readonly CheckEdit owner;
        internal RepositoryItemCheckEdit(CheckEdit owner) { this.owner = owner; }

        public string Caption
        {
            get => owner.Text;
            set => owner.Text = value;
        }

        public HorzAlignment GlyphAlignment { get; set; }
    }

    public class RepositoryItemRadioGroup : RepositoryItem
    {
        internal RepositoryItemRadioGroup(RadioGroup owner)
        {
            Items = new RadioGroupItemCollection(owner.RebuildItems);
        }

        public RadioGroupItemCollection Items { get; }
        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public BorderStyles BorderStyle { get; set; }
        /// <summary>Accepted; the items are always stacked in one column.</summary>
        public int Columns { get; set; }
        public UserLookAndFeel LookAndFeel { get; } = new UserLookAndFeel();
    }

    public class RepositoryItemSpinEdit : RepositoryItem
    {
        /// <summary>Accepted; the spin arrows are always shown.</summary>
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection(null);
    }

    public class RepositoryItemDateEdit : RepositoryItem
    {
        readonly DateEdit owner;

        internal RepositoryItemDateEdit(DateEdit owner) { this.owner = owner; }

        /// <summary>Accepted; the drop-down calendar button is always shown.</summary>
        public EditorButtonCollection Buttons { get; } = new EditorButtonCollection(null);
        public RepositoryItemDateEdit.CalendarProperties CalendarTimeProperties { get; } = new CalendarProperties();
        public FormatInfo DisplayFormat { get; } = new FormatInfo();
        public FormatInfo EditFormat { get; } = new FormatInfo();
        public MaskProperties Mask { get; } = new MaskProperties();

        internal override void OnEndInit()
        {
            if (!string.IsNullOrEmpty(DisplayFormat.FormatString))
            {
                owner.Format = DateTimePickerFormat.Custom;
                owner.CustomFormat = DisplayFormat.FormatString;
            }
        }

        public class CalendarProperties : RepositoryItem
        {
            public EditorButtonCollection Buttons { get; } = new EditorButtonCollection(null);
        }

        public class MaskProperties
        {
            public string EditMask { get; set; } = "";
        }
    }

    public class RepositoryItemProgressBar : RepositoryItem
    {
        readonly ProgressBar owner;
        internal RepositoryItemProgressBar(ProgressBar owner) { this.owner = owner; }

        public int Maximum
        {
            get => owner.Maximum;
            set => owner.Maximum = value;
        }

        public int Step
        {
            get => owner.Step;
            set => owner.Step = value;
        }

        /// <summary>Accepted; no text is drawn on the bar.</summary>
        public bool PercentView { get; set; }
        /// <summary>Accepted; no text is drawn on the bar.</summary>
        public bool ShowTitle { get; set; }
        public Utils.Drawing.TextOrientation TextOrientation { get; set; }
    }

    public class RepositoryItemMarqueeProgressBar : RepositoryItem
    {
    }
}

namespace DevExpress.XtraEditors.Behaviors
{
    /// <summary>Names how OpenFolderBehavior attaches to a ButtonEdit (marker only).</summary>
    public sealed class OpenFolderBehaviorSourceForButtonEdit { }

    /// <summary>Names how FilePathBehavior attaches to a TextEdit (marker only).</summary>
    public sealed class FilePathBehaviorSourceForTextEdit { }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum ButtonPredefines { Combo, Ellipsis, Search }

    public enum BorderStyles { NoBorder, Flat, UltraFlat }

    public class EditorButtonImageOptions
    {
        public Image Image { get; set; }
        public ImageAlignToText ImageToTextAlignment { get; set; }
    }

    /// <summary>A button of a ButtonEdit.</summary>
    public class EditorButton
    {
        public EditorButton(ButtonPredefines kind)
        {
            Kind = kind;
        }

        public EditorButton(ButtonPredefines kind, string caption, int width, bool enabled,
            bool visible, bool isLeft, EditorButtonImageOptions imageOptions, KeyShortcut shortcut,
            SerializableAppearanceObject appearance, SerializableAppearanceObject appearanceHovered,
            SerializableAppearanceObject appearancePressed, SerializableAppearanceObject appearanceDisabled,
            string toolTip, object tag, object superTip, ToolTipAnchor toolTipAnchor)
        {
            Kind = kind;
            ImageOptions = imageOptions;
            Appearance = appearance;
        }

        internal ButtonPredefines Kind { get; }
        internal EditorButtonImageOptions ImageOptions { get; }
        internal SerializableAppearanceObject Appearance { get; }
    }

    public class EditorButtonCollection : NotifyingCollection<EditorButton>
    {
        internal EditorButtonCollection(Action changed) : base(changed) { }
    }

    /// <summary>An item of a RadioGroup: the value it stands for and the caption shown.</summary>
    public class RadioGroupItem
    {
        public RadioGroupItem(object value, string description)
        {
            Value = value;
            Description = description;
        }

        internal object Value { get; }
        internal string Description { get; }
    }

    public class RadioGroupItemCollection : NotifyingCollection<RadioGroupItem>
    {
        internal RadioGroupItemCollection(Action changed) : base(changed) { }
    }

    /// <summary>A list that tells its editor whenever it changes.</summary>
    public abstract class NotifyingCollection<T> : Collection<T>
    {
        readonly Action changed;
        internal NotifyingCollection(Action changed) { this.changed = changed; }

        public void AddRange(T[] items)
        {
            foreach (var item in items)
                Items.Add(item);
            changed?.Invoke();
        }

        protected override void InsertItem(int index, T item) { base.InsertItem(index, item); changed?.Invoke(); }
        protected override void SetItem(int index, T item) { base.SetItem(index, item); changed?.Invoke(); }
        protected override void RemoveItem(int index) { base.RemoveItem(index); changed?.Invoke(); }
        protected override void ClearItems() { base.ClearItems(); changed?.Invoke(); }
    }

    public class ButtonPressedEventArgs : EventArgs
    {
        public ButtonPressedEventArgs(EditorButton button) { }
    }

    public delegate void ButtonPressedEventHandler(object sender, ButtonPressedEventArgs e);
}
