/*
 * Attribute that stores a source field name, a HideInInspector flag and a set of enum values for a
 * property drawer to compare against. Both constructors turn their loose params arguments into an
 * Enum array.
 */
using System;
using UnityEngine;

[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property | AttributeTargets.Class | AttributeTargets.Struct, Inherited = true)]
public class ConditionalEnumShowAttribute : PropertyAttribute {
	public bool HideInInspector;
	public Enum[] targetEnums;
	public string ConditionalSourceField = string.Empty;

	public ConditionalEnumShowAttribute(string conditionalSourceField, params object[] targetEnums) {
		ConditionalSourceField = conditionalSourceField;
		HideInInspector = false;
		this.targetEnums = castEnums(targetEnums);
	}
	public ConditionalEnumShowAttribute(string conditionalSourceField,bool hideInInspector, params object[] targetEnums) {
		ConditionalSourceField = conditionalSourceField;
		HideInInspector = hideInInspector;
		this.targetEnums = castEnums(targetEnums);
	}

	/// <summary>
	/// Casts each argument straight to Enum, so a non-enum argument throws InvalidCastException
	/// when the attribute is built. No arguments yield an empty array.
	/// </summary>
	Enum[] castEnums(object[] enums) {
		Enum[] result = new Enum[enums.Length];
		for (int i = 0; i < enums.Length; i++) {
			result[i] = (Enum)enums[i];
		}
		return result;
	}
}
