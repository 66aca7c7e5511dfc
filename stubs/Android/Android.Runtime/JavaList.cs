// Stands in for Mono.Android's JavaList and JavaList<T>: a java.util.ArrayList that managed code uses as an IList. It holds Java
// objects (what the Java side sees); JavaList<T> shows them as T.
using System;
using System.Collections;
using System.Collections.Generic;
using Java.Interop;

namespace Android.Runtime
{
    [Register("java/util/ArrayList", DoNotGenerateAcw = true)]
    public partial class JavaList : Java.Lang.Object, IList
    {
        internal readonly IList items;

        public JavaList() : this(new List<object>(), true) { }
        public JavaList(IEnumerable items) : this() { foreach (var item in items) this.items.Add(J(item)); }
        internal JavaList(IList storage, bool wrap) { items = storage; }

        public object this[int index] { get => items[index]; set => items[index] = J(value); }
        public int Count => items.Count;
        public bool IsFixedSize => false;
        public bool IsReadOnly => false;
        public bool IsSynchronized => false;
        public object SyncRoot => items.SyncRoot;
        public int Add(object item) => items.Add(J(item));
        public void Clear() => items.Clear();
        public bool Contains(object item) => items.Contains(J(item));
        public int IndexOf(object item) => items.IndexOf(J(item));
        public void Insert(int index, object item) => items.Insert(index, J(item));
        public void Remove(object item) => items.Remove(J(item));
        public void RemoveAt(int index) => items.RemoveAt(index);
        public void CopyTo(Array array, int index) => items.CopyTo(array, index);
        public IEnumerator GetEnumerator() => items.GetEnumerator();
        internal static object J(object item) => JniRuntimeStandIn.ToJava(item);
    }

    public partial class JavaList<T> : JavaList, IList<T>
    {
        public JavaList() { }
        public JavaList(IEnumerable<T> items) : base(items) { }
        JavaList(IList storage) : base(storage, true) { }

        public new T this[int index] { get => M(items[index]); set => items[index] = J(value); }
        public void Add(T item) => items.Add(J(item));
        public bool Contains(T item) => items.Contains(J(item));
        public int IndexOf(T item) => items.IndexOf(J(item));
        public void Insert(int index, T item) => items.Insert(index, J(item));
        public bool Remove(T item) { int n = items.IndexOf(J(item)); if (n >= 0) items.RemoveAt(n); return n >= 0; }
        public void CopyTo(T[] array, int arrayIndex) { for (int n = 0; n < items.Count; n++) array[arrayIndex + n] = M(items[n]); }
        public new IEnumerator<T> GetEnumerator() { foreach (var item in items) yield return M(item); }
        static T M(object item) => (T) JniRuntimeStandIn.ToManaged(item, typeof(T));

        /// <summary>The list behind a Java handle, seen as an IList&lt;T&gt;.</summary>
        public static IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer) => JniRuntimeStandIn.GetValue(handle) switch
        {
            IList<T> list => list,
            IList list => new JavaList<T>(list),
            _ => null,
        };

        public static IntPtr ToLocalJniHandle(IList<T> items) => items == null ? IntPtr.Zero : ((items as JavaList) ?? new JavaList<T>(items)).Handle;
    }
}
