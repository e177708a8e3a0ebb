/*
 * Attribute holding display names for the elements of an array field.
 */
using UnityEngine;

public class NamedArrayAttribute : PropertyAttribute {
    public readonly string[] names;

    public NamedArrayAttribute(string[] names) {
        this.names = names;
    }
}
