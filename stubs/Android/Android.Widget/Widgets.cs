// Stands in for android.widget's ImageView, ProgressBar, Toast and the adapter views (GridView, ListView) with BaseAdapter.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public class ImageView : View
    {
        ScaleType scaleType = ScaleType.FitCenter;
        public ImageView(Context context) : base(context) { }
        public ImageView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            if (LayoutInflater.ResourceRef(attrs.GetAttributeValue(null, "src")) is int res && res != 0) { try { SetImageResource(res); } catch (Android.Content.Res.Resources.NotFoundException) { } }
            if (LayoutInflater.Text(attrs, "scaleType") is string st) scaleType = ScaleType.ValueOf(st);
            AdjustViewBounds = attrs.GetAttributeBooleanValue(null, "adjustViewBounds", false);
        }

        public Drawable Drawable { get; private set; }
        public bool AdjustViewBounds { get; set; }
        public virtual void SetImageResource(int resId) => SetImageDrawable(Context.Resources.GetDrawable(resId));
        public virtual void SetImageBitmap(Bitmap bm) => SetImageDrawable(bm == null ? null : new BitmapDrawable(Context.Resources, bm));
        public virtual void SetImageDrawable(Drawable drawable) { Drawable = drawable; RequestLayout(); }
        public void SetScaleType(ScaleType scaleType) => this.scaleType = scaleType;

        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) =>
            SetMeasuredDimension(ResolveSize(Math.Max(MinimumWidth, (Drawable?.IntrinsicWidth ?? 0) + PaddingLeft + PaddingRight), widthMeasureSpec),
                ResolveSize(Math.Max(MinimumHeight, (Drawable?.IntrinsicHeight ?? 0) + PaddingTop + PaddingBottom), heightMeasureSpec));

        public sealed class ScaleType : Java.Lang.Object
        {
            readonly string name;
            ScaleType(string name) { this.name = name; }
            public static readonly ScaleType Center = new ScaleType("center"), CenterCrop = new ScaleType("centerCrop"), CenterInside = new ScaleType("centerInside"),
                FitCenter = new ScaleType("fitCenter"), FitEnd = new ScaleType("fitEnd"), FitStart = new ScaleType("fitStart"), FitXy = new ScaleType("fitXY"), Matrix = new ScaleType("matrix");
            public static ScaleType ValueOf(string name) => Array.Find(new[] { Center, CenterCrop, CenterInside, FitCenter, FitEnd, FitStart, FitXy, Matrix }, s => s.name.Equals(name, StringComparison.OrdinalIgnoreCase)) ?? FitCenter;
            public override string ToString() => name;
        }
    }

    public class ProgressBar : View
    {
        int progress, max = 100;
        public ProgressBar(Context context) : base(context) { }
        public ProgressBar(Context context, IAttributeSet attrs) : base(context, attrs) { Init(attrs); }
        public ProgressBar(Context context, IAttributeSet attrs, int defStyleAttr) : base(context, attrs)
        {
            Init(attrs);
            if (defStyleAttr == Android.Resource.Attribute.ProgressBarStyleHorizontal) Indeterminate = false;
        }
        void Init(IAttributeSet attrs)
        {
            if (attrs == null) return;
            max = attrs.GetAttributeIntValue(null, "max", 100);
            progress = attrs.GetAttributeIntValue(null, "progress", 0);
            Indeterminate = attrs.GetAttributeBooleanValue(null, "indeterminate", (attrs.GetAttributeValue(null, "style") ?? "").Contains("Horizontal") ? false : true);
        }
        public bool Indeterminate { get; set; } = true;
        public int Max { get => max; set { max = Math.Max(0, value); if (progress > max) progress = max; } }
        public int Progress { get => progress; set => progress = Math.Max(0, Math.Min(value, max)); }
        protected override void OnMeasure(int widthMeasureSpec, int heightMeasureSpec) =>
            SetMeasuredDimension(ResolveSize(Math.Max(MinimumWidth, 96), widthMeasureSpec), ResolveSize(Math.Max(MinimumHeight, Indeterminate ? 96 : 32), heightMeasureSpec));
    }

    public enum ToastLength { Short = 0, Long = 1 }

    /// <summary>A toast shown is recorded in DeviceHost.Toasts (and written to stderr).</summary>
    public class Toast : Java.Lang.Object
    {
        public Toast(Context context) { Context = context; }
        public Context Context { get; }
        public string Text { get; private set; }
        public ToastLength Duration { get; set; }
        public GravityFlags Gravity { get; private set; }
        public View View { get; set; }
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(context) { Text = text, Duration = duration };
        public static Toast MakeText(Context context, int resId, ToastLength duration) => MakeText(context, context.Resources.GetString(resId), duration);
        public void SetText(string s) => Text = s;
        public void SetText(int resId) => Text = Context.Resources.GetString(resId);
        public void SetGravity(GravityFlags gravity, int xOffset, int yOffset) => Gravity = gravity;
        public void Show() => DeviceHost.ShowToast(Text);
        public void Cancel() { }
    }

    public interface IAdapter
    {
        int Count { get; }
        Java.Lang.Object GetItem(int position);
        long GetItemId(int position);
        View GetView(int position, View convertView, ViewGroup parent);
        void RegisterDataSetObserver(Android.Database.DataSetObserver observer);
        void UnregisterDataSetObserver(Android.Database.DataSetObserver observer);
    }
    public interface IListAdapter : IAdapter { }
    public interface ISpinnerAdapter : IAdapter { }

    public abstract class BaseAdapter : Java.Lang.Object, IListAdapter, ISpinnerAdapter
    {
        readonly List<Android.Database.DataSetObserver> observers = new List<Android.Database.DataSetObserver>();
        protected BaseAdapter() { }
        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
        public virtual bool IsEmpty => Count == 0;
        public void RegisterDataSetObserver(Android.Database.DataSetObserver observer) { lock (observers) observers.Add(observer); }
        public void UnregisterDataSetObserver(Android.Database.DataSetObserver observer) { lock (observers) observers.Remove(observer); }
        public virtual void NotifyDataSetChanged() { Android.Database.DataSetObserver[] all; lock (observers) all = observers.ToArray(); foreach (var o in all) o.OnChanged(); }
    }

    public abstract class BaseAdapter<T> : BaseAdapter
    {
        public abstract T this[int position] { get; }
        public override Java.Lang.Object GetItem(int position) => this[position] as Java.Lang.Object;
    }

    public abstract class AdapterView : ViewGroup
    {
        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public event EventHandler<ItemClickEventArgs> ItemClick;

        public bool PerformItemClick(View view, int position, long id)
        {
            if (ItemClick == null) return false;
            ItemClick(this, new ItemClickEventArgs(this, view, position, id));
            return true;
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(AdapterView parent, View view, int position, long id) { Parent = parent; View = view; Position = position; Id = id; }
            public AdapterView Parent { get; }
            public View View { get; }
            public int Position { get; }
            public long Id { get; }
        }
    }

    public abstract class AdapterView<T> : AdapterView where T : class, IAdapter
    {
        protected AdapterView(Context context) : base(context) { }
        protected AdapterView(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public abstract T Adapter { get; set; }
    }

    /// <summary>Shows every item of its adapter as a child; a tap on a child raises ItemClick with its position.</summary>
    public abstract class AbsListView : AdapterView<IListAdapter>
    {
        IListAdapter adapter;
        readonly Observer observer;
        protected AbsListView(Context context) : base(context) { observer = new Observer(this); }
        protected AbsListView(Context context, IAttributeSet attrs) : base(context, attrs) { observer = new Observer(this); }

        public override IListAdapter Adapter
        {
            get => adapter;
            set { adapter?.UnregisterDataSetObserver(observer); adapter = value; adapter?.RegisterDataSetObserver(observer); Populate(); }
        }

        void Populate()
        {
            var old = Children;
            RemoveAllViews();
            for (int i = 0; adapter != null && i < adapter.Count; i++)
                AddView(adapter.GetView(i, i < old.Count ? old[i] : null, this));
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            if (e.Action != MotionEventActions.Up) return true;
            for (int i = 0; i < ChildCount; i++)
            {
                var c = GetChildAt(i);
                if (e.GetX() >= c.Left && e.GetX() < c.Right && e.GetY() + ScrollY >= c.Top && e.GetY() + ScrollY < c.Bottom)
                    return PerformItemClick(c, i, adapter.GetItemId(i));
            }
            return true;
        }

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int w, int h) : base(w, h) { }
            public LayoutParams(ViewGroup.LayoutParams source) : base(source) { }
        }

        sealed class Observer : Android.Database.DataSetObserver
        {
            readonly AbsListView list;
            public Observer(AbsListView list) { this.list = list; }
            public override void OnChanged() => list.Populate();
        }
    }

    public class GridView : AbsListView
    {
        public GridView(Context context) : base(context) { }
        public GridView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
            var n = attrs.GetAttributeValue(null, "numColumns");
            NumColumns = n == "auto_fit" ? -1 : attrs.GetAttributeIntValue(null, "numColumns", 1);
            ColumnWidth = LayoutInflater.Dimension(attrs, "columnWidth", 0);
        }
        public int NumColumns { get; set; } = 1;
        public int ColumnWidth { get; set; }

        int Columns(int width) => NumColumns > 0 ? NumColumns : Math.Max(1, ColumnWidth > 0 ? width / ColumnWidth : width / Math.Max(1, Laid.Select(c => c.MeasuredWidth).DefaultIfEmpty(1).Max()));

        protected override void OnLayout(bool changed, int l, int t, int r, int b)
        {
            var kids = new List<View>(Laid);
            int cols = Columns(r - l - PaddingLeft - PaddingRight), cell = (r - l - PaddingLeft - PaddingRight) / cols, y = PaddingTop;
            for (int i = 0; i < kids.Count; i += cols)
            {
                int rowH = 0;
                for (int j = 0; j < cols && i + j < kids.Count; j++)
                {
                    var c = kids[i + j];
                    int x = PaddingLeft + j * cell;
                    c.Layout(x, y, x + c.MeasuredWidth, y + c.MeasuredHeight);
                    rowH = Math.Max(rowH, c.MeasuredHeight);
                }
                y += rowH;
            }
        }
    }
}
