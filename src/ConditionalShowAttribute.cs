/*
 * Attribute holding the name of a source field and a HideInInspector flag for a property drawer to
 * read. The one-argument constructor leaves the flag false.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class | AttributeTargets.Struct, Inherited = true)]
public class ConditionalShowAttribute : PropertyAttribute {
	public bool HideInInspector;
	public string ConditionalSourceField = string.Empty;

	public ConditionalShowAttribute(string conditionalSourceField) {
		ConditionalSourceField = conditionalSourceField;
		HideInInspector = false;
	}

	public ConditionalShowAttribute(string conditionalSourceField,bool hideInInspector) {
		ConditionalSourceField = conditionalSourceField;
		HideInInspector = hideInInspector;
	}
}
