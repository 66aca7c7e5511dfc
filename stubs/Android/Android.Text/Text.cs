// Stands in for android.text: text layout in lines, TextPaint, text-change event args, Html.FromHtml, input types.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Graphics;

namespace Android.Text
{
    [Flags]
    public enum InputTypes { Null = 0, ClassText = 1, ClassNumber = 2, ClassPhone = 3, ClassDatetime = 4, NumberFlagDecimal = 8192, TextVariationPassword = 128, TextVariationEmailAddress = 32 }

    public class TextPaint : Paint
    {
        public int[] DrawableState;
    }

    public interface ISpanned : Java.Lang.ICharSequence { }
    public interface IEditable : Java.Lang.ICharSequence { }

    public abstract class Layout : Java.Lang.Object
    {
        public enum Alignment { AlignNormal = 0, AlignOpposite = 1, AlignCenter = 2 }

        protected readonly List<string> Lines = new List<string>();
        protected Layout(string text, TextPaint paint, int width) { Text = text; Paint = paint; Width = width; }
        public string Text { get; }
        public TextPaint Paint { get; }
        public int Width { get; }
        public int LineCount => Lines.Count;
        public int Height => (int)Math.Ceiling(LineCount * Paint.FontSpacing);
        public int GetLineTop(int line) => (int)(line * Paint.FontSpacing);
        public void Draw(Canvas canvas)
        {
            for (int i = 0; i < Lines.Count; i++) canvas.DrawText(Lines[i], 0, GetLineTop(i) - Paint.Ascent(), Paint);
        }
    }

    /// <summary>Words wrapped to the width by the paint's measure; hard line breaks kept.</summary>
    public class StaticLayout : Layout
    {
        public StaticLayout(string source, TextPaint paint, int width, Alignment align, float spacingmult, float spacingadd, bool includepad) : base(source, paint, width)
        {
            foreach (var para in (source ?? "").Split('\n'))
            {
                var line = "";
                foreach (var word in para.Split(' '))
                {
                    var tryLine = line.Length == 0 ? word : line + " " + word;
                    if (line.Length > 0 && paint.MeasureText(tryLine) > width) { Lines.Add(line + " "); line = word; }
                    else line = tryLine;
                }
                Lines.Add(line);
            }
        }
    }

    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(Java.Lang.ICharSequence text, int start, int before, int after) { Text = text?.ToString() ?? ""; Start = start; BeforeCount = before; AfterCount = after; }
        public IEnumerable<char> Text { get; }
        public int Start { get; }
        public int BeforeCount { get; }
        public int AfterCount { get; }
    }

    public class AfterTextChangedEventArgs : EventArgs
    {
        public AfterTextChangedEventArgs(IEditable editable) { Editable = editable; }
        public IEditable Editable { get; }
    }

    public static class Html
    {
        sealed class Spanned : Java.Lang.String, ISpanned { public Spanned(string s) : base(s) { } }

        /// <summary>The text of an HTML fragment: tags dropped, &lt;br&gt; and &lt;p&gt; as line breaks, entities decoded.</summary>
        public static ISpanned FromHtml(string source)
        {
            var s = System.Text.RegularExpressions.Regex.Replace(source ?? "", @"<br\s*/?>|</p>", "\n", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            s = System.Text.RegularExpressions.Regex.Replace(s, "<[^>]*>", "");
            return new Spanned(System.Net.WebUtility.HtmlDecode(s).TrimEnd('\n'));
        }
    }
}

namespace Android.Text.Method { public class ScrollingMovementMethod : Java.Lang.Object { } }
namespace Android.Text.Style { public class StyleSpan : Java.Lang.Object { } }
