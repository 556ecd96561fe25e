/*
 * Generic EventArgs carriers that hold one to four typed values, exposed as properties Object1 to
 * Object4 and set only through the constructor.
 */
using System;

namespace Common
{
    /// <summary>
    /// Two-value variant. The private setters fix which objects an instance holds, but the objects
    /// themselves can still change.
    /// </summary>
    public class EventArgsGeneric<T, U> : EventArgs
    {
        public EventArgsGeneric(T someFirstObject, U someSecondObject)
        {
            this.Object1 = someFirstObject;
            this.Object2 = someSecondObject;
        }

        public T Object1 { get; private set; }
        public U Object2 { get; private set; }
    }

    /// <summary>
    /// A class with the same name and a different number of type parameters is a distinct type in
    /// C#, so all four variants coexist.
    /// </summary>
    public class EventArgsGeneric<T> : EventArgs
    {
        public EventArgsGeneric(T _SomeObject)
        {
            this.Object1 = _SomeObject;
        }

        public T Object1 { get; private set; }
    }

    /// <summary>
    /// Arguments are stored in constructor order: object1 into Object1, object2 into Object2, and
    /// object3 into Object3.
    /// </summary>
    public class EventArgsGeneric<T1, T2, T3> : EventArgs
    {
        public EventArgsGeneric(T1 object1, T2 object2, T3 object3)
        {
            this.Object1 = object1;
            this.Object2 = object2;
            this.Object3 = object3;
        }

        public T1 Object1 { get; private set; }
        public T2 Object2 { get; private set; }
        public T3 Object3 { get; private set; }
    }

    public class EventArgsGeneric<T1, T2, T3, T4> : EventArgs
    {
        public EventArgsGeneric(T1 object1, T2 object2, T3 object3, T4 object4)
        {
            this.Object1 = object1;
            this.Object2 = object2;
            this.Object3 = object3;
            this.Object4 = object4;
        }

        public T1 Object1 { get; private set; }
        public T2 Object2 { get; private set; }
        public T3 Object3 { get; private set; }
        public T4 Object4 { get; private set; }
    }
}
