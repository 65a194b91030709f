// Stand-in for PlayMaker (namespace HutongGames.PlayMaker, and PlayMakerFSM in the global
// namespace): the FSM variables (named variables of a type, global or per FSM) and the FSM
// component. No state machine runs here: SendEvent records each event by name, in order, in
// SentEvents for the host to read. The host adds variables with FsmVariables.AddVariable, on
// FsmVariables.GlobalVariables or on an FSM's FsmVariables.
using System;
using System.Collections.Generic;
using System.Linq;
using HutongGames.PlayMaker;
using UnityEngine;

namespace HutongGames.PlayMaker
{
    public enum VariableType
    {
        Unknown = -1, Float, Int, Bool, GameObject, String, Vector2, Vector3, Color, Rect, Material, Texture, Quaternion, Object, Array, Enum
    }

    [Serializable]
    public abstract class NamedVariable
    {
        [SerializeField] string name = "";

        protected NamedVariable() { }
        protected NamedVariable(string name) { this.name = name ?? ""; }

        public string Name { get { return name; } set { name = value ?? ""; } }
        public abstract VariableType VariableType { get; }
        // The value, boxed; setting it takes a value of the variable's own type.
        public abstract object RawValue { get; set; }
    }

    [Serializable]
    public class FsmFloat : NamedVariable
    {
        [SerializeField] float value;
        public FsmFloat() { }
        public FsmFloat(string name) : base(name) { }
        public float Value { get { return value; } set { this.value = value; } }
        public override VariableType VariableType { get { return VariableType.Float; } }
        public override object RawValue { get { return value; } set { this.value = (float)value; } }
    }

    [Serializable]
    public class FsmInt : NamedVariable
    {
        [SerializeField] int value;
        public FsmInt() { }
        public FsmInt(string name) : base(name) { }
        public int Value { get { return value; } set { this.value = value; } }
        public override VariableType VariableType { get { return VariableType.Int; } }
        public override object RawValue { get { return value; } set { this.value = (int)value; } }
    }

    [Serializable]
    public class FsmBool : NamedVariable
    {
        [SerializeField] bool value;
        public FsmBool() { }
        public FsmBool(string name) : base(name) { }
        public bool Value { get { return value; } set { this.value = value; } }
        public override VariableType VariableType { get { return VariableType.Bool; } }
        public override object RawValue { get { return value; } set { this.value = (bool)value; } }
    }

    [Serializable]
    public class FsmString : NamedVariable
    {
        [SerializeField] string value = "";
        public FsmString() { }
        public FsmString(string name) : base(name) { }
        public string Value { get { return value; } set { this.value = value ?? ""; } }
        public override VariableType VariableType { get { return VariableType.String; } }
        public override object RawValue { get { return value; } set { Value = (string)value; } }
    }

    // An array of elements of ElementType. Values holds them boxed; floatValues,
    // boolValues and stringValues read them as a typed copy.
    [Serializable]
    public class FsmArray : NamedVariable
    {
        [SerializeField] VariableType elementType = VariableType.Unknown;
        [SerializeField] object[] values = new object[0];

        public FsmArray() { }
        public FsmArray(string name) : base(name) { }

        public VariableType ElementType { get { return elementType; } set { elementType = value; } }
        public object[] Values { get { return values; } set { values = value ?? new object[0]; } }
        public override VariableType VariableType { get { return VariableType.Array; } }
        public override object RawValue { get { return values; } set { Values = (object[])value; } }

        public float[] floatValues { get { return values.Select(v => (float)v).ToArray(); } }
        public bool[] boolValues { get { return values.Select(v => (bool)v).ToArray(); } }
        public string[] stringValues { get { return values.Select(v => (string)v).ToArray(); } }
    }

    // A set of named variables: the global one (GlobalVariables) or an FSM's own.
    [Serializable]
    public class FsmVariables
    {
        static FsmVariables global;
        [SerializeField] List<NamedVariable> variables = new List<NamedVariable>();

        public static FsmVariables GlobalVariables { get { return global ?? (global = new FsmVariables()); } }

        // Adds the variable, in place of any variable of the same name; returns it.
        public T AddVariable<T>(T variable) where T : NamedVariable
        {
            int i = variables.FindIndex(v => v.Name == variable.Name);
            if (i >= 0) variables[i] = variable; else variables.Add(variable);
            return variable;
        }

        // The variable of that name, or null.
        public NamedVariable FindVariable(string name) { return variables.FirstOrDefault(v => v.Name == name); }

        // The variable of that name and type; when there is none, a new variable of that name that
        // belongs to no set, so that a caller writing to it changes nothing.
        public FsmFloat GetFsmFloat(string name) { return Get(name, () => new FsmFloat(name)); }
        public FsmInt GetFsmInt(string name) { return Get(name, () => new FsmInt(name)); }
        public FsmBool GetFsmBool(string name) { return Get(name, () => new FsmBool(name)); }
        public FsmString GetFsmString(string name) { return Get(name, () => new FsmString(name)); }
        public FsmArray GetFsmArray(string name) { return Get(name, () => new FsmArray(name)); }

        T Get<T>(string name, Func<T> missing) where T : NamedVariable
        {
            return variables.OfType<T>().FirstOrDefault(v => v.Name == name) ?? missing();
        }
    }
}

// The FSM component: its own variables, and the events sent to it, recorded by name in order.
public class PlayMakerFSM : MonoBehaviour
{
    [SerializeField] FsmVariables fsmVariables = new FsmVariables();
    [NonSerialized] public readonly List<string> SentEvents = new List<string>();

    public FsmVariables FsmVariables { get { return fsmVariables; } }

    public void SendEvent(string eventName) { SentEvents.Add(eventName); }
}
