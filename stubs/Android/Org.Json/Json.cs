// Stands in for org.json's JSONObject and JSONArray as Mono.Android binds them; the bindings only pass them through.
using System;
using Android.Runtime;
using Java.Interop;

namespace Org.Json
{
    [Register("org/json/JSONObject", DoNotGenerateAcw = true)]
    public partial class JSONObject : Java.Lang.Object
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("org/json/JSONObject", typeof(JSONObject));
        public override JniPeerMembers JniPeerMembers => _members;
        protected JSONObject(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }

    [Register("org/json/JSONArray", DoNotGenerateAcw = true)]
    public partial class JSONArray : Java.Lang.Object
    {
        static readonly JniPeerMembers _members = new XAPeerMembers("org/json/JSONArray", typeof(JSONArray));
        public override JniPeerMembers JniPeerMembers => _members;
        protected JSONArray(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }
    }
}
