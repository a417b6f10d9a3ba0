/*
 * Defines marker attributes that hold data only: InfoAttribute holds a text, SeparatorAttribute an
 * optional title that defaults to empty, and ButtonAttribute applies only to methods.
 */
using UnityEngine;
using System;

public class InfoAttribute : PropertyAttribute
{
    public readonly string text;

    public InfoAttribute(string _text)
    {
        text = _text;
    }
}

public class SeparatorAttribute : PropertyAttribute
{
    public readonly string title;

    public SeparatorAttribute()
    {
        title = string.Empty;
    }
    public SeparatorAttribute(string _title)
    {
        title = _title;
    }
}

[AttributeUsage(AttributeTargets.Method)]
public class ButtonAttribute : Attribute
{

}
