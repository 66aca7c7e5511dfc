// Stands in for Java.Interop's JniPeerMembers: the members of a bound Java class, each reached as "name.signature" through JniRuntimeStandIn.Dispatch.
using System;

namespace Java.Interop
{
    public unsafe partial class JniPeerMembers
    {
        JniType jniPeerType;

        public JniPeerMembers(string jniPeerTypeName, Type managedPeerType, bool isInterface = false)
        {
            JniPeerTypeName = jniPeerTypeName;
            ManagedPeerType = managedPeerType;
            InstanceMethods = new JniInstanceMethods(this);
            InstanceFields = new JniInstanceFields(this);
            StaticMethods = new JniStaticMethods(this);
            StaticFields = new JniStaticFields(this);
        }

        public string JniPeerTypeName { get; }
        public Type ManagedPeerType { get; }
        public JniType JniPeerType => jniPeerType ??= new JniType(JniPeerTypeName);
        public JniInstanceMethods InstanceMethods { get; }
        public JniInstanceFields InstanceFields { get; }
        public JniStaticMethods StaticMethods { get; }
        public JniStaticFields StaticFields { get; }

        object Call(JniCallKind kind, string encodedMember, IJavaPeerable self, JniArgumentValue* args)
        {
            int dot = encodedMember.IndexOf('.');
            return JniRuntimeStandIn.Dispatch(kind, JniPeerTypeName, encodedMember.Substring(0, dot), encodedMember.Substring(dot + 1),
                self == null ? IntPtr.Zero : self.PeerReference.Handle, args);
        }

        object Set(string encodedMember, IJavaPeerable self, JniArgumentValue value) => Call(JniCallKind.SetField, encodedMember, self, &value);

        static JniObjectReference Ref(object handle) => new JniObjectReference((IntPtr) handle, JniObjectReferenceType.Local);

        public sealed partial class JniStaticMethods
        {
            readonly JniPeerMembers m;
            internal JniStaticMethods(JniPeerMembers members) { m = members; }
            object Call(string id, JniArgumentValue* args) => m.Call(JniCallKind.Call, id, null, args);
            public void InvokeVoidMethod(string encodedMember, JniArgumentValue* parameters) => Call(encodedMember, parameters);
            public bool InvokeBooleanMethod(string encodedMember, JniArgumentValue* parameters) => (bool) Call(encodedMember, parameters);
            public sbyte InvokeSByteMethod(string encodedMember, JniArgumentValue* parameters) => (sbyte) Call(encodedMember, parameters);
            public char InvokeCharMethod(string encodedMember, JniArgumentValue* parameters) => (char) Call(encodedMember, parameters);
            public short InvokeInt16Method(string encodedMember, JniArgumentValue* parameters) => (short) Call(encodedMember, parameters);
            public int InvokeInt32Method(string encodedMember, JniArgumentValue* parameters) => (int) Call(encodedMember, parameters);
            public long InvokeInt64Method(string encodedMember, JniArgumentValue* parameters) => (long) Call(encodedMember, parameters);
            public float InvokeSingleMethod(string encodedMember, JniArgumentValue* parameters) => (float) Call(encodedMember, parameters);
            public double InvokeDoubleMethod(string encodedMember, JniArgumentValue* parameters) => (double) Call(encodedMember, parameters);
            public JniObjectReference InvokeObjectMethod(string encodedMember, JniArgumentValue* parameters) => Ref(Call(encodedMember, parameters));
        }

        public sealed partial class JniInstanceMethods
        {
            readonly JniPeerMembers m;
            internal JniInstanceMethods(JniPeerMembers members) { m = members; }
            object Call(string id, IJavaPeerable self, JniArgumentValue* args) => m.Call(JniCallKind.Call, id, self, args);
            object CallNonvirtual(string id, IJavaPeerable self, JniArgumentValue* args) => m.Call(JniCallKind.CallNonvirtual, id, self, args);

            /// <summary>Creates the Java object of a constructor; FinishCreateInstance then has nothing left to do.</summary>
            public JniObjectReference StartCreateInstance(string constructorSignature, Type declaringType, JniArgumentValue* parameters)
                => Ref(JniRuntimeStandIn.Dispatch(JniCallKind.New, m.JniPeerTypeName, "<init>", constructorSignature, IntPtr.Zero, parameters));
            public void FinishCreateInstance(string constructorSignature, IJavaPeerable self, JniArgumentValue* parameters) { }

            public void InvokeVirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Call(encodedMember, self, parameters);
            public bool InvokeVirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (bool) Call(encodedMember, self, parameters);
            public sbyte InvokeVirtualSByteMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (sbyte) Call(encodedMember, self, parameters);
            public char InvokeVirtualCharMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (char) Call(encodedMember, self, parameters);
            public short InvokeVirtualInt16Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (short) Call(encodedMember, self, parameters);
            public int InvokeVirtualInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (int) Call(encodedMember, self, parameters);
            public long InvokeVirtualInt64Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (long) Call(encodedMember, self, parameters);
            public float InvokeVirtualSingleMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (float) Call(encodedMember, self, parameters);
            public double InvokeVirtualDoubleMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (double) Call(encodedMember, self, parameters);
            public JniObjectReference InvokeVirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Ref(Call(encodedMember, self, parameters));

            public void InvokeNonvirtualVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => CallNonvirtual(encodedMember, self, parameters);
            public bool InvokeNonvirtualBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (bool) CallNonvirtual(encodedMember, self, parameters);
            public sbyte InvokeNonvirtualSByteMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (sbyte) CallNonvirtual(encodedMember, self, parameters);
            public char InvokeNonvirtualCharMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (char) CallNonvirtual(encodedMember, self, parameters);
            public short InvokeNonvirtualInt16Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (short) CallNonvirtual(encodedMember, self, parameters);
            public int InvokeNonvirtualInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (int) CallNonvirtual(encodedMember, self, parameters);
            public long InvokeNonvirtualInt64Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (long) CallNonvirtual(encodedMember, self, parameters);
            public float InvokeNonvirtualSingleMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (float) CallNonvirtual(encodedMember, self, parameters);
            public double InvokeNonvirtualDoubleMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (double) CallNonvirtual(encodedMember, self, parameters);
            public JniObjectReference InvokeNonvirtualObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Ref(CallNonvirtual(encodedMember, self, parameters));

            public void InvokeAbstractVoidMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Call(encodedMember, self, parameters);
            public bool InvokeAbstractBooleanMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (bool) Call(encodedMember, self, parameters);
            public sbyte InvokeAbstractSByteMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (sbyte) Call(encodedMember, self, parameters);
            public char InvokeAbstractCharMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (char) Call(encodedMember, self, parameters);
            public short InvokeAbstractInt16Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (short) Call(encodedMember, self, parameters);
            public int InvokeAbstractInt32Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (int) Call(encodedMember, self, parameters);
            public long InvokeAbstractInt64Method(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (long) Call(encodedMember, self, parameters);
            public float InvokeAbstractSingleMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (float) Call(encodedMember, self, parameters);
            public double InvokeAbstractDoubleMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => (double) Call(encodedMember, self, parameters);
            public JniObjectReference InvokeAbstractObjectMethod(string encodedMember, IJavaPeerable self, JniArgumentValue* parameters) => Ref(Call(encodedMember, self, parameters));
        }

        public sealed partial class JniInstanceFields
        {
            readonly JniPeerMembers m;
            internal JniInstanceFields(JniPeerMembers members) { m = members; }
            object Get(string id, IJavaPeerable self) => m.Call(JniCallKind.GetField, id, self, null);
            public bool GetBooleanValue(string encodedMember, IJavaPeerable self) => (bool) Get(encodedMember, self);
            public sbyte GetSByteValue(string encodedMember, IJavaPeerable self) => (sbyte) Get(encodedMember, self);
            public char GetCharValue(string encodedMember, IJavaPeerable self) => (char) Get(encodedMember, self);
            public short GetInt16Value(string encodedMember, IJavaPeerable self) => (short) Get(encodedMember, self);
            public int GetInt32Value(string encodedMember, IJavaPeerable self) => (int) Get(encodedMember, self);
            public long GetInt64Value(string encodedMember, IJavaPeerable self) => (long) Get(encodedMember, self);
            public float GetSingleValue(string encodedMember, IJavaPeerable self) => (float) Get(encodedMember, self);
            public double GetDoubleValue(string encodedMember, IJavaPeerable self) => (double) Get(encodedMember, self);
            public JniObjectReference GetObjectValue(string encodedMember, IJavaPeerable self) => Ref(Get(encodedMember, self));
            public void SetValue(string encodedMember, IJavaPeerable self, bool value) => m.Set(encodedMember, self, new JniArgumentValue(value));
            public void SetValue(string encodedMember, IJavaPeerable self, sbyte value) => m.Set(encodedMember, self, new JniArgumentValue(value));
            public void SetValue(string encodedMember, IJavaPeerable self, char value) => m.Set(encodedMember, self, new JniArgumentValue(value));
            public void SetValue(string encodedMember, IJavaPeerable self, short value) => m.Set(encodedMember, self, new JniArgumentValue(value));
            public void SetValue(string encodedMember, IJavaPeerable self, int value) => m.Set(encodedMember, self, new JniArgumentValue(value));
            public void SetValue(string encodedMember, IJavaPeerable self, long value) => m.Set(encodedMember, self, new JniArgumentValue(value));
            public void SetValue(string encodedMember, IJavaPeerable self, float value) => m.Set(encodedMember, self, new JniArgumentValue(value));
            public void SetValue(string encodedMember, IJavaPeerable self, double value) => m.Set(encodedMember, self, new JniArgumentValue(value));
            public void SetValue(string encodedMember, IJavaPeerable self, JniObjectReference value) => m.Set(encodedMember, self, new JniArgumentValue(value));
        }

        public sealed partial class JniStaticFields
        {
            readonly JniPeerMembers m;
            internal JniStaticFields(JniPeerMembers members) { m = members; }
            object Get(string id) => m.Call(JniCallKind.GetField, id, null, null);
            public bool GetBooleanValue(string encodedMember) => (bool) Get(encodedMember);
            public sbyte GetSByteValue(string encodedMember) => (sbyte) Get(encodedMember);
            public char GetCharValue(string encodedMember) => (char) Get(encodedMember);
            public short GetInt16Value(string encodedMember) => (short) Get(encodedMember);
            public int GetInt32Value(string encodedMember) => (int) Get(encodedMember);
            public long GetInt64Value(string encodedMember) => (long) Get(encodedMember);
            public float GetSingleValue(string encodedMember) => (float) Get(encodedMember);
            public double GetDoubleValue(string encodedMember) => (double) Get(encodedMember);
            public JniObjectReference GetObjectValue(string encodedMember) => Ref(Get(encodedMember));
            public void SetValue(string encodedMember, bool value) => m.Set(encodedMember, null, new JniArgumentValue(value));
            public void SetValue(string encodedMember, sbyte value) => m.Set(encodedMember, null, new JniArgumentValue(value));
            public void SetValue(string encodedMember, char value) => m.Set(encodedMember, null, new JniArgumentValue(value));
            public void SetValue(string encodedMember, short value) => m.Set(encodedMember, null, new JniArgumentValue(value));
            public void SetValue(string encodedMember, int value) => m.Set(encodedMember, null, new JniArgumentValue(value));
            public void SetValue(string encodedMember, long value) => m.Set(encodedMember, null, new JniArgumentValue(value));
            public void SetValue(string encodedMember, float value) => m.Set(encodedMember, null, new JniArgumentValue(value));
            public void SetValue(string encodedMember, double value) => m.Set(encodedMember, null, new JniArgumentValue(value));
            public void SetValue(string encodedMember, JniObjectReference value) => m.Set(encodedMember, null, new JniArgumentValue(value));
        }
    }
}
