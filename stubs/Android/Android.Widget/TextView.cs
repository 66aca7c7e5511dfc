// Stands in for android.widget.TextView and its kin (EditText, Button, CompoundButton, CheckBox, Switch, RadioButton): text state and text events.
using System;
using System.Linq;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;

namespace Android.Widget
{
    public class TextView : View
    {
        string text = "";
        Java.Lang.ICharSequence formatted;
        readonly Drawable[] compound = new Drawable[4];
        Layout layout;

        public TextView(Context context) : base(context) { }
        public TextView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            if (attrs == null) return;
            text = LayoutInflater.Text(attrs, "text") ?? "";
            Hint = LayoutInflater.Text(attrs, "hint");
            if (LayoutInflater.Text(attrs, "textSize") is string size) Paint.TextSize = LayoutInflater.ParseDimension(size);
            if (LayoutInflater.ColorValue(attrs, "textColor") is Color c) SetTextColor(c);
            if (LayoutInflater.Text(attrs, "gravity") is string g) Gravity = LayoutInflater.Gravity(g);
            if (LayoutInflater.Text(attrs, "textStyle") == "bold") Paint.SetTypeface(Typeface.DefaultBold);
            AllCaps = attrs.GetAttributeBooleanValue(null, "textAllCaps", AllCaps);
            if (LayoutInflater.Text(attrs, "inputType") is string input) InputType = input.Contains("number") ? InputTypes.ClassNumber : input.Contains("phone") ? InputTypes.ClassPhone : InputTypes.ClassText;
        }
        public TextView(Context context, IAttributeSet attrs, int defStyleAttr) : this(context, attrs) { }

        public TextPaint Paint { get; } = new TextPaint { TextSize = TypedValue.ApplyDimension(ComplexUnitType.Sp, 14, DisplayMetrics.Screen) };

        /// <summary>Setting the text raises BeforeTextChanged, TextChanged and AfterTextChanged as Android's text watchers do.</summary>
        public string Text
        {
            get => text;
            set => SetText(value, BufferType.Normal);
        }
        public virtual void SetText(string value, BufferType type) => Change(value ?? "", null);
        public void SetText(Java.Lang.ICharSequence value, BufferType type) => Change(value?.ToString() ?? "", value);
        public void SetText(int resid) => SetText(Context.Resources.GetString(resid), BufferType.Normal);
        public void SetText(char[] chars, int start, int len) => SetText(new string(chars, start, len), BufferType.Normal);

        void Change(string value, Java.Lang.ICharSequence rich)
        {
            var old = text;
            BeforeTextChanged?.Invoke(this, new TextChangedEventArgs(new Java.Lang.String(old), 0, old.Length, value.Length));
            text = value;
            formatted = rich;
            layout = null;
            OnTextChanged(new Java.Lang.String(value), 0, old.Length, value.Length);
            TextChanged?.Invoke(this, new TextChangedEventArgs(new Java.Lang.String(value), 0, old.Length, value.Length));
            AfterTextChanged?.Invoke(this, new AfterTextChangedEventArgs(null));
            if (old.Length != value.Length) RequestLayout();
        }
        protected virtual void OnTextChanged(Java.Lang.ICharSequence text, int start, int lengthBefore, int lengthAfter) { }

        public event EventHandler<TextChangedEventArgs> BeforeTextChanged;
        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<AfterTextChangedEventArgs> AfterTextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        /// <summary>What the keyboard's action key does (Done, Next...): raises EditorAction.</summary>
        public virtual void OnEditorAction(ImeAction actionCode)
        {
            var e = new EditorActionEventArgs(true, actionCode, null);
            EditorAction?.Invoke(this, e);
        }

        public int Length() => text.Length;
        public string Hint { get; set; }
        public GravityFlags Gravity { get; set; } = GravityFlags.Top | GravityFlags.Left;
        public Typeface Typeface { get => Paint.Typeface; set => Paint.SetTypeface(value); }
        public void SetTypeface(Typeface tf) => Paint.SetTypeface(tf);
        public void SetTypeface(Typeface tf, TypefaceStyle style) => Paint.SetTypeface(Typeface.Create(tf, style));
        public Color CurrentTextColor { get; private set; } = Color.Black;
        public void SetTextColor(Color color) => CurrentTextColor = color;
        /// <summary>Get: the size in pixels; set: in sp, as Android does.</summary>
        public float TextSize { get => Paint.TextSize; set => SetTextSize(ComplexUnitType.Sp, value); }
        public void SetTextSize(ComplexUnitType unit, float size) { Paint.TextSize = TypedValue.ApplyDimension(unit, size, DisplayMetrics.Screen); layout = null; RequestLayout(); }
        public bool AllCaps { get; private set; }
        public void SetAllCaps(bool allCaps) => AllCaps = allCaps;
        public InputTypes InputType { get; set; } = InputTypes.ClassText;

        /// <summary>Applies a style resource's textSize, textColor and textStyle (Resources/values styles).</summary>
        public void SetTextAppearance(Context context, int resId)
        {
            var style = Android.Content.Res.ResourceTable.Value("style", Android.Content.Res.ResourceTable.Name(resId).name);
            if (style == null) return;
            foreach (var item in style.Elements("item"))
            {
                var v = Android.Content.Res.ResourceTable.Resolve(item.Value.Trim());
                switch (((string)item.Attribute("name")).Replace("android:", ""))
                {
                    case "textSize": Paint.TextSize = LayoutInflater.ParseDimension(v); break;
                    case "textColor": if (v.StartsWith("#")) SetTextColor(Color.ParseColor(v)); break;
                    case "textStyle": if (v.Contains("bold")) Paint.SetTypeface(Typeface.DefaultBold); break;
                    case "textAllCaps": AllCaps = v == "true"; break;
                }
            }
            RequestLayout();
        }
        public void SetTextAppearance(int resId) => SetTextAppearance(Context, resId);

        public void SetCompoundDrawables(Drawable left, Drawable top, Drawable right, Drawable bottom) { compound[0] = left; compound[1] = top; compound[2] = right; compound[3] = bottom; RequestLayout(); }
        public Drawable[] GetCompoundDrawables() => (Drawable[])compound.Clone();
        public int CompoundDrawablePadding { get; set; }
        public int CompoundPaddingLeft => PaddingLeft + (compound[0] == null ? 0 : compound[0].Bounds.Width() + CompoundDrawablePadding);
        public int CompoundPaddingRight => PaddingRight + (compound[2] == null ? 0 : compound[2].Bounds.Width() + CompoundDrawablePadding);
        public int CompoundPaddingTop => PaddingTop + (compound[1] == null ? 0 : compound[1].Bounds.Height() + CompoundDrawablePadding);
        public int CompoundPaddingBottom => PaddingBottom + (compound[3] == null ? 0 : compound[3].Bounds.Height() + CompoundDrawablePadding);
        public int ExtendedPaddingTop => CompoundPaddingTop;

        /// <summary>The text laid out in lines across the view's width (words wrapped with the paint's measure).</summary>
        public new Layout Layout => layout ??= new StaticLayout(AllCaps ? text.ToUpperInvariant() : text, Paint, Math.Max(1, Width - CompoundPaddingLeft - CompoundPaddingRight), Android.Text.Layout.Alignment.AlignNormal, 1f, 0f, false);
        public int LineCount => Layout.LineCount;
        public int LineHeight => (int)Math.Ceiling(Paint.FontSpacing);

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
        {
            var shown = AllCaps ? text.ToUpperInvariant() : text;
            int padW = CompoundPaddingLeft + CompoundPaddingRight, padH = CompoundPaddingTop + CompoundPaddingBottom;
            int want = (int)Math.Ceiling(shown.Split('\n').Select(Paint.MeasureText).DefaultIfEmpty(0).Max()) + padW;
            int w = ResolveSize(Math.Max(want, MinimumWidth), widthMeasureSpec);
            layout = new StaticLayout(shown, Paint, Math.Max(1, w - padW), Android.Text.Layout.Alignment.AlignNormal, 1f, 0f, false);
            int lines = Math.Max(1, layout.LineCount);
            SetMeasuredDimension(w, ResolveSize(Math.Max(lines * LineHeight + padH, MinimumHeight), heightMeasureSpec));
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh) { layout = null; base.OnSizeChanged(w, h, oldw, oldh); }

        public enum BufferType { Normal = 0, Spannable = 1, Editable = 2 }

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(bool handled, ImeAction actionId, KeyEvent e) { Handled = handled; ActionId = actionId; Event = e; }
            public bool Handled { get; set; }
            public ImeAction ActionId { get; }
            public KeyEvent Event { get; }
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context) { Focusable = FocusableInTouchMode = Clickable = true; }
        public EditText(Context context, IAttributeSet attrs) : base(context, attrs) { Focusable = FocusableInTouchMode = Clickable = true; }
        public int SelectionStart { get; private set; }
        public int SelectionEnd { get; private set; }
        public void SetSelection(int index) => SetSelection(index, index);
        public void SetSelection(int start, int stop)
        {
            if (start < 0 || stop > Length()) throw new Java.Lang.IndexOutOfBoundsException("setSpan (" + start + " ... " + stop + ") ends beyond length " + Length());
            SelectionStart = start; SelectionEnd = stop;
        }
        public override void SetText(string value, BufferType type) { base.SetText(value, type); SelectionStart = SelectionEnd = Math.Min(SelectionEnd, Length()); }
        public override bool PerformClick() { RequestFocus(); return base.PerformClick(); }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context) { Init(); }
        public Button(Context context, IAttributeSet attrs) : base(context, attrs) { Init(); }
        public Button(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs) { Init(); }
        void Init()
        {
            Clickable = true;
            Gravity = GravityFlags.Center;
            if (Attrs?.GetAttributeValue(null, "textAllCaps") == null) SetAllCaps(true);
            if (Attrs?.GetAttributeValue(null, "padding") == null && PaddingTop == 0) SetPadding(24, 20, 24, 20);
        }
    }

    public abstract class CompoundButton : Button
    {
        bool isChecked;
        protected CompoundButton(Context context) : base(context) { }
        protected CompoundButton(Context context, IAttributeSet attrs) : base(context, attrs) { isChecked = attrs?.GetAttributeBooleanValue(null, "checked", false) ?? false; }
        public event EventHandler<CheckedChangeEventArgs> CheckedChange;
        public bool Checked
        {
            get => isChecked;
            set { if (isChecked == value) return; isChecked = value; CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value)); }
        }
        public virtual void Toggle() => Checked = !Checked;
        /// <summary>A tap toggles the button before the click listeners run.</summary>
        public override bool PerformClick() { Toggle(); base.PerformClick(); return true; }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool isChecked) { IsChecked = isChecked; }
            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton
    {
        public CheckBox(Context context) : base(context) { }
        public CheckBox(Context context, IAttributeSet attrs) : base(context, attrs) { }
    }
}
