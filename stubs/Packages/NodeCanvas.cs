// Stands in for the NodeCanvas package's Blackboard (NodeCanvas.Framework): a component holding
// named variables, each with a value. GetVariable of a name not there yet adds it, so the host may
// set a value before or after the scripts read it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace NodeCanvas.Framework
{
    public class Variable
    {
        public object value { get; set; }
    }

    public class Blackboard : MonoBehaviour
    {
        readonly Dictionary<string, Variable> variables = new Dictionary<string, Variable>();

        public Variable GetVariable(string varName, Type ofType = null)
        {
            if (!variables.TryGetValue(varName, out var v)) variables[varName] = v = new Variable();
            return v;
        }
    }
}
