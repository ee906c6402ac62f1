// Stand-in for the Full Inspector editor plug-in: the base classes and inspector attributes the
// scripts name. It draws no inspector.
using System;
using UnityEngine;

namespace FullInspector
{
    public class BaseBehavior : MonoBehaviour
    {
    }

    public class BaseScriptableObject : ScriptableObject
    {
        protected virtual void OnEnable()
        {
        }
    }

    public class InspectorNameAttribute : Attribute
    {
        public InspectorNameAttribute(string name) { }
    }

    public class InspectorHeaderAttribute : Attribute
    {
        public InspectorHeaderAttribute(string header) { }
    }

    public class InspectorMarginAttribute : Attribute
    {
        public InspectorMarginAttribute(int margin) { }
    }

    public class InspectorReadOnlyAttribute : Attribute
    {
    }
}
